// Stand-in for the Unity engine, written from the calls of src/ and example/: objects, components,
// messages sent by name, coroutines, and Engine.Step, the player loop's one fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public int layer;
        public Transform transform = new Transform();
        internal List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            (component as MonoBehaviour)?.Send("OnEnable");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Transform
    {
        public Vector3 position { get; set; }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Send(string message, params object[] args) => GetType()
            .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            if (coroutine.Next()) Engine.routines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.routines.Remove(routine);
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal int step;

        internal bool Next()
        {
            step = Engine.steps;
            return routine.MoveNext();
        }
    }

    public class WaitForFixedUpdate { }

    // Draws nothing here: only whether the trail emits is kept.
    public class TrailRenderer : Component
    {
        public bool emitting = true;
        /// <summary>
        /// Clear does nothing here, unlike Unity, where it removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float time;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 down => new Vector2(0, -1);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    // Stand-in only: the current scene's objects and coroutines, and the player loop.
    public static class Engine
    {
        internal static List<GameObject> objects = new();
        internal static List<Coroutine> routines = new();
        internal static int steps;

        internal static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        // One fixed step of 0.02 s; a coroutine resumes at the first step after the one it yielded in.
        public static void Step()
        {
            // Each step also runs Update exactly once and advances Time.time by the fixed step,
            // unlike Unity, where Update runs once per frame at a rate not tied to FixedUpdate.
            steps++;
            Time.time += Time.fixedDeltaTime;
            foreach (var behaviour in All<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in All<MonoBehaviour>()) behaviour.Send("FixedUpdate");
            Physics2D.Simulate();
            Resume(afterPhysics: true);
            foreach (var behaviour in All<MonoBehaviour>()) behaviour.Send("Update");
            Resume(afterPhysics: false);
        }

        static void Resume(bool afterPhysics)
        {
            foreach (var coroutine in routines.ToList())
                if (coroutine.step < steps && routines.Contains(coroutine)
                    && coroutine.routine.Current is WaitForFixedUpdate == afterPhysics && !coroutine.Next())
                    routines.Remove(coroutine);
        }
    }
}
