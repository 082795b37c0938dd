using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_SceneSwitch : MonoBehaviour
{
    public void BtnLoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void LoadZipZap()
    {
        // This loads a scene literally named "sceneName", not a passed-in name.
        SceneManager.LoadScene("sceneName");
    }
}
