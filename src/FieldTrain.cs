/*
 * Manages one lane of placed domino bones: it keeps the lane's bones in order, works out where
 * each new bone should move, and draws the road and blocked marker. The owning field first calls
 * Init, then CreateRoad, then gives each lane its first bone through InitBone or InitFantom. After
 * that, each Add queues bone movements in commitCollection, and Commit plays them all at one
 * speed. Positions are in the local space of parent. Each step is the bone length size.y times
 * field.scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FieldTrain : MonoBehaviour {

  /// <summary>
  /// Template road sprite at index 0; CreateRoad appends its tiled copies, and SetAvailable reskins
  /// every entry.
  /// </summary>
  public List<tk2dSprite> spritesRoad;
  public tk2dSprite spriteBlocked;
  public Transform parent;
  public TextMesh playerName;

  /// <summary>
  /// Index 0 is the lane's starting bone, either the real first bone or its hidden clone;
  /// MoveBoneLeft never shifts it.
  /// </summary>
  private List<BoneUnity> collection;
  /// <summary>
  /// Movements queued by SetPosition and MoveBoneLeft; they stay here until Commit plays and clears
  /// them.
  /// </summary>
  private List<SmoothMovement> commitCollection;
  private Vector3 size;
  private FieldTrainComponent field;
  private Transform node;
  private BoneUnity fantom;
  private bool isBlocked = false;
  private bool isActiveTrain = false;

  /// <summary>
  /// Sprite names that SetAvailable swaps between for active and inactive lanes.
  /// </summary>
  private string nameSpriteRoadEnable = "railroad_on";
  private string nameSpriteRoadDisable = "railroad_off";

  public Transform Node { get { return node; } }
  public List<BoneUnity> Collection { get { return collection; } }
  public bool IsBlocked { get { return isBlocked; } }
  public FieldTrainComponent Field { get { return field; } }

  internal void Init(FieldTrainComponent field) {
    this.field = field;
    size = field.generator.Size;
  }

  internal void InitBone(BoneUnity initBone) {
    collection.Add(initBone);
  }

  /// <summary>
  /// Gives a lane that did not receive the first bone its own hidden copy as an anchor, placed one
  /// bone length to the left of the lane origin.
  /// </summary>
  internal void InitFantom(BoneUnity initBone) {
    fantom = Instantiate(initBone) as BoneUnity;
    fantom.Bone = new Domino.Bone(initBone.Bone);
    fantom.Init(initBone.Id, false, field.generator);
    fantom.transform.parent = parent;
    fantom.transform.localPosition = Vector3.left * size.y * field.scale;
    fantom.gameObject.SetActive(false);

    collection.Add(fantom);
  }

  /// <summary>
  /// Tiles road sprites from one sprite width left of positionDL until the last tile starts past
  /// positionUR. The do-while always adds at least one copy.
  /// </summary>
  internal void CreateRoad() {
    var length = Vector3.right * spritesRoad[0].renderer.bounds.size.x;
    var start = new Vector3(field.positionDL.position.x - length.x, node.position.y, node.position.z + 0.01f);

    spritesRoad[0].transform.position = start;

    tk2dSprite copy;
    do {
      copy = Instantiate(spritesRoad[0]) as tk2dSprite;
      start += length;
      copy.transform.position = start;
      copy.transform.parent = node;

      spritesRoad.Add(copy);

    } while (start.x < field.positionUR.position.x );
  }

  /// <summary>
  /// Appends mBone, attaches it to parent and queues its move next to fBone; nothing animates until
  /// Commit.
  /// </summary>
  internal void Add(BoneUnity fBone, BoneUnity mBone) {
    collection.Add(mBone);
    mBone.Node.parent = parent;
    SetPosition(fBone, mBone);
  }

  /// <summary>
  /// Places the blocked sprite just right of the last bone's target x. With only the start bone,
  /// the lane node x is used instead. Example: scale 0.6, size.x 1, sprite width 0.5, last x 2
  /// gives 0.6*1.5+2 = 2.9.
  /// </summary>
  internal void Blocked() {
    float boneLeft = collection.Count == 1 ? node.localPosition.x :
      collection[collection.Count - 1].Smooth.MoveTo.x;

    Vector3 block = Vector3.right * (field.scale * (size.x + spriteBlocked.renderer.bounds.size.x) + boneLeft);

    spriteBlocked.transform.localPosition = block;
    spriteBlocked.renderer.enabled = true;
    isBlocked = true;
  }

  /// <summary>
  /// A lane accepts moves only while SelectTrain has enabled it and it has not been blocked.
  /// </summary>
  public bool IsAvailable { get { return isActiveTrain && !isBlocked; } }

  internal void SetAvailable(bool enable) {
    isActiveTrain = enable;

    for (int i = 0; i < spritesRoad.Count; i++) {
      spritesRoad[i].SetSprite(enable ? nameSpriteRoadEnable : nameSpriteRoadDisable);
    }
  }
  /// <summary>
  /// Each queued movement gets the same speed for move, scale and rotation; clearing the queue
  /// stops it replaying on the next Commit.
  /// </summary>
  internal void Commit(float speed) {
    foreach (var commit in commitCollection) {
      commit.Move(speed);
      commit.Scale(speed);
      commit.Rotate(Quaternion.Euler(commit.RotateTo), speed);
    }
    commitCollection.Clear();
  }

  /// <summary>
  /// Re-enables the road because a new round starts with every lane open. The clone is destroyed,
  /// but the fantom field keeps its reference.
  /// </summary>
  internal void Reset() {
    spriteBlocked.renderer.enabled = false;
    isBlocked = false;
    collection.Clear();
    SetAvailable(true);

    if (fantom != null) {
      DestroyObject(fantom.gameObject);
    }
  }

  /// <summary>
  /// The lists are created here, so InitBone, InitFantom and Add must run after Awake.
  /// </summary>
  void Awake() {
    collection = new List<BoneUnity>();
    commitCollection = new List<SmoothMovement>();
    node = transform;
  }

  void Start() { }

  private void SetPosition(BoneUnity fBone, BoneUnity mBone) {
    // With only the start bone there is no neighbour to place against, so nothing is queued.
    if (collection.Count < 2) {
      return;
    }
    SetPosition(fBone.Smooth, mBone.Smooth);
    // GetRotate returns 1 or -1, so the bone turns +90 or -90 degrees about Z, depending on which
    // side matches fBone.
    mBone.Smooth.RotateTo = Vector3.forward * 90 * field.GetRotate(mBone.Bone, fBone.Bone);
    mBone.Smooth.ScaleTo = field.ScaleVector;
    commitCollection.Add(mBone.Smooth);
  }

  private void SetPosition(SmoothMovement fBone, SmoothMovement mBone) {
    // The first bone added after the start bone sits at the parent origin.
    if (collection.Count == 2) {
      mBone.MoveTo = Vector3.zero;
      return;
    }

    var step = Vector3.right * size.y * field.scale;
    mBone.MoveTo = fBone.MoveTo + step;

    // A positive offset means the new bone's right edge would pass positionUR. In that case the
    // whole lane slides one step left instead.
    float offset = mBone.MoveTo.x - field.positionUR.localPosition.x + size.x;
    if (offset > 0) {
      MoveBoneLeft();
    }
  }

  private void MoveBoneLeft() {
    // mBone is already in the collection, so it shifts along with the rest and keeps its one-step
    // spacing from fBone.
    for (int k = 1; k < collection.Count; k++) {
      collection[k].Smooth.MoveTo += Vector3.left * size.y * field.scale;
      commitCollection.Add(collection[k].Smooth);
    }
  }
}
