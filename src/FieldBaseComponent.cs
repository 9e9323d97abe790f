/*
 * Shared base for the playing field. It holds the placed tiles, the field bounds and the moving
 * parent, and provides rotation rules, bulk replay of moves and lookup of a tile by its bone.
 */
using System;
using Domino;
using System.Collections.Generic;
using UnityEngine;

public class FieldBaseComponent : GameComponent, IGameComponent {
    public BoneGenerator generator;
    public GameObject[] soundTileDown;

    public Transform positionDL;
    public Transform positionUR;
    public Transform normal;
    public SmoothMovement parent;

    protected List<BoneUnity> collection;
    public float scale;

    internal Vector3 ScaleVector {
        get {
            return new Vector3(this.scale, this.scale, this.scale);
        }
    }

    public bool IsEmpty {
        get {
            return this.collection.Count == 0;
        }
    }
    public bool IsEnable {
        get {
            return this.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Returns a quarter-turn count that callers multiply by 90 degrees. A double gets 0 and stays
    /// upright; any other bone gets 1 or -1, so its lower side always points the same way.
    /// </summary>
    internal virtual int GetRotate(Bone bone) {
        if (bone.IsDouble) {
            return 0;
        }
        return bone.SideA < bone.SideB ? 1 : (-1);
    }
    /// <summary>
    /// Turns the moved bone so that the value it shares with the bone it joins faces that bone: 1
    /// when the common value is its SideB, otherwise -1.
    /// </summary>
    internal virtual int GetRotate(Bone boneM, Bone boneF) {
        if (boneM.IsDouble) {
            return 0;
        }
        return boneM.GetCommonValue(boneF) == boneM.SideB ? 1 : (-1);
    }

    /// <summary>
    /// Replays the moves in order with speed 0, so every tile is placed without animation; the two
    /// lists are paired by index.
    /// </summary>
    protected void Recovery(List<PlayerAction> actions, List<BoneUnity> bones) {
        if (actions.Count != bones.Count) {
            throw new Exception(String.Format("Incorrect arguments! Actions: {0}; bones: {1}", actions.Count, bones.Count));
        }

        for (int i = 0; i < actions.Count; i++) {
            this.Add(actions[i], bones[i], 0);
        }
    }

    protected virtual void Add(PlayerAction action, BoneUnity uMove, float speed) { }

    protected List<BoneUnity> ReverseList(List<BoneUnity> list) {
        List<BoneUnity> resultList = new List<BoneUnity>();

        for (int i = list.Count - 1; i >= 0; i--) {
            resultList.Add(list[i]);
        }

        return resultList;
    }
    /// <summary>
    /// Matches by Id rather than by reference, and returns null when no tile on the field holds the
    /// bone.
    /// </summary>
    protected BoneUnity FindBoneOnField(Bone bone) {
        foreach (BoneUnity boneFind in this.collection) {
            if (boneFind.Bone.Id == bone.Id) {
                return boneFind;
            }
        }
        return null;
    }
}
