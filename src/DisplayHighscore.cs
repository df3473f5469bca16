/*
 * Shows the stored highscore in a UI text once, at scene start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayHighscore : MonoBehaviour {
	[SerializeField]
	private Text highscore;

	private void Start() {
		highscore.text = "HIGHSCORE: " + DataStorage.data.getHighscore();
	}
}
