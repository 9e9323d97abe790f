/*
 * One scoreboard row showing a name, wins, losses, a total and a loss-share bar; ExecuteInEditMode
 * also runs it in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ScoreboardLobbyItems : MonoBehaviour {
	public Text textName;
	public Text textWin;
	public Text textLose;
	public Text textTotal;
	public Image imageLose;
	public Image imageWin;
	#region Public
	public void SetValues(string name, int win, int lose) {
		Show ();
		textName.text = name;
		// With no games the win and loss parts are hidden, which also keeps 0/0 out of the fill,
		// and the total shows 0.
		bool zero = (win == 0 && lose == 0);
		textWin.enabled = !zero;
		textLose.enabled = !zero;
		imageWin.enabled = !zero;
		imageLose.enabled = !zero;
		textWin.text = win.ToString ();
		textLose.text = lose.ToString ();
		if (!zero) {
			// The fill is the loss share of all games: 3 wins and 1 loss give 0.25.
			imageLose.fillAmount = (float)lose / (win + lose);
		}
		textTotal.text = (win + lose).ToString ();
	}

	public void Show() {
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}
	}

	public void Hide() {
		gameObject.SetActive (false);
	}

	#endregion

	#region Unity
	void Start () {
	
	}
	#endregion
}
