/*
 * Acts as one entry in the game chooser, letting the player step the player count through
 * singlePlayerCount and start the game with that count. The chosen index is kept in PlayerPrefs
 * under a key built from the object's name, so each entry remembers its own choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGameItem : GameComponent, IGameComponent 
{
	public string 	gameName;
	public int[] 	singlePlayerCount = new int[3] {2, 3, 4};

	public Text	textNameGame;
	public Text textPlayGame;
	public Text meshNumberPlayers;
	public Text meshNumberName;

	private string keyStore;

	private int IndexNumbers
	{
		get { return PlayerPrefs.GetInt(keyStore, 0); }
		set
		{
			// Wraps around: with three counts, stepping up from index 2 stores 0, and stepping
			// down from 0 stores 2.
			PlayerPrefs.SetInt(keyStore, value >= singlePlayerCount.Length ? 0 : 
			                             value < 0   ? singlePlayerCount.Length -1 : value);
		}
	}

	public override event DLogicEvent OnResult;

	public void Inc() { IndexNumbers++; ShowNumberPlayers(); }
	public void Dec() { IndexNumbers--; ShowNumberPlayers(); }

	public void Play()
	{
		OnResult(this, new LogicEventArgs("button_select", "play", gameName, singlePlayerCount[IndexNumbers]));
	}

	private void ShowNumberPlayers()
	{
		meshNumberPlayers.text = singlePlayerCount[IndexNumbers].ToString();
	}

	void Start()
	{
		keyStore = "key_select_single_"+name;

		textNameGame.text 		= TextManager.GetString(gameName);
		meshNumberName.text 	= TextManager.GetString("players").ToUpper();
		textPlayGame.text 	= TextManager.GetString("play").ToUpper();

		ShowNumberPlayers();
	}
}
