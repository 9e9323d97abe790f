/*
 * Lays out one arm of the tile chain. Each new tile is positioned from the tile it joins, stepping
 * in the current direction and turning a quarter when it would come too close to the field edge.
 * Target moves are only written into the tiles' SmoothMovement and queued in commitCollection for
 * a later commit.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldBaseSleeve : MonoBehaviour {
    public List<BoneUnity> collection;
    public bool verticalSleeve;

    protected Vector3 size;
    protected int numberRotation;
    protected FieldComponent field;
    protected List<SmoothMovement> commitCollection;
    /// <summary>
    /// Indexed by numberRotation, which rises on each turn: left, down, right, up.
    /// </summary>
    protected Vector3[] direction = new Vector3[] {
        new Vector3(-1.0f, 0.0f),
        new Vector3(0.0f, -1.0f),
        new Vector3(1.0f, 0.0f),
        new Vector3(0.0f, 1.0f)
    };

    protected void SetPosition(BoneUnity fBone, BoneUnity mBone) {
        // The default gap between centres is half of width plus length, which fits a crosswise
        // double beside a lengthwise tile; a 1 by 2 tile at scale 1 gives 1.5.
        float step = (this.size.x + this.size.y) * 0.5f;
        if (this.CheckLimitExceded(fBone)) {
            // On a turn, the new tile is also pushed half a tile width along the old direction so
            // the corner stays tight, unless the tile being joined is a double.
            Vector3 shiftTotal = this.direction[this.numberRotation] * this.field.scale * this.size.x * 0.5f;
            if (++this.numberRotation >= 4) {
                this.numberRotation = 0;
            }

            if (fBone.Bone.IsDouble) {
                step = this.size.y;
                shiftTotal = Vector3.zero;
            }

            if (mBone.Bone.IsDouble) {
                step = this.size.x;
            }

            mBone.Smooth.MoveTo = fBone.Smooth.MoveTo + this.direction[this.numberRotation] * step * this.field.scale + shiftTotal;
        } else {
            // Two doubles or two ordinary tiles meet end to end, so the gap is the full length; a
            // vertical arm also uses the full length right after its first tile.
            if (fBone.Bone.IsDouble == mBone.Bone.IsDouble || this.verticalSleeve && fBone.Bone == this.collection[0].Bone) {
                step = this.size.y;
            }

            mBone.Smooth.MoveTo = fBone.Smooth.MoveTo + this.direction[this.numberRotation] * step * this.field.scale;
        }

        // The rotation adds the arm's quarter turns to the tile's own turn, so the tile lies along
        // the current direction.
        mBone.Smooth.RotateTo = Vector3.forward * (90 * (this.field.GetRotate(mBone.Bone, fBone.Bone) + this.numberRotation));
        mBone.Smooth.ScaleTo = this.field.ScaleVector;
        this.commitCollection.Add(mBone.Smooth);
    }

    /// <summary>
    /// Measures the distance from the joined tile's target, shifted by the parent's target, to the
    /// edge the current direction faces. It returns true when that distance is less than one scaled
    /// tile length.
    /// </summary>
    protected bool CheckLimitExceded(BoneUnity fBone) {
        float margin = this.field.scale * this.size.y;

        Vector3 direct = this.direction[this.numberRotation];

        if (direct.x < 0) { // На лево
            return fBone.Smooth.MoveTo.x + this.field.parent.MoveTo.x - this.field.positionDL.position.x < margin;
        }
        if (direct.y < 0) { // Вниз
            return fBone.Smooth.MoveTo.y + this.field.parent.MoveTo.y - this.field.positionDL.position.y < margin;
        }
        if (direct.x > 0) { // На право
            return this.field.positionUR.position.x - fBone.Smooth.MoveTo.x - this.field.parent.MoveTo.x < margin;
        }
        if (direct.y > 0) { // Вверх
            return this.field.positionUR.position.y - fBone.Smooth.MoveTo.y - this.field.parent.MoveTo.y < margin;
        }
        return false;
    }
}
