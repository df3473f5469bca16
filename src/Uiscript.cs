/*
 * Replay loads a scene by its name rather than by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Uiscript : MonoBehaviour {

    public void Replay(){
        SceneManager.LoadScene ("Flappy_1");
    }
}
