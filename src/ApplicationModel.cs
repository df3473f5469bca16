/*
 * Loads the scene named Ingame through a single static call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationModel
{
    public static void StartIngameScene()
    {
        SceneManager.LoadScene("Ingame");
    }
}
