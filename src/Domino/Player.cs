/*
 * Extends a bone collection with a player's identity, score counters, round flags and win and fish
 * counts. RoundInit empties the hand and the round score before a new deal, and keeps the game
 * totals. GetData and SetData turn the player into a colon-separated text record and back, with
 * the hand stored as Base64 bone ids that are resolved against the heap.
 */
using System;
using System.Collections.Generic;

namespace Domino
{
	public class Player : BonesCollection
	{
		int id;
		int scoreRound;
		int scoreTemp;
		int scoreMemory;
		int scoreGame;
		int scoreBones;
		int counterWin;
		int counterFish;
		/// <summary>
		/// Only set to null here. Nothing in this class fills it, so the property returns null
		/// unless something else assigns it.
		/// </summary>
		List<int> historyScoreRound;
		string name;
		bool skipRun;

		public Player (int playerId, string playerName)
		{
			id = playerId;
			name = playerName;
			historyScoreRound = null;
		}

		public int Id {
			get {
				return id;
			}
		}

		public int ScoreRound {
			get {
				return scoreRound;
			}
			set {
				scoreRound = value;
			}
		}

		public int ScoreGame {
			get {
				return scoreGame;
			}
			set {
				scoreGame = value;
			}
		}

		public int ScoreMemory {
			get {
				return scoreMemory;
			}
			set {
				scoreMemory = value;
			}
		}

		public int ScoreTemp {
			get {
				return scoreTemp;
			}
			set {
				scoreTemp = value;
			}
		}

		public int ScoreBones {
			get {
				return scoreBones;
			}
			set {
				scoreBones = value;
			}
		}
		public int CounterWin {
			get {
				return counterWin;
			}
			set {
				counterWin = value;
			}
		}

		public int CounterFish {
			get {
				return counterFish;
			}
			set {
				counterFish = value;
			}
		}

		public string Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}

		public bool Skip {
			get {
				return skipRun;
			}
			set {
				skipRun = value;
			}
		}

		public List<int> HistoryScoreRound {
			get {
				return historyScoreRound;
			}
		}

		public void RoundInit ()
		{
			// The game, memory and temp scores and the counters are left untouched, so they carry
			// over between rounds.
			Collection.Clear ();
			scoreRound = 0;
		}

		/// <summary>
		/// Returns the bones in hand that can be played onto the given field bones. An empty list
		/// means the player has no legal move.
		/// </summary>
		public List<Bone> GetAvailable (List<Bone> fieldBones)
		{
			List<Bone> list = new List<Bone> ();
			for (int i = 0; i < collection.Count; i++) {
				if (collection [i].Pairing (fieldBones)) {
					list.Add (collection [i]);
				}
			}
			return list;
		}
		/// <summary>
		/// Same test as GetAvailable, but it stops at the first match instead of building a list.
		/// </summary>
		public bool CheckAvailable (List<Bone> fieldBones)
		{
			for (int i = 0; i < collection.Count; i++) {
				if (collection [i].Pairing (fieldBones)) {
					return true;
				}
			}
			return false;
		}

		public void SetData (string recovery, Heap heap)
		{
			// Field order: id, round, game, memory, temp, wins, fishes, skip flag ("1" means
			// true), Base64 bone ids, and an optional bone score. A record with nine fields leaves
			// scoreBones unchanged.
			string[] data = recovery.Split (':');
			id = int.Parse (data [0]);
			scoreRound = int.Parse (data [1]);
			ScoreGame = int.Parse (data [2]);
			ScoreMemory = int.Parse (data [3]);
			ScoreTemp = int.Parse (data [4]);
			counterWin = int.Parse (data [5]);
			counterFish = int.Parse (data [6]);
			skipRun = data [7] == "1";
			// Adds to the current hand without clearing it, so the hand should be empty before
			// recovery.
			foreach (byte idBone in Convert.FromBase64String(data [8])) {
				collection.Add (heap.GetBone (idBone));
			}
			if (data.Length > 9) {
				scoreBones = int.Parse (data [9]);
			}
		}

		public string GetData ()
		{
			// Each bone id is written as one byte, so ids must stay in the range 0 to 255 to come
			// back unchanged.
			byte[] dataIdBones = new byte[collection.Count];
			for (int i = 0; i < dataIdBones.Length; i++) {
				dataIdBones [i] = (byte)collection [i].Id;
			}
			// The name and the round history are not written. A separate step restores names.
			return id.ToString () + ':' +
			scoreRound.ToString () + ':' +
			scoreGame.ToString () + ':' +
			scoreMemory.ToString () + ':' +
			scoreTemp.ToString () + ':' +
			counterWin.ToString () + ':' +
			counterFish.ToString () + ':' +
			(skipRun ? '1' : '0') + ':' +
			Convert.ToBase64String (dataIdBones) + ':' +
			scoreBones.ToString ();
		}
	}
}
