/*
 * Runs a train-style domino field made of several FieldTrain lanes plus a main lane. Commands
 * arrive as strings through Do. "add" places bones, "select" finds playable lane ends,
 * "train_select" and "blocked" set lane state, "show_lights" marks a bone that is waiting, and
 * "reset" clears everything. Start calls Init to build each lane's road. SetPlayers spreads the
 * visible lanes vertically and parks the rest far off-screen. Placed bones are kept in the
 * inherited collection, and each lane keeps its own ordered list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FieldTrainComponent : FieldBaseComponent, IGameComponent, IFieldComponent {
  #region Constanst
  private const float DEFAULT_SCALE = 0.6f;
  private const float BONE_SELECT_DARK = 0.7f;
  private const float BONE_SELECT_LIGHT = 1.0f;
  #endregion

  /// <summary>
  /// Far-off position for lanes that no player uses.
  /// </summary>
  private Vector3 positionHide = Vector3.up * 1234f;

  public FieldTrain[] sleeve;
  public FieldTrain sleeveMain;
  public TrafficLightComponent trafficLight;

  /// <summary>
  /// Bone under the traffic light; the next Add that attaches to it hides the light.
  /// </summary>
  private Domino.Bone boneWaitClose = null;
  
  #region Override FieldBaseComponent

  bool IFieldComponent.IsEmpty { get { return this.IsEmpty; } }
  bool IFieldComponent.IsEnable { get { return IsEnable; } }


  public override event DLogicEvent OnResult;

  public override void Show(params object[] args) { }

  /// <summary>
  /// Hide this instance. For FieldDrain нужно обнулить количество игроков.
  /// </summary>
  public override void Hide(params object[] args) {
    // SetPlayers(0) still shows one lane, sleeve 0, at the vertical midpoint and hides all others.
    SetPlayers(0);
  }

  public override void Do(params object[] args) {
    switch (args[0] as string) {
      // The constant is passed as the animation speed; Add also uses the same value as its result
      // delay.
      case "add": Add(args[1] as Domino.PlayerAction, args[2] as BoneUnity, BONE_SELECT_DARK); break;
      case "mode": Mode(((bool)args[1])); break;
      case "reset": Reset(); break;
      case "close": Close(args[1] as Domino.Bone); break;
      case "select": Select(args[1] as List<Domino.Bone>); break;
      case "blocked": Blocked((bool[])args[1]); break;
      case "show_lights": TrafficLights(args[1] as Domino.Bone); break;
      case "train_select": SelectTrain(args[1] as List<int>); break;
      case "recovery": Recovery(args[1] as List<Domino.PlayerAction>, args[2] as List<BoneUnity>); break;
    }
  }
  #endregion

  #region IGameComponent implement
  public void Init() {
    for (int i = 0; i < sleeve.Length; i++) {
      sleeve[i].Init(this);
      sleeve[i].CreateRoad();
    }
  }

  /// <summary>
  /// The name for player index goes to sleeve[index+1]. Names over 11 characters are cut at the
  /// first space if it falls within the first 11 characters, otherwise to 10 characters plus "...".
  /// Example: "Player Number One" becomes "Player".
  /// </summary>
  public void SetNames(params object[] args) {
    var index = (int)args[0];
    var name = args[1] as string;

    if (sleeve.Length > index + 1) {
      if (name.Length > 11) {
        int indexSpace = name.IndexOf(' ');
        if (indexSpace > 0 && indexSpace < 11) {
          name = name.Substring(0, indexSpace);
        } else {
          name = name.Substring(0, 10) + "...";
        }
      }
      sleeve[index + 1].playerName.text = name;
    }
  }

  #endregion

  /// <summary>
  /// The ++count adds a slot for sleeve 0, and lanes are spaced (bottom-top)/(count+1) apart
  /// without touching either edge. Example: count 2 becomes 3 with step (b-t)/4. Sleeve 0 goes to
  /// slot 1, sleeve 2 to slot 2 and sleeve 1 to slot 3, so the later lanes are reversed.
  /// </summary>
  public void SetPlayers(int count) {
    float top = positionUR.localPosition.y;
    float bottom = positionDL.localPosition.y;
    float step = (bottom - top) / (++count + 1);

    for (int i = 0; i < count; i++) {
      int index = i == 0 ? i : count - i;

      var position = sleeve[index].Node.localPosition;
      position.y = top + step * (i + 1);
      sleeve[index].Node.localPosition = position;
    }

    // Every sleeve beyond the shown count is moved to positionHide.
    for (int i = count; i < sleeve.Length; i++) {
      sleeve[i].Node.localPosition = positionHide;
    }
  }

  /// <summary>
  /// Returns the last bone of each available lane whose value is in bones, and stamps that lane's
  /// index on the bone's Sleeve. A null or empty list gives an empty result, and so do lanes with
  /// no bones.
  /// </summary>
  public List<BoneUnity> Select(List<Domino.Bone> bones) {
    List<BoneUnity> result = new List<BoneUnity>();
    if (bones != null && bones.Count > 0) {
      for (int i = 0; i < sleeve.Length; i++) {
        var last = sleeve[i].Collection.Count - 1;
        if (last < 0) {
          continue;
        }

        if (sleeve[i].IsAvailable && Domino.BonesCollection.CheckInclude(sleeve[i].Collection[last].Bone, bones)) {
          sleeve[i].Collection[last].Bone.Sleeve = i;
          result.Add(sleeve[i].Collection[last]);
        }
      }
    }
    return result;
  }

  /// <summary>
  /// Shows the light on the first placed bone with a matching Id. The bone is remembered even if no
  /// match is found.
  /// </summary>
  private void TrafficLights(Domino.Bone bone) {
    boneWaitClose = bone;
    for (int i = 0; i < collection.Count; i++) {
      if (collection[i].Bone.Id == bone.Id) {
        trafficLight.Show(collection[i]);
        break;
      }
    }
  }

  protected override void Add(Domino.PlayerAction action, BoneUnity uMove, float speed) {
    uMove.Show(action.BoneMove);
    collection.Add(uMove);

    // The light stays on until a move attaches to the bone it marks.
    if (boneWaitClose != null && boneWaitClose.Id == action.BoneField.Id) {
      trafficLight.Hide();
      boneWaitClose = null;
    }

    // The first bone starts every lane. The lane at PutAside keeps the real bone, and every other
    // lane gets a hidden clone as its anchor.
    if (collection.Count == 1) {
      for (int i = 0; i < sleeve.Length; i++) {
        if (i == action.PutAside) {
          sleeve[i].InitBone(uMove);
        } else {
          sleeve[i].InitFantom(uMove);
        }
      }
      sleeveMain.Add(uMove, uMove);
      sleeveMain.Commit(speed);
    } else {
      // Later bones attach after the placed bone matching action.BoneField, in lane PutAside.
      // Every lane is then committed to flush whatever was queued.
      var curBoneInField = FindBoneOnField(action.BoneField);
      sleeve[action.PutAside].Add(curBoneInField, uMove);

      for (int i = 0; i < sleeve.Length; i++) {
        sleeve[i].Commit(speed);
      }
    }

    // Completion is reported after a fixed 0.7 s, whatever speed is used.
    Pause(BONE_SELECT_DARK, () => {
      OnResult(this, new LogicEventArgs("end_field_completed"));
    });

    if (MainSettings.Music && soundTileDown.Length > 0) {
      Pause(speed * DEFAULT_SCALE, () => {
        Utils.SelectRandom(soundTileDown).audio.Play();
      });
    }
  }

  protected void Mode(bool mode) {
  }

  protected void Reset() {
    foreach (var item in sleeve) {
      item.Reset();
    }
    collection.Clear();
    trafficLight.Hide();

    // Restores the default bone scale used by FieldTrain sizing.
    scale = DEFAULT_SCALE;
  }


  protected void Close(Domino.Bone bone) {
  }

  /// <summary>
  /// Entry i flags lane i. Lanes that are already blocked are skipped, so the marker is not placed
  /// again.
  /// </summary>
  protected void Blocked(bool[] blocked) {
    for (int i = 0; i < blocked.Length; i++) {
      if (blocked[i] && !sleeve[i].IsBlocked) {
        sleeve[i].Blocked();
      }
    }
  }

  /// <summary>
  /// A lane is enabled only if its index appears in list; every other lane is disabled.
  /// </summary>
  protected void SelectTrain(List<int> list) {
    DebugF.LogError("Select train: {0}; ", Utils.ToString(list));
    for(int i = 0; i < sleeve.Length; i++) {
      sleeve[i].SetAvailable(list.IndexOf(i) > -1);
    }
  }
  #region Override FieldBaseComponent***

  internal override int GetRotate(Domino.Bone bone) {
    // Equal sides give -1.
    if (bone.SideA < bone.SideB) {
      return 1;
    }
    return -1;
  }

  internal override int GetRotate(Domino.Bone mBone, Domino.Bone fBone) {
    // Returns 1 when the value mBone shares with fBone is its SideA; FieldTrain multiplies this by
    // 90 degrees.
    if (mBone.GetCommonValue(fBone) == mBone.SideA) {
      return 1;
    }
    return -1;
  }
  #endregion

  void Awake() {
    collection = new List<BoneUnity>();
  }

  void Start() {
    Init();
  }
}
