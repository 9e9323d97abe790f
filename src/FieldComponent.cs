/*
 * Runs the playing field: commands arriving through Do add, remove, hide and highlight tiles and
 * switch cross mode. Tiles are kept in collection and split among the sleeves. The first two
 * sleeves grow from the first tile in opposite directions, and the others start from the first
 * double. Each change adjusts scale to the tile count, rescales and rebuilds the sleeves,
 * recentres the parent and commits the queued motions, and results are reported through OnResult.
 */
using System;
using Domino;
using System.Collections.Generic;
using UnityEngine;

public class FieldComponent : FieldBaseComponent, IGameComponent, IFieldComponent {
    private const float DEFAULT_SCALE = 1.3f;
    /// <summary>
    /// The grey level for tiles outside a selection; Add also passes this value as its Pause
    /// length.
    /// </summary>
    private const float BONE_SELECT_DARK = 0.7f;
    private const float BONE_SELECT_LIGHT = 1.0f;

    private const string CMD_ADD = "add";
    private const string CMD_PULL = "pull";
    private const string CMD_RESET = "reset";
    private const string CMD_CLOSE = "close";
    private const string CMD_SELECT = "select";
    private const string CMD_MODE = "mode";
    private const string CMD_RECOVERY = "recovery";

    public FieldSleeve[] sleeve;

    private bool firstDouble;
    private bool crossMode;

    public override event DLogicEvent OnResult;
    public override void Do(params object[] args) {
        // Arguments are cast without checks, so each command expects the types shown; unknown
        // commands are ignored.
        switch (args[0] as string) {
            case CMD_ADD:
                this.Add(args[1] as PlayerAction, args[2] as BoneUnity, BONE_SELECT_DARK);
                break;
            case CMD_PULL:
                this.Pull(args[1] as PlayerAction);
                break;
            case CMD_MODE:
                this.Mode((bool)args[1]);
                break;
            case CMD_RESET:
                this.Reset();
                break;
            case CMD_CLOSE:
                this.Close(args[1] as Bone);
                break;
            case CMD_SELECT:
                this.Select(args[1] as List<Bone>);
                break;
            case CMD_RECOVERY:
                this.Recovery(args[1] as List<PlayerAction>, args[2] as List<BoneUnity>);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// A null or empty list lights every tile and returns an empty list. Otherwise matching tiles
    /// are lit and returned, and the rest are darkened.
    /// </summary>
    public List<BoneUnity> Select(List<Bone> bones) {
        List<BoneUnity> resultSelected = new List<BoneUnity>();

        if (bones == null || bones.Count == 0) {
            foreach (BoneUnity uBone in this.collection) {
                uBone.SetSpriteDark(BONE_SELECT_LIGHT);
            }
        } else {
            foreach (BoneUnity uBone in this.collection) {
                if (BonesCollection.CheckInclude(uBone.Bone, bones)) {
                    resultSelected.Add(uBone);
                    uBone.SetSpriteDark(BONE_SELECT_LIGHT);
                } else {
                    uBone.SetSpriteDark(BONE_SELECT_DARK);
                }
            }
        }

        return resultSelected;
    }

    private void Pull(PlayerAction action) {
        BoneUnity uBone = null;
        // Removes the tile holding the bone from the field list and from the sleeve the action
        // names, then recomputes whether any double is still on the field.
        for (int i = 0; i < this.collection.Count; i++) {
            if (this.collection[i].Bone == action.BoneMove) {
                uBone = this.collection[i];
                this.collection.RemoveAt(i);
                break;
            }
        }

        for (int i = 0; i < this.sleeve[action.PutAside].collection.Count; i++) {
            if (this.sleeve[action.PutAside].collection[i].Bone == action.BoneMove) {
                this.sleeve[action.PutAside].collection.RemoveAt(i);
                break;
            }
        }

        if (this.collection.Count > 0) {
            this.firstDouble = false;
            for (int i = 0; i < this.collection.Count; i++) {
                this.firstDouble |= this.collection[i].Bone.IsDouble;
            }
        } else {
            // An emptied field returns to its default scale and position.
            this.Reset();
        }

        // Divides scale by a factor chosen from the new count before Commit multiplies by its own
        // factor. With 5 tiles left both factors are 0.9 and the scale ends unchanged; with 4 left
        // it grows by 0.9/0.85, about 6%.
        if (this.collection.Count <= 4) {
            this.scale /= 0.85f;
        } else if (this.collection.Count <= 7) {
            this.scale /= 0.9f;
        } else if (this.collection.Count <= 12) {
            this.scale /= 0.95f;
        } else if (this.collection.Count <= 17) {
            this.scale /= 0.975f;
        }

        this.Commit(0.0f);

        // uBone is null when no tile held the bone.
        this.OnResult(this, new LogicEventArgs("end_field_pull", uBone));
    }

    protected override void Add(PlayerAction action, BoneUnity uMove, float speed) {
        bool replaceBone = false;

        // Showing first draws the pips, so the tile has its face before it is placed.
        uMove.Show(action.BoneMove);
        this.collection.Add(uMove);

        // The first tile seeds the two main sleeves and sits at the origin.
        if (this.collection.Count == 1) {
            for (int i = 0; i < 2; i++) {
                this.sleeve[i].InitBone(uMove);
            }

            this.SetFirstBone(uMove, speed);
        }

        // Only the first double on the field, tracked by firstDouble, opens the extra sleeves.
        if (!this.firstDouble && action.BoneMove.IsDouble) {

            // In cross mode the chain is rebuilt around this double: it moves to the front of
            // collection and to the centre, and one line is formed from the arm it joined
            // (reversed) followed by the other arm without their shared first tile. Example: arms
            // [A, B, C] and [A, D], with the double joining C, give [double, C, B, A, D]. The line
            // is then laid out along one sleeve.
            if (this.crossMode && this.collection.Count > 2) {
                BoneUnity buFirst = this.collection[this.collection.Count - 1];
                this.collection.RemoveAt(this.collection.Count - 1);
                this.collection.Insert(0, buFirst);

                int numberFirst = action.PutAside;
                int numberNext = numberFirst == 0 ? 1 : 0;

                parent.Node.localPosition = new Vector3(0.0f, 0.0f);

                this.SetFirstBone(uMove, speed);

                List<BoneUnity> line = new List<BoneUnity>(this.ReverseList(this.sleeve[numberFirst].collection));
                line.Insert(0, uMove);

                for (int i = 1; i < this.sleeve[numberNext].collection.Count; i++) {
                    line.Add(this.sleeve[numberNext].collection[i]);
                }

                // Every sleeve restarts from the double, so later tiles on any arm can join it.
                for (int i = 0; i < this.sleeve.Length; i++) {
                    this.sleeve[i].Reset();
                    this.sleeve[i].InitBone(uMove);
                }

                for (int i = 1; i < line.Count; i++) {
                    line[i].Smooth.ScaleTo = Vector3.zero;
                  
                    this.sleeve[numberNext].Add(line[i - 1], line[i]);
                }

                replaceBone = true;
            } else {
                // Otherwise the double seeds the sleeves from index 2 up, the extra arms that
                // branch from it.
                for (int i = 2; i < this.sleeve.Length; i++) {
                    this.sleeve[i].InitBone(uMove);
                }
            }

            this.firstDouble = true;
        }

        // A rebuilt chain has already placed the new tile; otherwise the tile joins the one named
        // by action.BoneField in the sleeve named by PutAside.
        if (this.collection.Count > 1) {
            if (!replaceBone) {
                BoneUnity uFind = this.FindBoneOnField(action.BoneField);
                this.sleeve[action.PutAside].Add(uFind, uMove);
            }

            this.Commit(speed);
        }

        uMove.SetSpriteDark(BONE_SELECT_LIGHT);

        this.Pause(BONE_SELECT_DARK, () => {
            this.OnResult(this, new LogicEventArgs("end_field_completed"));
        });

        // Recovery passes speed 0, so replayed moves make no sound; otherwise a random tile sound
        // plays 60% of the way through the move time.
        if (MainSettings.Music && this.soundTileDown.Length > 0 && speed > 0) {
            this.Pause(speed * 0.6f, () => {
                Utils.SelectRandom(this.soundTileDown).audio.Play();
            });
        }
    }
    protected void Mode(bool mode) {
        this.crossMode = mode;
    }
    /// <summary>
    /// Clears every sleeve and the list, recentres the parent and resets scale. Scale is 1.3 at an
    /// aspect of 1.6 or wider and 1.3 × aspect/1.15 below that, so 4:3 gives about 1.3 × 1.16 =
    /// 1.51.
    /// </summary>
    protected void Reset() {
        foreach (FieldSleeve fSleeve in this.sleeve) {
            fSleeve.Reset();
        }
        this.collection.Clear();

        this.parent.Node.localPosition = Vector3.zero;

        this.scale = FieldComponent.DEFAULT_SCALE;

        float ratio = (float)Screen.width / Screen.height;
        if (ratio < 1.6f) {
            this.scale *= ratio / 1.15f;
        }

        this.firstDouble = false;
    }
    protected void Close(Bone bone) {
        this.FindBoneOnField(bone).Hide();
    }
    /// <summary>
    /// Only the first tile is scaled directly; the sleeves then recompute every other tile's target
    /// from it at the new scale.
    /// </summary>
    protected void Rescale(float speed) {
        if (this.collection.Count > 0) {
            SmoothMovement smooth = this.collection[0].Smooth;

            smooth.Scale(this.ScaleVector, speed);
            for (int i = 0; i < this.sleeve.Length; i++) {
                if (this.sleeve[i].IsInit) {
                    this.sleeve[i].Rebuild();
                }
            }
        }
    }

    /// <summary>
    /// Moves the parent by minus the centre of the targets' bounding box; min (-2, 0) and max (4,
    /// 2) move it to (-1, -1).
    /// </summary>
    protected void Align(float speed) {
        if (this.collection.Count > 0) {
            Vector2 min = this.collection[0].Smooth.MoveTo;
            Vector2 max = this.collection[0].Smooth.MoveTo;

            for (int i = 1; i < this.collection.Count; i++) {
                Vector3 target = this.collection[i].Smooth.MoveTo;

                if (target.x < min.x) { min.x = target.x; }
                if (target.y < min.y) { min.y = target.y; }
                if (target.x > max.x) { max.x = target.x; }
                if (target.y > max.y) { max.y = target.y; }
            }

            this.parent.Move((max + min) * -0.5f, speed);
        }
    }

    /// <summary>
    /// Each call shrinks scale by a factor that eases off as the field fills: 0.85 under 4 tiles up
    /// to 0.975 under 17, and no change from 17. Align reads the targets that Rescale's rebuild has
    /// just set, and the sleeve commits then start the queued motions.
    /// </summary>
    private void Commit(float speed) {
        if (this.collection.Count < 4) {
            this.scale *= 0.85f;
        } else if (this.collection.Count < 7) {
            this.scale *= 0.9f;
        } else if (this.collection.Count < 12) {
            this.scale *= 0.95f;
        } else if (this.collection.Count < 17) {
            this.scale *= 0.975f;
        }

        this.Rescale(speed);
        this.Align(speed);

        for (int i = 0; i < sleeve.Length; i++) {
            sleeve[i].Commit(speed);
        }
    }
    /// <summary>
    /// The first tile is parented to the moving parent at its origin and turned by its own rule,
    /// and the rest of the chain is laid out relative to it.
    /// </summary>
    private void SetFirstBone(BoneUnity uMove, float speed) {
        uMove.Node.parent = this.parent.Node;
        uMove.Smooth.MoveTo = new Vector3(0.0f, 0.0f);
        uMove.Smooth.Move(speed);
        uMove.Smooth.Scale(new Vector3(this.scale, this.scale, this.scale), speed);
        uMove.Smooth.RotateEuler(new Vector3(0, 0, 90 * this.GetRotate(uMove.Bone)), speed);
    }

    #region MonoBehaviour
    void Awake() {
        this.collection = new List<BoneUnity>();
    }
    /// <summary>
    /// Sleeves read the tile size from the generator, which measures it in Awake before any Start
    /// runs.
    /// </summary>
    void Start() {
        foreach (FieldSleeve fSleeve in this.sleeve) {
            fSleeve.Init(this);
        }
    }
    #endregion

    #region IFieldComponent members
    bool IFieldComponent.IsEmpty {
        get {
            return this.IsEmpty;
        }
    }

    bool IFieldComponent.IsEnable {
        get {
            return this.IsEnable;
        }
    }
    #endregion
}
