/*
 * One arm of the field chain. It records its tiles, can rebuild all their targets from the first
 * tile after a scale change, and commits the queued motions at a given speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldSleeve : FieldBaseSleeve {
    /// <summary>
    /// The index into direction where this arm starts; Rebuild and Reset restore numberRotation to
    /// it.
    /// </summary>
    public int rotateSleeve;

    internal bool IsInit {
        get {
            return this.collection.Count > 0;
        }
    }

    internal void Init(FieldComponent field) {
        this.field = field;
        this.size = field.generator.Size;
    }
    internal void InitBone(BoneUnity unityBone) {
        this.collection.Add(unityBone);
    }

    internal void Add(BoneUnity fBone, BoneUnity mBone) {
        this.collection.Add(mBone);
        mBone.Node.parent = this.field.parent.Node;

        this.SetPosition(fBone, mBone);
    }

    /// <summary>
    /// Recomputes the targets in order, each from its predecessor, so the turns are decided again
    /// for the current scale; the first tile stays where it is.
    /// </summary>
    internal void Rebuild() {
        this.numberRotation = this.rotateSleeve;
        if (this.collection.Count > 1) {
            for (int i = 1; i < this.collection.Count; i++) {
                this.SetPosition(this.collection[i - 1], this.collection[i]);
            }
        }
    }

    /// <summary>
    /// Applies the queued targets, then empties the queue so each motion starts only once.
    /// </summary>
    internal void Commit(float speed) {
        foreach (SmoothMovement commit in this.commitCollection) {
            commit.Move(speed);
            commit.Scale(speed);
            commit.Rotate(Quaternion.Euler(commit.RotateTo), speed);
        }

        this.commitCollection.Clear();
    }
    internal void Reset() {
        this.collection.Clear();
        this.numberRotation = this.rotateSleeve;
    }

    #region MonoBehaviour
    void Awake() {
        this.collection = new List<BoneUnity>();
        this.commitCollection = new List<SmoothMovement>();
    }

    void Start() {
    }
    #endregion
}
