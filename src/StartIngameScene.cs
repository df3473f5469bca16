/*
 * Loads the scene at build index 1 whenever loadIngameScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartIngameScene : MonoBehaviour
{
    public void loadIngameScene() {SceneManager.LoadScene(1);}
}
