// Stand-in for the Unity engine's scene loading: scenes are not files here, so the example names
// the scenes in the build and the code that makes each one's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: each scene in the build, with the code that makes its objects.
        public static Dictionary<string, Action> scenesInBuild = new();

        public static void LoadScene(string sceneName)
        {
            if (!scenesInBuild.TryGetValue(sceneName, out var makeObjects))
            {
                Console.Error.WriteLine($"error: no scene '{sceneName}' in the build");
                return;
            }
            foreach (var behaviour in Engine.All<MonoBehaviour>()) behaviour.Send("OnDisable");
            Engine.objects.Clear();
            Engine.routines.Clear();
            makeObjects();
        }
    }
}
