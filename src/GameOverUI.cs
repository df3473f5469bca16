/*
 * Fills the game-over panel with this run's score and the stored highscore, and animates the
 * highscore when this run set it. Escape returns to scene 0 once the game has ended. Restart
 * clears any revive score and reloads scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    AudioManager audioManager;

    [SerializeField]
    private Text score;
    [SerializeField]
    private Text highscore;

    private void Start(){
        audioManager = AudioManager.instance;
        if (audioManager == null)
        {
            Debug.LogError("GM: No AudioManager found in Scene");
        }
        checkNewHighscore();
        highscore.text = "HIGHSCORE: " + DataStorage.data.getHighscore();
        // N0 adds group separators and drops decimals, so in an English culture 12345 shows as
        // 12,345.
        score.text = "SCORE: " + string.Format("{0:N0}", GameMaster.gm.getCurrentScore());
    }

    private void checkNewHighscore(){
        if (GameMaster.gm.isNewHighscore()){
            highscore.GetComponent<Animator>().enabled=true;
            highscore.GetComponent<Animation>().enabled=true;
            highscore.GetComponent<Animation>().Play("newhighscoretext");   
        }

    }
    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)&&GameMaster.gm.getGameEnded()){
            SceneManager.LoadScene(0);
        }
    }
    public void Restart()
    {
        audioManager.muteMusic();
        audioManager.enableMusic();
        // Clearing the revive score here means GameMaster.Start adds nothing on a normal restart.
        DataStorage.data.storeRevivescore(0);
        SceneManager.LoadScene(1);
    }
}
