/*
 * Keeps the players of one game and the turn index, and handles round setup, dealing and turn
 * order. At the end of each round it records the scores, and it can report which player holds the
 * lowest or highest score. The state is saved as one '|'-separated snapshot and restored from it:
 * a header, a Base64 byte history, each player's colon record, then the names.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Domino
{
	public class PlayersController
	{
		public readonly int Count;
		public readonly int StartBones;
		
		Player[] players;
		int index;
		PlayResult result;
		
		/// <summary>
		/// Each name followed by '|'. A name that contains '|' would shift every field on recovery.
		/// </summary>
		string snapshotNames;
		
		/// <summary>
		/// The first byte is the player count. Each Scoring call then adds a round score and a
		/// memory score per player, each cut to one byte.
		/// </summary>
		List<byte> history;
		int historyLength;
		string historyString;
		
		/// <summary>
		/// One bit per scored round, newest lowest. Example: fish, no fish, fish gives binary 101,
		/// which is 5. Only the last 32 rounds fit.
		/// </summary>
		int historyFishes;

		public PlayersController (int count, int startBones, string[] names)
		{
			index = 0;
			Count = count;
			StartBones = startBones;
			players = new Player[count];
			history = new List<byte> ();
			history.Add ((byte)count);
			historyLength = 0;
			historyString = string.Empty;
			for (int i = 0; i < players.Length; i++) {
				// Missing names become empty strings. Extra names are ignored.
				string playerName = (names != null && names.Length > i) ? names [i] : string.Empty;
				players [i] = new Player (i, playerName);
				snapshotNames += playerName + '|';
			}
		}

		public Player Current {
			get { return players[index]; }
		}

		public int Index {
			get { return index; }
			set { index = value; }
		}

		public PlayResult Result {
			get { return result; }
			set { result = value; }
		}

		public Player this[int index] {
			get { return players [index]; }
		}

		public void Recovery (string recoveryString, Heap heap)
		{
			string[] data = recoveryString.Split ('|');
			index = int.Parse (data [0]);
			// The count in the snapshot must match this controller's count. Otherwise recovery
			// throws before any player is changed.
			if (int.Parse (data [1]) == Count) {
				historyFishes = int.Parse (data [2]);
				SetHistory (data [3]);
				// Player records start at field 4 and take Count fields. The names take the next
				// Count fields.
				int offset = 4;
				for (int i = 0; i < players.Length; i++) {
					players [i].SetData (data [offset++], heap);
				}
				// snapshotNames
				StringBuilder sb = new StringBuilder ();
				for (int i = 0; i < players.Length; i++) {
					string name;
					sb.Append (name = data [offset++]);
					players [i].Name = name;
					sb.Append ('|');
				}
				snapshotNames = sb.ToString ();
			} else {
				throw new Exception ("Error recovery data: " + recoveryString);
			}
		}

		public void Snapshot (StringBuilder result)
		{
			result.Append (index.ToString () + '|');
			result.Append (Count.ToString () + '|');
			result.Append (historyFishes.ToString () + '|');
			result.Append (GetHistory () + '|');
			for (int i = 0; i < players.Length; i++) {
				result.Append (players [i].GetData () + '|');
			}
			result.Append (snapshotNames);
		}

		#region history

		public List<byte> History {
			get { return history; }
		}

		/// <summary>
		/// Encodes again only when the byte count has changed. An in-place edit through History
		/// that keeps the count returns the stale cached string.
		/// </summary>
		private string GetHistory ()
		{
			if (historyLength == history.Count) {
				return historyString;
			}
			historyLength = history.Count;
			historyString = Convert.ToBase64String (history.ToArray ());
			return historyString;
		}

		/// <summary>
		/// Also primes the cache, so the next snapshot does not encode the history again.
		/// </summary>
		private void SetHistory (string data)
		{
			history = new List<byte> (Convert.FromBase64String (data));
			historyString = data;
			historyLength = history.Count;
		}

		#endregion

		public void RoundInit ()
		{
			for (int i = 0; i < Count; i++) {
				players [i].RoundInit ();
			}
		}

		public void Distribution (Heap heap)
		{
			for (int i = 0; i < Count; i++) {
				// Deals StartBones bones to each player in turn, in index order.
				players [i].Collection.AddRange (heap.GetRandomBones (StartBones));
			}
		}

		public void Next ()
		{
			// Wraps from the last player back to the first.
			if (++index >= Count) {
				index = 0;
			}
		}

		public IEnumerable<Player> GetEnumerable ()
		{
			return players;
		}

		public int HistoryFishes
		{
			get { return historyFishes; }
		}
		/// <summary>
		/// Scoring в конце раунда.
		/// </summary>
		/// <param name="lastPlayer">Last player.</param>
		/// <param name="result">Result.</param>
		public void Scoring (int lastPlayer, PlayResult result)
		{
			// Called once per round, after the round scores are set.
			this.result = result;
			// Shifts in a 0 for this round. The increment below turns it into 1 if the round was a
			// fish.
			historyFishes <<= 1;
			// The flags are tested as bits, so one result can count as both a win and a fish for
			// the last player.
			if ((result & PlayResult.Win) == PlayResult.Win) {
				players [lastPlayer].CounterWin++;
			}
			if ((result & PlayResult.Fish) == PlayResult.Fish) {
				players [lastPlayer].CounterFish++;
				historyFishes++;
			}

			// Writes after the flag checks, in player order, two bytes per player.
			for (int i = 0; i < Count; i++) {
				history.Add ((byte)players [i].ScoreRound);
				history.Add ((byte)players [i].ScoreMemory);
			}
		}

		public int[] GetTotalScore ()
		{
			int[] score = new int[Count];
			for (int i = 0; i < players.Length; i++) {
				// Total so far plus the round in progress, before the round is added to the game
				// score.
				score [i] = players [i].ScoreGame + players [i].ScoreRound;
			}
			return score;
		}
		
		public int[] GetAllScoreGame ()
		{
			int[] score = new int[Count];
			for (int i = 0; i < players.Length; i++) {
				score [i] = players [i].ScoreGame;
			}
			return score;
		}

		public int GetScoreTempMin ()
		{
			// Starts at player 0 and replaces only on a strict difference, so ties go to the
			// lowest index. The same holds for every min and max search below.
			int min = 0;
			for (int i = 1; i < Count; i++) {
				if (players [i].ScoreTemp < players [min].ScoreTemp) {
					min = i;
				}
			}
			return min;
		}

		public int GetScoreTempMax ()
		{
			int max = 0;
			for (int i = 1; i < Count; i++) {
				if (players [i].ScoreTemp > players [max].ScoreTemp) {
					max = i;
				}
			}
			return max;
		}

		public int GetScoreRoundMin ()
		{
			int min = 0;
			for (int i = 1; i < Count; i++) {
				if (players [i].ScoreRound < players [min].ScoreRound) {
					min = i;
				}
			}
			return min;
		}
		
		public int GetScoreRoundMax ()
		{
			int max = 0;
			for (int i = 1; i < Count; i++) {
				if (players [i].ScoreRound > players [max].ScoreRound) {
					max = i;
				}
			}
			return max;
		}

		public int GetScoreGameMin ()
		{
			int min = 0;
			for (int i = 1; i < Count; i++) {
				if (players [i].ScoreGame < players [min].ScoreGame) {
					min = i;
				}
			}
			return min;
		}
		
		public int GetScoreGameMax ()
		{
			int max = 0;
			for (int i = 1; i < Count; i++) {
				if (players [i].ScoreGame > players [max].ScoreGame) {
					max = i;
				}
			}
			return max;
		}

		public List<string> GetNames (List<int> list)
		{
			List<string> result = new List<string> (list.Count);
			for (int i = 0; i < list.Count; i++) {
				// Keeps only the first occurrence of each index and keeps the order. Example: [2,
				// 0, 2] gives the names of players 2 and 0.
				if (list.IndexOf (list [i]) == i) {
					result.Add (this [list [i]].Name);
				}
			}
			return result;
		}

		public string[] GetNames ()
		{
			string[] names = new string[Count];
			for (int i = 0; i < Count; i++) {
				names [i] = players [i].Name;
			}
			return names;
		}
	}
}
