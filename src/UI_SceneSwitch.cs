/*
 * Loads scenes by name for UI buttons, either a given name or one fixed scene.
 */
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
        SceneManager.LoadScene("ZipZap");
    }
}
