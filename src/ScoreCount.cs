/*
 * Shows the live score in a UI text every frame and tints it by score band. Each band shifts one
 * or more color channels by 0.001 per point.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCount : MonoBehaviour
{
    Text textscore;

    void Start()
    {
        textscore = this.gameObject.GetComponent<Text>();
    }

    private void Update() {
        textscore.text = string.Empty + GameMaster.gm.getCurrentScore();
        checkScoreStatus();
    }

    private void checkScoreStatus() {
        int score = GameMaster.gm.getCurrentScore();
        
        // Above 5500 the text stays plain yellow.
        if (score > 5500 ){
            textscore.GetComponent<Text>().color = Color.yellow;
            return;
        }
        if (score < 800){
            //scoreNormal
            textscore.GetComponent<Text>().color = new Color (1- score*0.001f,1,1);
        } else if (score < 2000){
            // A score of 1400, for example, gives 600 here, which makes red 0.6 and the color
            // (0.6, 1, 1).
            score = score-800;
            textscore.GetComponent<Text>().color = new Color(score*0.001f, 1,1);
        } else if (score < 4000){
            score = score-2000;
            textscore.GetComponent<Text>().color = new Color(1,1 - (score*0.001f),1);
        } else if (score >= 4000){
            score = score-4000;
            textscore.GetComponent<Text>().color = new Color( score*0.001f, score*0.001f,1- score*0.001f);
        }
    }
}
