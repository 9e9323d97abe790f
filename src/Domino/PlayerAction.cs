/*
 * Describes one domino move: the bone being played, the field bone it attaches to, the player's
 * index, a side value and a close flag. It also packs all five into one integer and back. It
 * applies a move to the bones' open sides and undoes it, using the value the two bones share.
 */
using System;
using System.Collections.Generic;

namespace Domino
{
	public class PlayerAction
	{
		Bone boneMove;
		Bone boneField;
		int indexPlayer;
		int putAside;
		bool close;

		public PlayerAction ()
		{
		}

		/// <summary>
		/// The first move uses one bone as both the field bone and the move bone, with side 0.
		/// </summary>
		public PlayerAction (Bone firstRun) :
			this(0, firstRun, firstRun)
		{}

		/// <summary>
		/// Bit layout: bit 0 is close, bits 1–3 are putAside, bits 4–6 are the player, bits 7–13
		/// are the move bone id, and bits 14–20 are the field bone id. The move bone is found in
		/// the heap collection and the field bone in the field collection.
		/// </summary>
		public PlayerAction (int data, BonesCollection field, BonesCollection heap)
		{
			close = ((data & 1) == 1);
			putAside = (data >> 1) & 7;
			indexPlayer = (data >> 4) & 7;
			boneMove = BonesCollection.FindBoneById ((data >> 7) & 127, heap.Collection);
			boneField = BonesCollection.FindBoneById ((data >> 14) & 127, field.Collection);
		}

		public PlayerAction (int tailIndex, Bone field, Bone move)
		{
			putAside = tailIndex;
			boneField = field;
			boneMove = move;
		}

		public Bone BoneMove {
			get {
				return boneMove;
			}
			set {
				boneMove = value;
			}
		}

		public Bone BoneField {
			get {
				return boneField;
			}
			set {
				boneField = value;
			}
		}

		public int PutAside {
			get {
				return putAside;
			}
			set {
				putAside = value;
			}
		}

		public int IndexPlayer {
			get {
				return indexPlayer;
			}
			set {
				indexPlayer = value;
			}
		}

		public bool IsClose {
			get {
				return close;
			}
			set {
				close = value;
			}
		}

		public int GetData ()
		{
			// Since + binds tighter than <<, each field is added and then the whole is shifted
			// left. Example: field 5, move 12, player 2, aside 1, close true gives 83491, and the
			// constructor decodes it back. Ids must fit in 7 bits and player and side in 3 bits,
			// or they spill into the next field.
			return (((((boneField.Id << 7) + boneMove.Id << 3) + indexPlayer << 3) + putAside << 1) + (close ? 1 : 0));
		}

		public void SetPairingBone ()
		{
			int commonValue = boneField.GetCommonValue (boneMove);
			
			// Throws only when the pairing test fails and there is also no shared value.
			if (!Pairing () && commonValue == -1) {
				throw new Exception ("Error: incorrect stroke" + ToString ());
			}
			// For the first move both references point to the same bone, so its value is closed
			// only once.
			if (boneMove.Id != boneField.Id) {
				boneField.CloseFreeValue (commonValue);
			}
			
			boneMove.CloseFreeValue (commonValue);
		}

		public void CancelPairingBone ()
		{
			int commonValue = boneField.GetCommonValue (boneMove);
			
			// Reopens every side of the moved bone. On the field bone it reopens the side that
			// holds the shared value, and a double reopens SideA.
			boneMove.SideFree = Bone.Side.All;
			if (boneField.SideA == commonValue) {
				boneField.SideFree = Bone.Side.SideA;
			} else {
				boneField.SideFree = Bone.Side.SideB;
			}
		}

		public bool Pairing ()
		{
			return boneMove != null  &&  boneField != null  &&  boneField.Pairing (boneMove);
		}

		public int GetCommonValue ()
		{
			return boneField.GetCommonValue (boneMove);
		}

		/// <summary>
		/// Puts the bone on the first action whose field bone pairs with it, changes that action in
		/// place and returns it. Returns null when none pairs.
		/// </summary>
		public static PlayerAction AddBoneMove (List<PlayerAction> collection, Bone move)
		{
			foreach (PlayerAction action in collection) {
				if (action.BoneField.Pairing (move)) {
					action.BoneMove = move;
					return action;
				}
			}
			return null;
		}
		public override string ToString ()
		{
			return string.Format ("[PlayerAction: Field = {0}, Move = {1}, Side = {2}]",
				(boneField == null ? "null" : boneField.ToString ()),
				(boneMove == null ? "null" : boneMove.ToString ()),
				putAside.ToString ());
		}
	}
}
