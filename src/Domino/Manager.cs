/*
 * Runs rounds of the classic two-tail game over a Heap, a Field and a PlayersController. RoundInit
 * redeals until the algorithm accepts the deal, SetAction and AddingBone apply moves and draws,
 * and after each one CheckRoundOver decides between Win and Fish. In single mode a finished round
 * is scored at once through RoundCompleted, which may add GameOver and record a winner and a
 * loser. Snapshot joins the general data, field, players and heap with '#', and Recovery splits
 * that string and restores each part.
 */
namespace Domino {
	using System;
	using System.Text;
	using System.Collections.Generic;

	public class Manager {
		public const int MY_INDEX = 0;
		protected string gameCode;
		protected string gameName;
		protected int countBones;
		protected int countTailsField;
		protected int countRound;
		protected int scoreForGameOver;
		protected int quoteForAddingBone;
		protected bool isSingleMode;
		protected bool isMultipleMove;
		protected bool isCloseDouble;
		protected bool isDoublesGame;
		
		protected Heap heap;
		protected Field field;
		protected System.Random random;
		protected Algorithm algorithm;
		protected PlayerAction lastAction;
		protected PlayersController players;
		protected PlayResult result;
		protected Object helperArguments;

		protected List<int> playerWin;
		protected List<int> playerLose;

		protected Manager() {
			this.playerWin = new System.Collections.Generic.List<int>();
			this.playerLose = new System.Collections.Generic.List<int>();
			this.random = Utils.RandomValue;
			this.isSingleMode = true;
			this.quoteForAddingBone = 0;
			this.countRound = 0;
		}

		public Manager(int countPlayer, string[] names) : this() {
			this.countBones = 2;
			this.gameCode = "00";
			this.gameName = "classic";
			this.scoreForGameOver = 20;
			this.countTailsField = 2;
			this.isCloseDouble = false;
			this.isMultipleMove = false;
			this.isDoublesGame = false;
			this.players = new PlayersController(countPlayer, this.countBones, this.GetRandomNames(countPlayer, names));
			// The heap is built before the field because its constructor sets
			// Bone.CountValuesBone, which sizes the field's counter array.
			this.heap = new Heap(7);
			this.field = new Field(this.countTailsField);
			this.algorithm = new Algorithm(this, true, new int[] { 0, 1, 2, 3, 4, 5, 6 });
		}

		public Object HelperArguments {
			get { return this.helperArguments; }
		}
		public bool IsMultipleMove {
			get { return this.isMultipleMove; }
		}
		public bool IsCloseDouble {
			get { return this.isCloseDouble; }
		}
		public bool IsDoublesGame {
			get { return this.isDoublesGame; }
		}
		public bool IsNullLastAction {
			get { return this.lastAction == null; }
		}
		public bool IsSingleMode {
			get { return this.isSingleMode; }
			set { this.isSingleMode = value; }
		}
		public string GameCode {
			get { return this.gameCode; }
		}
		public string GameName {
			get { return this.gameName; }
		}
		public int AdditionalPoints { get; set; }
		public int CountBones {
			get { return this.countBones; }
		}
		public int QuoteForAddingBone {
			get { return this.quoteForAddingBone; }
		}
		public int ScoreLimit {
			get { return this.scoreForGameOver; }
			set { this.scoreForGameOver = value; }
		}
		public int RoundId {
			get { return this.countRound; }
		}
		public PlayResult Result {
			get { return this.result; }
			set { this.result = value; }
		}
		public List<int> PlayerWin {
			get { return this.playerWin; }
		}
		public List<int> PlayerLose {
			get { return this.playerLose; }
		}
		public Algorithm Algorithm {
			get { return this.algorithm; }
		}
		public PlayersController Players {
			get { return this.players; }
		}
		public Field Field {
			get { return this.field; }
		}
		public Heap Heap {
			get { return this.heap; }
		}
		public List<PlayerAction> RecoveryMoves { get; set; }
		/// <summary>
		/// Restores the field before the heap, because the field looks bones up in the heap's
		/// current list and heap.Recovery then replaces that list with the saved remainder. The
		/// last recovered move becomes lastAction, which scoring and CancelAction use.
		/// </summary>
		public virtual void Recovery(string recoveryString) {
			string[] args = recoveryString.Split(new char[] {'#'});
			this.SetGeneralData(args[0].Split(new char[] { '|' }));
			this.players.Recovery(args[2], this.heap);
			this.RecoveryMoves = this.field.Recovery(args[1], this.heap);
			if (this.RecoveryMoves.Count > 0) {
				this.lastAction = this.RecoveryMoves[this.RecoveryMoves.Count - 1];
			}
			this.heap.Recovery(args[3]);
		}
		public virtual PlayResult SetActionR(PlayerAction action) {
			// Makes the action's IndexPlayer the current player, then applies the action as
			// SetAction does.
			this.players.Index = action.IndexPlayer;
			return SetAction(action);
		}
		protected virtual void SetGeneralData(string[] args) {
			// Takes the round from the text after the first '.', so "Storage ver: 1.3|0|0" gives
			// round 3, additional points 0 and result 0.
			string[] data = args[0].Split(new char[] { '.' });
			this.countRound = int.Parse(data[1]);
			this.AdditionalPoints = int.Parse(args[1]);
			this.result = (PlayResult)int.Parse(args[2]);
		}
		protected virtual string GetGeneralData() {
			return "Storage ver: 1." + this.countRound + '|' + this.AdditionalPoints.ToString() + '|' + ((int)this.result).ToString();
		}

		/// <summary>
		/// Every part, the heap included, is followed by '#', so splitting the result yields a
		/// fifth, empty element.
		/// </summary>
		public string Snapshot() {
			StringBuilder result = new StringBuilder();
			result.Append(this.GetGeneralData() + "#");
			this.field.Snapshot(result);
			result.Append("#");
			this.players.Snapshot(result);
			result.Append("#");
			this.heap.Snapshot(result);
			result.Append("#");
			DebugF.Log("Snapshot: " + result.ToString());
			return result.ToString();
		}

		/// <summary>
		/// Repeats the full reset and deal until Algorithm.CheckRetake returns false. The round
		/// counter rises only once, however many deals that took.
		/// </summary>
		public virtual void RoundInit() {
			for (int i=0; i<this.players.Count; i++) {
				this.players[i].ScoreRound = 0;
			}
			lastAction = null;
			this.result = PlayResult.None;
			do {
				this.field.RoundInit();
				this.heap.RoundInit();
				this.players.RoundInit();
				this.players.Distribution(heap);
			} while (this.algorithm.CheckRetake());
			this.countRound++;
		}

		public virtual void SetMyName(string name) {
			this.players[MY_INDEX].Name = name;
		}

		/// <summary>
		/// Picks each player's best opening bone, then the best of those. The list is built in
		/// player order, so the index of the winner is the starting player.
		/// </summary>
		public virtual List<Bone> GetFirstPlayer() {
			List<Bone> mostSuitableFirstMove = new List<Domino.Bone>(this.players.Count);
			for (int i=0; i<this.players.Count; i++) {
				mostSuitableFirstMove.Add(this.algorithm.GetMostSuitableFirstMove(this.players[i].Collection));
			}
			Bone best = this.algorithm.GetMostSuitableFirstMove(mostSuitableFirstMove);
			this.players.Index = BonesCollection.FindBone(mostSuitableFirstMove, best);
			return Utils.CreateList<Bone>(new Bone[] {best});
		}
		
		/// <summary>
		/// Adds each hand's total to ScoreRound, then adds the whole ScoreRound, including anything
		/// added earlier in the round, to ScoreGame.
		/// </summary>
		public virtual void Scoring() {
			int index = 0;
			int counter = 0;
			while (index < this.players.Count) {
				foreach(Bone bone in this.players[index].Collection) {
					counter += bone.GetValue();
				}
				this.players[index].ScoreBones = counter;
				this.players[index].ScoreRound += counter;
				this.players[index].ScoreGame += this.players[index].ScoreRound;
				index++;
				counter = 0;
			}
		}

		/// <summary>
		/// Clears earlier outcomes, records the local player at index 0 as the only loser and every
		/// other player as a winner.
		/// </summary>
		public virtual void Surrender() {
			this.playerLose.Clear();
			this.playerWin.Clear();
			this.playerLose.Add(MY_INDEX);
			for (int i=1; i<this.players.Count; i++) {
				this.playerWin.Add(i);
			}

		}

		public virtual Bone AddingBone() {
			Bone addingBone = this.heap.GetRandomBone();
			this.players.Current.Push(addingBone);
			// Checks for the end of the round once the drawn bone is in the current player's hand.
			if (this.heap.IsEmpty) {
				this.result = this.CheckRoundOver(this.field.GetAvailable());
				if (this.isSingleMode && this.result != PlayResult.None) {
					RoundCompleted();
				}
			}
			return addingBone;
		} 
		public virtual PlayResult SetAction(PlayerAction action) {
			// A PutAside of -1 marks an action with no tail and is rejected.
			if (action == null || action.PutAside == -1) {
				throw new Exception("Error: incorrect data to perform stroke: " + (action == null? "null" : action.ToString()));
			}
			// The field is updated before the bone leaves the hand, and making a move clears the
			// player's skip flag.
			this.field.Run(action);
			this.lastAction = action;
			this.lastAction.IndexPlayer = this.players.Index;
			this.players.Current.Pull(action.BoneMove);
			this.players.Current.Skip = false;
			this.result = this.CheckRoundOver(this.field.GetAvailable());
			if (this.isSingleMode && this.result != PlayResult.None) {
				RoundCompleted();
			}
			return result;
		}

		public virtual bool CheckNextPlayer() {
			return true;
		}

		public virtual void SkipAction() {
			this.players.Current.Skip = true;
		}

		public virtual List<int> GetAvailableTails() {
			return null;
		}

		protected virtual string[] GetRandomNames(int count, string[] names) {
			string[] result = new string[count];
			// Picks a consecutive run of names from a random offset, the last one included.
			int offset = (random.Next() % (names.Length - count + 1));
			for (int i=0; i<count; i++) {
				result[i] = names[offset + i];
			}
			return result;
		}
		/// <summary>
		/// An empty hand ends the round as Win at once. Because &amp;&amp; binds tighter than ||,
		/// Fish means either that the heap is at its limit and nobody can play, or that the field
		/// offers no end at all.
		/// </summary>
		protected virtual PlayResult CheckRoundOver(List<Bone> fieldAvailable) {
			PlayResult over = PlayResult.None;
			bool isAvailable = false;
			for (int i=0; i<this.players.Count; i++) {
				if (players[i].Collection.Count == 0) {
					return PlayResult.Win;
				}
				isAvailable |= players[i].CheckAvailable(fieldAvailable);
			}
			if (this.heap.IsEmpty && !isAvailable || fieldAvailable.Count == 0) {
				over = PlayResult.Fish; // Рыба
			}
			return over;
		}

		protected virtual PlayResult CheckGameOver() {
			for (int i=0; i<this.players.Count; i++) {
				if (this.players[i].ScoreGame >= this.scoreForGameOver) {
					return PlayResult.GameOver;
				}
			}
			return PlayResult.None;
		}

		protected virtual void SearchWinner() {
			playerWin.Add(this.players.GetScoreGameMin());
			playerLose.Add(this.players.GetScoreGameMax());
		}

		/// <summary>
		/// Needs lastAction to be set, because the last mover's index is passed to the players'
		/// scoring. PlayResult values are combined with |, and GameOver is tested as a flag.
		/// </summary>
		protected virtual void RoundCompleted() {
			this.Scoring();
			this.players.Scoring(this.lastAction.IndexPlayer, this.result);
			this.result |= this.CheckGameOver();
			if ((this.result & PlayResult.GameOver) == PlayResult.GameOver) {
				this.SearchWinner();
			}
		}

		public void SetPlayersWin(int winId) {
			this.playerWin.Add(winId);
		}

		public void SetPlayersLose(int loseId) {
			this.playerLose.Add(loseId);
		}

		public virtual void NextPlayer() {
			this.players.Next();
		}
		/// <summary>
		/// Closes every played bone with that id, then rechecks for round end only if no result is
		/// set yet.
		/// </summary>
		public PlayResult CloseBone(Bone bone) {
			foreach (Bone b in this.field.Collection) {
				if (b.Id == bone.Id) {
					b.Close();
				}
			}
			if (this.result == PlayResult.None) {
				this.result = this.CheckRoundOver(this.field.GetAvailable());
				if (this.isSingleMode && this.result != PlayResult.None) {
					this.RoundCompleted();
				}
			}
			return this.result;
		}

		/// <summary>
		/// Reverses the last move on the field and returns its bone to the hand of the player who
		/// made it, found through the action's IndexPlayer.
		/// </summary>
		public PlayerAction CancelAction() {
			// Обновить состояние поля
			this.field.CancelAction(this.lastAction);
			this.players[this.lastAction.IndexPlayer].Push(this.lastAction.BoneMove);
			return this.lastAction;
		}
	}
}
