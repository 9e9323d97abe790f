/*
 * Builds every bone of a set once and deals them out. The full set stays in a private array, and
 * each RoundInit refills the draw list from it and resets every bone. Bones leave the list by
 * random draw or by id, and Snapshot and Recovery save and restore the remaining list as one byte
 * per id.
 */
namespace Domino {
	using System;
	using System.Text;
	using System.Collections.Generic;
	public class Heap : BonesCollection {
		protected Random random;
		private int limit;
		private readonly Bone[] privateCollection;

		public Heap(int countValuesBone) {
			// Sets the static value that Field reads. Ids count up over value pairs with i <= j:
			// for three values, (0,0)=0, (0,1)=1, (0,2)=2, (1,1)=3, (1,2)=4 and (2,2)=5.
			Bone.CountValuesBone = countValuesBone;
			this.random = Utils.RandomValue;
			this.Collection = new System.Collections.Generic.List<Domino.Bone>();
			int id = 0;
			for (int i = 0; i < countValuesBone; i++) {
				for (int j = i; j < countValuesBone; j++) {
					this.Collection.Add(new Bone(i, j, id++));
				}
			}
			this.privateCollection = this.Collection.ToArray();
		}
		public int Limit {
			get { return this.limit; }
			set { this.limit = value; }
		}
		public bool IsEmpty {
			// The heap counts as empty once no more than limit bones remain, so limit bones are
			// held back from drawing.
			get { return this.Collection.Count <= this.limit; }
		}
		/// <summary>
		/// Восстановить запасы на основе строки
		/// </summary>
		public void Recovery(string recoveryString) {
			// Ids are looked up in the current list, so that list must still hold every saved
			// bone. The result keeps the saved order.
			byte[] bones = Convert.FromBase64String(recoveryString);
			Bone[] heap = new Bone[bones.Length];
			for (int i=0; i<bones.Length; i++) {
				heap[i] = BonesCollection.FindBoneById(bones[i], collection);
			}
			this.collection = new List<Bone>(heap);
		}
		/// <summary>
		/// Сохранить состояние запаса
		/// </summary>
		public void Snapshot(StringBuilder result) {
			byte[] keys = new byte[collection.Count];
			for (int i=0; i<collection.Count; i++) {
				keys[i] = (byte)collection[i].Id;
			}
			result.Append(Convert.ToBase64String(keys));
		}
		/// <summary>
		/// Инициализация игры, востанавливает предварительных костей
		/// </summary>
		public void RoundInit() {
			this.Collection.Clear();
			this.Collection.AddRange(this.privateCollection);
			for (int i=0; i<this.privateCollection.Length; i++) {
				this.privateCollection[i].Reset();
			}
		}
		public System.Collections.Generic.List<Bone> GetRandomBones(int count) {
			System.Collections.Generic.List<Bone> result = new System.Collections.Generic.List<Domino.Bone>();
			while (result.Count < count) {
				result.Add(this.GetRandomBone());
			}
			return result;
		}

		/// <summary>
		/// Takes the requested ids out of the heap and also out of boneId itself, so ids that were
		/// not found stay in boneId. Bones come back in heap order.
		/// </summary>
		public System.Collections.Generic.List<Bone> GetBones(System.Collections.Generic.List<int> boneId) {
			System.Collections.Generic.List<Bone> getList = new System.Collections.Generic.List<Domino.Bone>();
			for (int i=0; i<this.Collection.Count; i++) {
				for (int j=0; j<boneId.Count; j++) {
					if (this.Collection[i].Id == boneId[j]) {
						getList.Add(this.Collection[i]);
						this.Collection.RemoveAt(i--);
						boneId.RemoveAt(j--);
						break;						
					}
				}
			}
			return getList;
		}

		public Bone GetRandomBone() {
			int randomId = this.random.Next(0, this.Collection.Count);
			Bone result = this.Collection[randomId];
			this.Collection.RemoveAt(randomId);
			return result;
		}
	}
}
