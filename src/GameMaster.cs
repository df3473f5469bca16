/*
 * Holds the state of one run and is reached by other scripts through the static gm. Update turns
 * elapsed seconds into the score, and bonus points are added to the same float accumulator. Ending
 * the run saves a beaten highscore, stops the wall creator and shows the game-over UI after a
 * delay. It also tracks the collected GRAVITY letters and runs the timed win sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMaster : MonoBehaviour
{
    public static GameMaster gm;
    public static AudioManager audioManager;
    private int currentScore;
    /// <summary>
    /// Seconds accumulate here, and currentScore is recomputed from this value each frame until the
    /// game ends, so bonuses must go through addCurrentScore.
    /// </summary>
    private float floatScore;
    public WallCreator obsCreator;
    private string gravityText = string.Empty;

    [SerializeField]
    private GameObject gameOverUI;

    //Wintextes
    public GameObject gravityTextFullObject, creditsTextObject, endingTextObject,galbenorLogoObject;
    private bool creditsPlaying;

    //Settings
    private bool settingsVisible;

    //Endscreen
    private bool gameEnded;
    private bool newHighscore;
    public ParticleSystem fireworks;
    private void Start()
    {
        audioManager = AudioManager.instance;
        if (audioManager == null)
        {
            Debug.LogError("GM: No AudioManager found in Scene");
        }
        //check revivescore
        if (DataStorage.data.getRevivescore() > 0)
        {
            // A revive score saved earlier is carried into this run, then cleared so it applies
            // only once.
            addCurrentScore(DataStorage.data.getRevivescore());
            DataStorage.data.storeRevivescore(0);
        }
    }
    private void Update()
    {
        //####################ACHTUNG! Zeitlicher Score.########################
        if (!gameEnded)
        {
            floatScore = floatScore + Time.deltaTime;
            // This truncates: 12.9 accumulated seconds shows as a score of 12.
            this.currentScore = (int)floatScore;
        }
        
        //####################ACHTUNG! Zeitlicher Score.########################
        if (SceneManager.GetActiveScene().buildIndex == 0 && Input.GetKeyDown(KeyCode.Escape)){
            Application.Quit();//closes app
        }
    }

    public bool getGameEnded(){
        return gameEnded;
    }
    void Awake()
            //Awake is just like Start, but Awake is always called before any Start functions.
    {
        // The object tagged "GM" is looked up only while gm compares equal to null.
        if (gm==null)
        {
            gm= GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
        }
    }
    //_________________Score-Part_________________
    public int getCurrentScore(){
        return currentScore;
    }

    public void addCurrentScore ( int scoreToAdd){
        // The integer score picks this up on the next Update. Once the game has ended it is no
        // longer recomputed, so later additions do not show.
        floatScore = floatScore+scoreToAdd;
    }

    public void EndTheGame(){
        StartCoroutine(EndGame());
    }

    IEnumerator EndGame()
    {
        // The check is strictly greater, so tying the stored highscore is not a new record and
        // plays no fireworks.
        if (DataStorage.data.getHighscore() < currentScore){
        DataStorage.data.storeHighscore(currentScore);
        newHighscore = true;
        this.fireworks.Play();
        }
        obsCreator.endCreator();
        gameEnded = true;
        yield return new WaitForSeconds(1.2f);
        gameOverUI.SetActive(true);
    }

    public bool isNewHighscore(){return newHighscore;}

    public bool isSettingsDialogue() {return this.settingsVisible;}

    public void setSettingsDialogue(bool active){this.settingsVisible = active;}

    public int getgravityWord(){return gravityWord;}
    private int gravityWord; //1=G,2=R, 3=A, 4=V, 5=I, 6=T, 7=Y

    public void setgravityWord(int gravityInteger){
        gravityWord = gravityInteger;
        
        // Case 1 resets the text to "G", while the other cases append. A repeated or out-of-order
        // letter is appended as is, and values outside 1 to 7 change only gravityWord.
        switch(gravityWord){
            case 1:
                gravityText = "G";
                break;
            case 2:
                gravityText += "R";
                break;
            case 3:
                gravityText += "A";
                break;
            case 4:
                gravityText += "V";
                break;
            case 5:
                gravityText += "I";
                break;
            case 6:
                gravityText += "T";
                break;
            case 7:
                gravityText += "Y";
                creditsPlaying=true;
                audioManager.startGravityWinMusic();
                // The full word shows for 5.5 s and the credits start at 5.6 s. The ending text
                // follows 2.7 s later, at 8.3 s, and creditsPlaying clears then.
                GameObject gravityTextFullObj = Instantiate(gravityTextFullObject);
                Destroy(gravityTextFullObj,5.5f);
                Invoke("instantiateWinCredits",5.6f);
                break;
        }
    }

    /// <summary>
    /// Awards 10000 points, shows the credits and logo for 2.5 s each, and shows the ending text
    /// 0.2 s after they vanish.
    /// </summary>
    void instantiateWinCredits(){
        addCurrentScore(10000);
        GameObject creditsTextobj = Instantiate(creditsTextObject);
        Destroy(creditsTextobj,2.5f);

        GameObject galbenorLogoObj = Instantiate(galbenorLogoObject);
        Destroy(galbenorLogoObj,2.5f);
        Invoke("showEndingtext",2.7f);
    }
    void showEndingtext(){
        GameObject endingTextobj = Instantiate(endingTextObject);
        Destroy(endingTextobj,2.5f);
        creditsPlaying=false;
    }

    public bool isCreditsPlaying(){return creditsPlaying;}
    public string getGravityText(){return gravityText;}

    /// <summary>
    /// This is the same build index that StartIngameScene and GameOverUI.Restart load.
    /// </summary>
    public void reloadIngameScene() { SceneManager.LoadScene(1);}
}
