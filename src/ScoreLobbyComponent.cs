/*
 * Score page of the lobby that fills the scoreboard rows and passes leaderboard JSON on to a
 * LeaderboardLobby.
 */
using UnityEngine;
using LitJson;

public class ScoreLobbyComponent : LobbyComponent, IGameComponent {
	public ScoreboardLobbyItems[] scoreboardItem;
	public LeaderboardLobby leaderboard;

	#region Public
	public void SetScoreboard(params object[] args) {
		// Names, wins and losses are parallel arrays; if their lengths differ, nothing is changed.
		string[] names = args [0] as string[];
		int[] wins = args[1] as int[];
		int[] loses = args[2] as int[];
		if (names.Length == wins.Length && names.Length == loses.Length) {
			if (scoreboardItem.Length != names.Length) {
				Debug.LogError ("The number of values is not equal to the number of rows!");
			}

			// Rows are filled up to the shorter count and extra rows hidden: 5 rows and 3 names
			// fill rows 0 to 2 and hide rows 3 and 4.
			for (int i = 0; i < scoreboardItem.Length && i < names.Length; i++) {
				scoreboardItem [i].SetValues (names [i], wins [i], loses [i]);
			}

			for (int i = names.Length; i < scoreboardItem.Length; i++) {
				scoreboardItem [i].Hide ();
			}
		}
	}

	public void SetLeaderboard(params object[] args) {
		// args[0] must be a LitJson JsonData; anything else passes null.
		JsonData leaders = args [0] as JsonData;
		leaderboard.Set (leaders);
	}
	#endregion

	#region Unity
	protected override void Start()
	{
		base.Start ();
	}

	void Update () {
	
	}
	#endregion



}
