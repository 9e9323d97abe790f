/*
 * Holds a list of bones and offers edits and lookups by id or by equality. It also has static
 * helpers that scan one or more bone lists for the lowest or highest value, membership, pairing,
 * doubles and face-value counts. The list lives in a protected field that subclasses and the
 * Collection property share, so changes made through Collection change the instance itself. The
 * static helpers leave their arguments untouched, except RemoveDuplicate, which edits the list it
 * is given in place.
 */
namespace Domino {
	using System;
	public class BonesCollection {
		protected System.Collections.Generic.List<Bone> collection;

		public BonesCollection() {
			this.collection = new System.Collections.Generic.List<Bone>();
		}

		public BonesCollection(params Domino.Bone[] args) {
			this.collection = new System.Collections.Generic.List<Bone>(args);
		}

		/// <summary>
		/// Returns the live list, not a copy, so a caller that appends through it, as Field.Run
		/// does, changes this collection directly.
		/// </summary>
		public System.Collections.Generic.List<Bone> Collection {
			get { return this.collection; }
			protected set { this.collection = value; }
		}

		/// <summary>
		/// Clears first and then copies, so afterwards the collection holds exactly the bones of
		/// initBones, in their order.
		/// </summary>
		public void Initialization(System.Collections.Generic.List<Bone> initBones) {
			this.collection.Clear();
			this.collection.AddRange(initBones);
		}

		public Bone GetBone(int boneId) {
			for (int i = 0; i < this.collection.Count; i++) {
				if (this.collection[i].Id == boneId) {
					return this.collection[i];
				}
			}
			return null;
		}

		public void Push(Bone bone) {
			this.collection.Add(bone);
		}

		public void Push(System.Collections.Generic.IEnumerable<Bone> collection) {
			this.collection.AddRange(collection);
		}

		/// <summary>
		/// Matches with Equals and returns the argument rather than the stored instance. Only the
		/// first match is removed, and null means nothing matched.
		/// </summary>
		public Bone Pull(Bone bone) {
			for (int i = 0; i < this.collection.Count; i++) {
				if (this.collection[i].Equals(bone)) {
					this.collection.RemoveAt(i);
					return bone;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes only the first bone with that id and returns the stored instance, or null when
		/// no bone has the id.
		/// </summary>
		public Bone Pull(int id) {
			Bone removed = null;
			for (int i=0; i<this.collection.Count; i++) {
				if (this.collection[i].Id == id) {
					removed = this.collection[i];
					this.collection.RemoveAt(i);
					return removed;
				}
			}
			return removed;
		}

		/// <summary>
		/// Keeps the first bone with the lowest GetValue, because later ties do not replace it.
		/// Null or empty input yields null.
		/// </summary>
		public static Bone GetMinBone(System.Collections.Generic.List<Bone> collection) {
			if (collection == null || collection.Count == 0) {
				return null;
			}
			int index = 0;
			int val = collection[0].GetValue();
			int best = val;
			for (int i = 1; i < collection.Count; i++) {
				val = collection[i].GetValue();
				if (val < best) {
					best = val;
					index = i;
				}
			}
			return collection[index];
		}

		/// <summary>
		/// Same scan as GetMinBone with the comparison reversed, so the first bone with the highest
		/// value wins ties.
		/// </summary>
		public static Bone GetMaxBone(System.Collections.Generic.List<Bone> collection) {
			if (collection == null || collection.Count == 0) {
				return null;
			}
			int index = 0;
			int val = collection[0].GetValue();
			int best = val;
			for (int i = 1; i < collection.Count; i++) {
				val = collection[i].GetValue();
				if (val > best) {
					best = val;
					index = i;
				}
			}
			return collection[index];
		}

		/// <summary>
		/// Returns the index of the first bone equal to findBone, or -1. Manager.GetFirstPlayer
		/// uses this index to map a bone back to the player whose hand supplied it.
		/// </summary>
		public static int FindBone(System.Collections.Generic.List<Bone> collection, Bone findBone) {
			for (int i = 0; i<collection.Count; i++) {
				if (collection[i].Equals(findBone)) {
					return i;
				}
			}
			return -1;
		}

		public static Bone FindBoneById(int id, System.Collections.Generic.List<Bone> bones) {
			for (int i = 0; i < bones.Count; i++) {
				if (bones[i].Id == id) {
					return bones[i];
				}
			}
			return null;
		}

		public static bool CheckInclude(Bone bone, params System.Collections.Generic.List<Bone>[] bones) {
			return CheckInclude(bone.Id, bones);
		}
		/// <summary>
		/// Searches every given list in turn and stops at the first bone whose id matches. With no
		/// lists it returns false.
		/// </summary>
		public static bool CheckInclude(int idBone, params System.Collections.Generic.List<Bone>[] args) {
			System.Collections.Generic.List<Bone> collection;
			for (int i=0; i<args.Length; i++) {
				collection = args[i];
				for (int j=0; j<collection.Count; j++) {
					if (idBone == collection[j].Id) {
						return true;
					}
				}
			}
			return false;
		}

		public static bool CheckPairing(Bone bone, params System.Collections.Generic.List<Bone>[] args) {
			System.Collections.Generic.List<Bone> collection;
			for (int i=0; i<args.Length; i++) {
				collection = args[i];
				for (int j=0; j<collection.Count; j++) {
					if (bone.Pairing(collection[j])) {
						return true;
					}
				}
			}
			return false;
		}

		public static System.Collections.Generic.List<Bone> GetAvailable(System.Collections.Generic.List<Bone> bones, System.Collections.Generic.List<Bone> boneField) {
			System.Collections.Generic.List<Bone> result = new System.Collections.Generic.List<Bone>();
			foreach (Bone bone in bones) {
				if (bone.Pairing(boneField)) {
					result.Add(bone);
				}
			}
			return result;
		}

		public static System.Collections.Generic.List<Bone> GetBonesDouble(System.Collections.Generic.List<Bone> bones) {
			System.Collections.Generic.List<Bone> result = new System.Collections.Generic.List<Domino.Bone>();
			if (bones != null && bones.Count > 0) {
				for (int i=0; i<bones.Count; i++) {
					if (bones[i].IsDouble) {
						result.Add(bones[i]);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Counts face values across all lists, with one slot per value plus one spare. A double
		/// adds one to its value, not two, so (2,5) and (3,3) give result[2]=1, result[5]=1 and
		/// result[3]=1.
		/// </summary>
		public static int[] GetFrequencyValues(params System.Collections.Generic.List<Bone>[] collections) {
			int[] result = Utils.CreateArray(Bone.CountValuesBone + 1, 0);
			for (int i=0; i<collections.Length; i++) {
				for (int j=0; j<collections[i].Count; j++) {
					result[collections[i][j].SideA]++;
					if (!collections[i][j].IsDouble) {
						result[collections[i][j].SideB]++;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Returns, in ascending order, every face value that appears at least minCountA times in
		/// setA and at least minCountB times in setB, using the counts from GetFrequencyValues.
		/// </summary>
		public static System.Collections.Generic.List<int> FindCommonValue(
			System.Collections.Generic.List<Bone> setA, int minCountA, 
			System.Collections.Generic.List<Bone> setB, int minCountB) {
			System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>();
			int[] frequencyA = BonesCollection.GetFrequencyValues(setA);
			int[] frequencyB = BonesCollection.GetFrequencyValues(setB);
			for (int i=0; i<frequencyA.Length; i++) {
				if (frequencyA[i] >= minCountA && frequencyB[i] >= minCountB) {
					result.Add(i);
				}
			}
			return result;
		}
		public static int GetCountBoneFree(int findValue, System.Collections.Generic.List<Bone> list) {
			int result = 0;
			for (int i=0; i<list.Count; i++) {
				if (list[i].GetFreeValue() == findValue) {
					++result;
				}
			}
			return result;
		}
		/// <summary>
		/// Picks the face value with the highest count, keeping the lowest value on ties, and
		/// returns -1 when even that count is below minCount. With counts [0,2,2] the answer is 1
		/// for minCount 2 and -1 for minCount 3.
		/// </summary>
		public static int GetValuesFrequentMost(int minCount, params System.Collections.Generic.List<Bone>[] collections) {
			int[] result = BonesCollection.GetFrequencyValues(collections);
			int index = 0;
			for (int i=0; i<result.Length; i++) {
				if (result[i] > result[index]) {
					index = i;
				}
			}
			return (result[index] < minCount)? -1 : index;
		}

		/// <summary>
		/// Drops later bones whose id repeats an earlier one and keeps the first. The j-- makes the
		/// loop recheck the slot that the removal shifted into, so ids [4,7,4,4] become [4,7].
		/// </summary>
		public static System.Collections.Generic.List<Bone> RemoveDuplicate(System.Collections.Generic.List<Bone> result) {
			for (int i = 0; i < result.Count; i++) {
				for (int j = i; j < result.Count; j++) {
					if (i < j && result[i].Id == result[j].Id) {
						result.RemoveAt(j--);
					}
				}
			}
			return result;
		}
	}
}
