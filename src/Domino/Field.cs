/*
 * Models the table as a set of tails whose last bone exposes a free side. It also keeps the list
 * of played bones, per-value counters, blocked-tail flags, a move history and an optional closing
 * bone. Run applies a move and CancelAction reverses the latest one, and both keep the counters,
 * the doubles count and the blocked flags in step. Snapshot and Recovery write and read the same
 * three-part string: Base64 tail bytes, Base64 state bytes and the move history. FieldMexican
 * limits which tails can be extended: tail 0 is shared, tail i+1 is linked to player i, and a
 * closing bone overrides both.
 */
namespace Domino {
	using System;
	using System.Text;
	public class Field : BonesCollection {
		/// <summary>
		/// Количество хвостов поля
		/// </summary>
		public readonly int CountTails;
		/// <summary>
		/// Ground blocked flags
		/// </summary>
		protected bool[] blockedTrain;
		/// <summary>
		/// Хвосты поля
		/// </summary>
		protected System.Collections.Generic.List<Bone>[] tails;
		/// <summary>
		/// Счетчик значений выложенных на поле костей
		/// </summary>
		protected int[] counterPoint;
		/// <summary>
		/// Кость заминок
		/// </summary>
		protected Bone closingBone;
		/// <summary>
		/// Number of moves applied. Zero routes the next Run to FirstRun and makes IsInit false.
		/// </summary>
		protected int countRun;
		/// <summary>
		/// Doubles played so far. FollowRun treats zero here as meaning the incoming double is the
		/// round's first.
		/// </summary>
		private int countDouble;
		/// <summary>
		/// Space-separated move data from PlayerAction.GetData, stored in snapshots and replayed by
		/// Recovery.
		/// </summary>
		private StringBuilder history;

		public Field(int countTails) : base() {
			CountTails = countTails;
			this.tails = new System.Collections.Generic.List<Domino.Bone>[countTails];
			this.blockedTrain = new bool[countTails];
			// Sized from the static Bone.CountValuesBone, so the heap that sets that value must
			// exist before any field is built.
			this.counterPoint = new int[Bone.CountValuesBone];
			this.history = new StringBuilder();
		}

		/// <summary>
		/// Returns the live tail list. Entries stay null until RoundInit or Recovery creates them.
		/// </summary>
		public System.Collections.Generic.List<Domino.Bone> this[int index] {
			get { return this.tails[index]; }
		}
		public bool IsInit {
			get { return this.countRun > 0; }
		}
		public bool[] BlockedTrain {
			get { return this.blockedTrain; }
		}
		public int[] CounterPoint {
			get { return this.counterPoint; }
		}
		public int CountDouble {
			get { return this.countDouble; }
		}
		public Bone ClosingBone {
			get { return closingBone; }
			set { this.closingBone = value; }
		}
		/// <summary>
		/// Восстановить поле из строки [ *12*25* ]
		/// </summary>
		/// <param name="heap">Heap</param>
		public System.Collections.Generic.List<PlayerAction> Recovery(string recoveryString, Heap heap) {
			// Parses the format that Snapshot writes. The first part holds the tail count, one
			// length per tail, then one byte per bone with the id in the high six bits and the
			// free side in the low two, so byte 22 means id 5 with side value 2. The returned
			// moves come from the history, so the caller can replay them.
			System.Collections.Generic.List<PlayerAction> result = new System.Collections.Generic.List<PlayerAction>();
			string[] args = recoveryString.Split(new char[]{ '*' });
			byte[] tail = Convert.FromBase64String(args[0]);
			if (tail.Length < 3 || tail[0] != this.CountTails) {
				throw new Exception("Error recovery data");
			}
			int index = this.CountTails + 1;
			for (int i=0; i<this.CountTails; i++) {
				this.tails[i] = new System.Collections.Generic.List<Bone>();
				for (int j=0; j<tail[i + 1]; j++) {
					byte boneData = tail[index++];
					Bone b = BonesCollection.FindBoneById(boneData >> 2, heap.Collection);
					// A tail's first bone that is already in the played list was put there by an
					// earlier tail, so it is copied instead of added again, which mirrors how
					// FirstRun spreads one bone over several tails.
					if (j > 0 || BonesCollection.FindBoneById(b.Id, this.collection) == null) {
						this.collection.Add(b);
					} else {
						b = new Bone(b);
					}
					b.SideFree = (Bone.Side)(boneData & 0x03);
					this.tails[i].Add(b);
				}
			}
			byte[] addInfo = Convert.FromBase64String(args[1]);
			// The second part is one blocked byte, one counter byte per value, the closing bone
			// byte, countRun and countDouble, which makes four bytes plus the counters.
			if (addInfo.Length != 4 + this.counterPoint.Length) {
				throw new Exception("Error recovery data");
			}
			index = 0;
			// 0
			byte blocked = addInfo[index++];
			for (int i=0; i<this.blockedTrain.Length; i++) {
				// Tail 0 is read from the highest used bit, mirroring the shift-left packing in
				// Snapshot.
				this.blockedTrain[i] = ((blocked >> (blockedTrain.Length - i - 1) & 0x01) != 0);
			}
			// Counter
			for (int i=0; i<this.counterPoint.Length; i++) {
				this.counterPoint[i] = addInfo[index++];
			}
			// Closing Bone
			byte closingBoneData = addInfo[index++];
			// 0xFF is the marker that Snapshot writes when there is no closing bone.
			if (closingBoneData == 0xFF) {
				this.closingBone = null;
			} else {
				this.closingBone = BonesCollection.FindBoneById(closingBoneData, this.collection);
			}
			// Count Run
			this.countRun = addInfo[index++];
			// Count Doubles
			this.countDouble = addInfo[index++];

			history.Append(args[2]);
			string[] actions = args[2].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i=0; i<actions.Length; i++) {
				result.Add(new PlayerAction(int.Parse(actions[i]), this, heap));
			}
			return result;
		}

		public void Snapshot(StringBuilder result) {
			// Bone bytes start after the count byte and one length byte per tail, and startIndex
			// advances as bones are written. Every value is cast to a byte, so the round trip
			// holds only while a tail has fewer than 256 bones, an id fits in six bits and a side
			// value fits in two.
			int startIndex = 1 + this.CountTails;
			int size = 0;
			for (int i=0; i<this.CountTails; i++) {
				size += tails[i].Count;
			}
			byte[] tailsData = new byte[size + startIndex];
			// [0] - Количество хвостов
			tailsData[0] = (byte)this.CountTails;
			for (int i=0; i<this.CountTails; i++) {
				// [1..n] - Количество костей в каждом хвосте
				tailsData[i + 1] = (byte)this.tails[i].Count;
				for (int j=0;j<this.tails[i].Count; j++) {
					// Далее - Кости на игровом поле
					Bone b = this.tails[i][j];
					// [(id << 2) + sideFree]
					tailsData[startIndex++] = (byte)((b.Id << 2) + (byte)b.SideFree);
				}
			}
			System.Collections.Generic.List<byte> keys = new System.Collections.Generic.List<byte>(15);
			// 0	- Блоки хвостов, 0 - Свободен
			byte trains = 0;
			// Packs one flag per tail, with the first tail in the highest bit. Flags
			// [true,false,true] give binary 101, which is 5, and one byte holds at most eight
			// flags.
			for (int i = 0; i < this.blockedTrain.Length; i++) {
				trains <<= 1;
				if (this.blockedTrain[i]) {
					++trains;
				}
			}
			keys.Add(trains);
			// Counter
			for (int i=0; i<this.counterPoint.Length; i++) {
				keys.Add((byte)this.counterPoint[i]);
			}
			// Closing Bone
			if (this.closingBone == null) {
				keys.Add(0xFF);
			} else {
				keys.Add((byte)this.closingBone.Id);
			}
			// Count Run
			keys.Add((byte)countRun);
			// Count Doubles
			keys.Add((byte)this.countDouble);
			// The parts are joined with '*', which Base64 output never contains, so Recovery can
			// split on it.
			result.Append(Convert.ToBase64String(tailsData) + '*' + Convert.ToBase64String(keys.ToArray()) + '*' + this.history);
		}

		/// <summary>
		/// Must run before a round's first Run, because it creates the tail lists and zeroes
		/// countRun, which sends the next Run to FirstRun.
		/// </summary>
		public virtual void RoundInit() {
			this.countRun = 0;
			this.countDouble = 0;
			this.collection.Clear();
			this.history = new StringBuilder();
			for (int i=0; i<this.CountTails; i++) {
				this.tails[i] = new System.Collections.Generic.List<Bone>();
				this.blockedTrain[i] = false;
			}
			for (int i=0; i<Bone.CountValuesBone; i++) {
				this.counterPoint[i] = 0;
			}
		}

		/// <summary>
		/// On the first move the bone is copied into several tails. On later moves the action's own
		/// instance is appended, which CancelAction later removes by Id, with any copies of it.
		/// </summary>
		public virtual void Run(PlayerAction action) {
			if (this.countRun == 0) {
				this.FirstRun(action.PutAside, action.BoneMove);
			} else {
				this.FollowRun(action.PutAside, action.BoneMove);
			}
			// Only the action's own bone enters the played list. The copies made by FirstRun exist
			// only in the tails.
			this.Collection.Add(action.BoneMove);
			action.SetPairingBone();

			if (action.BoneMove.IsDouble) {
				++this.countDouble;
			}
			++this.countRun;
			// A double adds two to its value's counter, once for each side.
			++this.counterPoint[action.BoneMove.SideA];
			++this.counterPoint[action.BoneMove.SideB];
			for (int i=0; i<this.tails.Length; i++) {
				if (this.tails[i].Count > 0) {
					Bone b = this.tails[i][this.tails[i].Count-1];
					if (b.SideFree == Bone.Side.SideA || b.SideFree == Bone.Side.SideB) {
						int valFree = b.GetFreeValue();
						// A tail is blocked once its free value reaches CountValuesBone + 1 halves
						// on the table. With seven values, a value sits on seven bones and its
						// double carries it twice, so eight halves exist; after all eight are
						// played, no unplayed bone carries that value.
						if (this.counterPoint[valFree] == Bone.CountValuesBone + 1) {
							this.blockedTrain[i] = true;
						}
					}
				}
			}
			history.Append(action.GetData() + " ");
		}

		protected virtual void FirstRun(int tailIndex, Bone bone) {
			if (bone.IsDouble) {
				// Если кость дубль, то ставим ее сразу на все хвосты
				Bone.Side side = Bone.Side.SideA;
				for (int i=0; i<this.tails.Length; i++) {
					this.SetBoneTiles(i, bone, side);
					// На первый хвост пойдет SideA, на второй SideB, 3-й хвост SideA, ...
					side = (side == Bone.Side.SideA)? Bone.Side.SideB :Bone.Side.SideA;
				}
			} else {
				// Если не дубль, то выкладваем сразу два хвоста
				int index = tailIndex / 2 * 2;
				this.SetBoneTiles(index, bone, Bone.Side.SideA);
				this.SetBoneTiles(++index, bone, Bone.Side.SideB);
			}
		}

		protected void SetBoneTiles(int index, Bone addingBone, Bone.Side side) {
			// Stores a copy so that each tail keeps its own free side for the same bone.
			Bone addBone = new Bone(addingBone);
			addBone.SideFree = side;
			this.tails[index].Add(addBone);
		}

		protected void FollowRun(int tailIndex, Bone bone) {
			// countDouble is still zero here for the round's first double, because Run increments
			// it only afterwards. Every empty tail then gets a copy of that double: after a
			// non-double opening on four tails fills tails 0 and 1, the first double puts copies
			// on tails 2 and 3.
			if (this.countDouble == 0 && bone.IsDouble) {

				for (int i=0; i<this.tails.Length; i++) {
					if (this.tails[i].Count == 0) {
						this.tails[i].Add(new Bone(bone));
					}
				}
			}
			this.tails[tailIndex].Add(bone);
		}

		/// <summary>
		/// Lists the last bone of each non-empty tail, in tail order, unless its free side is None.
		/// </summary>
		public virtual System.Collections.Generic.List<Bone> GetAvailable() {
			System.Collections.Generic.List<Bone> result = new System.Collections.Generic.List<Domino.Bone>();
			for (int i=0; i<this.tails.Length; i++) {
				if (this.tails[i].Count > 0) {
					Bone b = this.tails[i][this.tails[i].Count-1];
					if (b.SideFree != Bone.Side.None) {
						result.Add(b);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same scan as GetAvailable(), keeping only the ends that pair with boneMove.
		/// </summary>
		public virtual System.Collections.Generic.List<Bone> GetAvailable(Bone boneMove) {
			System.Collections.Generic.List<Bone> result = new System.Collections.Generic.List<Domino.Bone>();
			for (int i=0; i<this.tails.Length; i++) {
				if (this.tails[i].Count > 0) {
					Bone b = this.tails[i][this.tails[i].Count-1];
					if (b.SideFree != Bone.Side.None && b.Pairing(boneMove)) {
						result.Add(b);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Offers one action per non-empty tail, built on its last bone. Before the first move it
		/// returns an empty list.
		/// </summary>
		public virtual System.Collections.Generic.List<PlayerAction> GetAvailablePlayerAction() {
			System.Collections.Generic.List<PlayerAction> result = new System.Collections.Generic.List<PlayerAction>();
			if (countRun > 0) {
				for (int i=0; i<this.tails.Length; i++) {
					if (this.tails[i].Count > 0) {
						result.Add(new PlayerAction(i, this.tails[i][this.tails[i].Count-1], null));
					}
				}
			}
			return result;
		}

		public void CancelAction(PlayerAction action) {
			// Drops the last played bone, so this must be given the most recent action.
			this.Collection.RemoveAt(this.Collection.Count - 1);
			action.CancelPairingBone();
			if (action.BoneMove.IsDouble) {
				--this.countDouble;
			}
			--this.countRun;
			--this.counterPoint[action.BoneMove.SideA];
			--this.counterPoint[action.BoneMove.SideB];
			// Undoing the opening move empties every tail, which also removes FirstRun's copies.
			// Otherwise each tail loses every entry that Equals reports equal to the bone.
			if (this.countRun == 0) {
				for (int i=0; i<this.tails.Length; i++) {
					this.tails[i].Clear();
				}
			} else {
				for (int i=0; i<this.tails.Length; i++) {
					int j = 0;
					while (j < this.tails[i].Count) {
						if(action.BoneMove.Equals(this.tails[i][j])) {
							this.tails[i].RemoveAt(j);
						} else {
							++j;
						}
					}
				}
			}
			// This pass only clears blocks: a tail is unblocked once the counter of its free value
			// has dropped below the full count.
			for (int i=0; i<this.tails.Length; i++) {
				if (this.tails[i].Count > 0) {
					Bone b = this.tails[i][this.tails[i].Count - 1];
					if (b.SideFree == Bone.Side.SideA || b.SideFree == Bone.Side.SideB) {
						int valFree = b.GetFreeValue();
						if (this.counterPoint[valFree] != Bone.CountValuesBone + 1) {
							this.blockedTrain[i] = false;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Tail 0 is shared, and tail i + 1 belongs to player i in the PlayersController, so every
	/// players index here is offset by one from the tail index.
	/// </summary>
	public class FieldMexican : Field {
		public FieldMexican(PlayersController players, int countTails) : base(countTails) {
			this.players = players;
		}
		private PlayersController players;
		public override void RoundInit() {
			base.RoundInit();
			this.closingBone = null;
		}
		/// <summary>
		/// The opening must be a double, which is placed on every tail with sides alternating, as
		/// in the base class.
		/// </summary>
		protected override void FirstRun(int tailIndex, Bone bone) {
			if (!bone.IsDouble) {
				throw new Exception("Error: The first move must be made with a double\nBone: " + bone.ToString());
			}
			// Если кость дубль, то ставим ее сразу на все хвосты
			Bone.Side side = Bone.Side.SideA;
			for (int i=0; i<this.tails.Length; i++) {
				this.SetBoneTiles(i, bone, side);
				// На первый хвост пойдет SideA, на второй SideB, 3-й хвост SideA, ...
				side = (side == Bone.Side.SideA)? Bone.Side.SideB :Bone.Side.SideA;
			}
		}
		/// <summary>
		/// If a closing bone ends some tail, only that tail is offered. Otherwise tail 0 is offered
		/// unless blocked, and once any bone has been played, so are the tails of the current
		/// player and of each player marked Skip, again unless blocked.
		/// </summary>
		public System.Collections.Generic.List<int> GetAvailableTails() {
			if (this.closingBone != null) {
				for (int i=0; i<this.tails.Length; i++) {
					int last = this.tails[i].Count - 1;
					if (last > -1 && this.tails[i][last].Id == this.closingBone.Id) {
						return new System.Collections.Generic.List<int> { i };
					}
				}
			}
			System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>(2);
			// Заполняем свой хвост
			if (!this.blockedTrain[0]) {
				result.Add(0);
			}
			// Заполняем чужие хвосты
			if (collection.Count > 0) {
				for (int i=0; i<players.Count; i++) {
					if (i == players.Index || players[i].Skip) {
						if (!this.blockedTrain[i + 1]) {
							result.Add(i + 1);
						}
					}
				}
			}
			return result;
		}

		public override System.Collections.Generic.List<Bone> GetAvailable() {
			return this.GetAvailable(players.Index);
		}
		/// <summary>
		/// index names the player whose own tail is allowed. With a closing bone set, only that
		/// bone is returned and the tails are not checked.
		/// </summary>
		public System.Collections.Generic.List<Bone> GetAvailable(int index) {
			System.Collections.Generic.List<Bone> result = new System.Collections.Generic.List<Domino.Bone>();
			if (this.closingBone == null) {
				this.AddingBone(0, result);
				for (int i=0; i<players.Count; i++) {
					if (players[i].Skip || index == i) {
						this.AddingBone(i+1, result);
					}
				}
			} else {
				result.Add(this.closingBone);
			}
			return result;
		}

		/// <summary>
		/// Picks tails through GetAvailableTails, so the blocking and ownership rules match it.
		/// With a closing bone set, only that bone is returned, and only if it pairs.
		/// </summary>
		public override System.Collections.Generic.List<Bone> GetAvailable(Bone boneMove) {
			System.Collections.Generic.List<Bone> result = new System.Collections.Generic.List<Domino.Bone>();
			if (this.closingBone == null) {
				System.Collections.Generic.List<int> tailIndexList = this.GetAvailableTails();
				for (int i=0; i<this.tails.Length; i++) {
					if (this.tails[i].Count > 0 && tailIndexList.IndexOf(i) > -1) {
						var b = this.tails[i][this.tails[i].Count - 1];
						if (b.SideFree != Bone.Side.None && b.Pairing(boneMove)) {
							result.Add(b);
						}
					}
				}
			} else if (this.closingBone.Pairing(boneMove)) {
				result.Add(this.closingBone);
			}
			return result;
		}

		public override System.Collections.Generic.List<PlayerAction> GetAvailablePlayerAction() {
			System.Collections.Generic.List<PlayerAction> result = new System.Collections.Generic.List<PlayerAction>();
			if (this.closingBone == null) {
				if (countRun > 0) {
					for (int i=0; i<this.tails.Length; i++) {
						if (this.tails[i].Count > 0) {
							// For i == 0 the check short-circuits before players[i - 1], so index
							// -1 is never read. Blocked flags are not checked here, unlike in
							// GetAvailableTails.
							if (i == 0 || i == players.Index + 1 || players[i - 1].Skip) {
								result.Add(new PlayerAction(i, this.tails[i][this.tails[i].Count-1], null));
							}
						}
					}
				}
			} else {
				for (int i = 0; i < this.tails.Length; i++) {
					if (this.tails[i].Count > 0 && this.tails[i][this.tails[i].Count - 1].Id == closingBone.Id) {
						result.Add(new PlayerAction(i, this.tails[i][this.tails[i].Count-1], null));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds a tail's last bone when the tail is non-empty, not blocked and still has a free
		/// side.
		/// </summary>
		private void AddingBone(int indexTails, System.Collections.Generic.List<Bone> result) {
			if (this.tails[indexTails].Count > 0 && !this.blockedTrain[indexTails]) {
				Bone b = this.tails[indexTails][this.tails[indexTails].Count-1];
				if (b.SideFree != Bone.Side.None) {
					result.Add(b);
				}
			}
		}
	}
}
