/*
 * Turns presses on hand bones into moves on the playing field, either by dragging a bone onto a
 * field bone or by selecting it and then clicking above it. The player hand forwards button
 * presses here, and the first press of a gesture starts the Movement coroutine. After one frame,
 * Movement picks the pressed bone with the smallest z and, in drag mode, makes it follow the
 * pointer while highlighting the nearest matching field bone. Releases are handled in
 * HandleOnClickUp, and a later drop click in double-click mode is handled in UpdateDoubleClick. A
 * move is reported as a "button"/"bone" result with the hand bone and the field bone, or null on
 * an empty field.
 */
using UnityEngine;
using Domino;
using System;
using System.Collections;
using System.Collections.Generic;

public class FingerController : GameComponent, IGameComponent
{
 public FieldComponent fieldDefault;
 public FieldTrainComponent fieldMexican;
 public PlayerController player;
 public tk2dSprite selectSprite;
 public FingerMoveType moveType;
 public bool autorun;
 /// <summary>
 /// Local height a hand bone must be raised above before a drop is offered; double-click mode
 /// raises the selected bone to exactly this height.
 /// </summary>
 public float minHeightBone = 1;
 public BoneUnity targetObject;
 private IFieldComponent field;
 /// <summary>
 /// Field-side bones set by "refresh"; FieldSelect pairs the held bone against these.
 /// </summary>
 private List<Bone> fAvailable;
 /// <summary>
 /// The player's playable bones from "refresh"; when this list is empty, FieldSelect offers no
 /// targets.
 /// </summary>
 private List<Bone> pAvailable;
 /// <summary>
 /// Candidates from the last FieldSelect; FindNearestBone searches only these.
 /// </summary>
 private List<BoneUnity> fUnityBones;
 /// <summary>
 /// Buttons pressed since the last pick, since one press can hit several overlapping bones.
 /// </summary>
 private List<Transform> targetCollection = new List<Transform>();
 private bool isEnable;
 private bool defaultDistance;
 /// <summary>
 /// Hand bone chosen in double-click mode, waiting for a drop click.
 /// </summary>
 private BoneUnity boneSelected;

 public override event DLogicEvent OnResult;

 public override void Show(params System.Object[] args)
 {
  isEnable = true;

  // The move style is reread from settings each time the component is shown.
  moveType = MainSettings.MoveType;
 }

 public override void Do(params System.Object[] args)
 {
  if (args[0] as string == "start")
  {
   string currentGame = args[1] as string;

   if (currentGame == "mexican")
   {
    this.defaultDistance = false;
    this.field = this.fieldMexican;
   }
   else
   {
    this.defaultDistance = true;
    this.field = this.fieldDefault;
   }
  }
  else if (args[0] as string == "refresh")
  {
   // Must arrive before a bone is pressed, because FieldSelect reads both lists.
   this.fAvailable = args[1] as List<Bone>;
   this.pAvailable = args[2] as List<Bone>;
  }
  else if (args[0] as string == "reverse")
  {
    player.ReverseBone();
  }
 }

 public override void Hide(params System.Object[] args)
 {
  isEnable = false;

  this.fAvailable = null;
  this.pAvailable = null;
  this.targetObject = null;
  this.boneSelected = null;
 }

 void Awake()
 {
  fUnityBones = new List<BoneUnity>();
 }

 void Start()
 {
  player.OnClickDown += new EventHandler(HandleOnClickDown);
  player.OnClickUp += new EventHandler(HandleOnClickUp);

  SelectorHide();
 }

 void Update()
 {
  if (!isEnable || moveType != FingerMoveType.DoubleClick)
  {
   return;
  }

  UpdateDoubleClick();
 }

 IEnumerator Movement()
 {
  // Waiting one frame lets every button hit by the same press join targetCollection before the
  // pick.
  yield return null;

  int idBone = -1;

  // The target is stored before the move-type check so double-click releases can still read it.
  targetObject = SelectTarget(targetCollection);

  if (!isEnable || targetObject == null || moveType != FingerMoveType.DragAndDrop)
  {
   yield break;
  }
  
  fUnityBones = FieldSelect(targetObject.Bone);

  // Keeps the offset between the grab point and the bone, so the bone does not jump to the
  // pointer.
  Vector3 biasCorrection = targetObject.Smooth.Node.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);

  while(isEnable && targetObject != null)
  {
   targetObject.Smooth.Node.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + biasCorrection;
   
   if (targetObject.Node.localPosition.y > minHeightBone)
   {
    BoneUnity uBone = FindNearestBone(targetObject.Smooth.Node.position);

    // The selector is redrawn only when the nearest candidate changes; idBone -1 means none is
    // shown.
    if (uBone != null && idBone != uBone.Bone.Id)
    {
     if (uBone.IsShow)
      SelectorShow(uBone.Node);
     else
      SelectorHide();

     idBone = uBone.Bone.Id;
    }
   }
   else if (idBone > -1)
   {
    SelectorHide();
    idBone = -1;
   }

   yield return null;
  }
 }

 void UpdateDoubleClick()
 {
  // Acts only on a release while a bone is selected and no bone is being pressed.
  if (boneSelected == null || targetObject != null || !Input.GetMouseButtonUp(0))
  {
   return;
  }
  
  Vector3 dropPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

  // A click above the raised bone drops it on the candidate nearest to the click.
  if (dropPosition.y > boneSelected.Node.position.y)
  {
   BoneUnity uBone = FindNearestBone(dropPosition);

   if (uBone != null)
   {
    OnResult(this, new LogicEventArgs("button", "bone", boneSelected, uBone));
    field.Select(null);
   }
  }
 }

 void HandleOnClickDown(object sender, EventArgs e)
 {
  if (!isEnable)
  {
   return;
  }

  tk2dEmptyButton simpleButton = (tk2dEmptyButton)sender;

  // Only the first press of a gesture starts the coroutine; later ones just join the candidates.
  if (this.targetCollection.Count == 0)
  {
   StartCoroutine(Movement());
  }

  this.targetCollection.Add(simpleButton.transform);
 }

 void HandleOnClickUp(object sender, EventArgs e)
 {
  if (!isEnable || this.targetObject == null)
  {
   return;
  }

  if (moveType == FingerMoveType.DragAndDrop)
  {
   // On an empty field a lifted bone is played as the first move, and one released low goes back
   // to the hand.
   if (field.IsEmpty)
   {
    if (targetObject.Node.localPosition.y > minHeightBone)
    {
     OnResult(this, new LogicEventArgs("button", "bone", targetObject, null));
    }
    else
    {
     player.ReverseBone();
    }
   }
   else
   {
    BoneUnity uFieldBone = null;

    if (targetObject.Node.localPosition.y > minHeightBone)
    {
     uFieldBone = FindNearestBone(targetObject.Smooth.Node.position);
    }

    if (uFieldBone) //Drop
    {
     OnResult(this, new LogicEventArgs("button", "bone", targetObject, uFieldBone));
    }
    else //Reverse
    {
     player.ReverseBone();
    }

    field.Select(null);
   }
  }
  else if (moveType == FingerMoveType.DoubleClick)
  {
   if (e == null && boneSelected == null)
   {
    player.ReverseBone();
    boneSelected = null;
   }
   else if (field.IsEmpty)
   {
    OnResult(this, new LogicEventArgs("button", "bone", targetObject, null));
   }
   else
   {
    if (boneSelected == null)
    {
     boneSelected = targetObject;
    }
    else
    {
     // Clicking the selected bone again deselects it, and clicking another switches; either way
     // ReverseBone returns the raised bone to its slot.
     if (boneSelected.Equals(targetObject))
      boneSelected = null;
     else
      boneSelected = targetObject;

     player.ReverseBone();
    }

    // A bone the player cannot play is never kept selected.
    if (boneSelected != null && !BonesCollection.CheckInclude(boneSelected.Bone, pAvailable))
    {
     boneSelected = null;
    }

    if (boneSelected != null)
    {
     fUnityBones = FieldSelect(boneSelected.Bone);

     // With exactly one matching field bone the move is made at once; otherwise the bone is raised
     // to wait for a click.
     if (fUnityBones.Count == 1)
     {
      OnResult(this, new LogicEventArgs("button", "bone", targetObject, fUnityBones[0]));
      field.Select(null);
     }
     else
     {
      Vector3 position = boneSelected.Node.localPosition;
      position.y = minHeightBone;
      boneSelected.Smooth.Move(position, 0.4f);
     }
    }
    else
    {
     field.Select(null);
    }
   }
  }

  this.SelectorHide();

  // Clearing both ends the gesture, so the next press starts a new pick.
  this.targetObject = null;
  this.targetCollection.Clear();
 }

 BoneUnity SelectTarget(List<Transform> collection)
 {
  if (collection.Count == 0)
  {
   return null;
  }

  // Ties keep the earlier press, because only a strictly smaller z replaces the target.
  Transform target = collection[0];

  for (int i = 1; i < collection.Count; i++)
  {
   if (target.position.z > collection[i].position.z)
   {
    target = collection[i];
   }
  }

  collection.Clear();

  return target.GetComponent<BoneUnity>();
 }

 List<BoneUnity> FieldSelect(Bone bone)
 {
  List<Bone> selectedBones = new List<Bone>();

  if (pAvailable.Count > 0)
  {
   for (int i = 0; i < fAvailable.Count; i++)
   {
    if (fAvailable[i].Pairing(bone))
    {
     selectedBones.Add(fAvailable[i]);
    }
   }
  }

  return field.Select(selectedBones);
 }

 float GetDistance(Vector3 positionBack, Vector3 positionBone)
 {
  if (defaultDistance)
  {
   // Vector2.Distance ignores z, so bones at (0,0) and (3,4) are 5 apart, while the vertical rule
   // gives 4.
   return Vector2.Distance(positionBack, positionBone);
  }

  return Mathf.Abs(positionBack.y - positionBone.y);
 }

 BoneUnity FindNearestBone(Vector3 currentPosition)
 {
  BoneUnity boneUnity = null;

  if (fUnityBones.Count > 0)
  {
   float distance = float.MaxValue;

   for (int i = 0; i < fUnityBones.Count; i++)
   {
    float realDist = GetDistance(fUnityBones[i].Smooth.Node.position, currentPosition);

    // Equally near bones keep the first one, and an empty candidate list returns null.
    if (distance > realDist)
    {
     distance = realDist;
     boneUnity = fUnityBones[i];
    }
   }
  }

  return boneUnity;
 }

 void SelectorHide()
 {
  selectSprite.gameObject.SetActive(false);
 }

 void SelectorShow(Transform bone)
 {
  selectSprite.gameObject.SetActive(true);

  Transform t = selectSprite.transform;

  Vector3 position = bone.position;
  position.z -= 0.1f;

  t.position = position;
  t.localScale = bone.localScale;
  t.rotation = bone.rotation;

  StartCoroutine(SelectorShowing(selectSprite));
 }

 IEnumerator SelectorShowing(tk2dSprite sprite)
 {
  Color from = new Color(1, 1, 1, 0);
  Color to = Color.white;

  float counterTime = 0;

  // Fades alpha from 0 to 1 over 0.25 s, since counterTime × 4 maps that span onto 0..1; hiding
  // the selector ends the fade early.
  while (selectSprite.gameObject.activeSelf && ((counterTime += Time.deltaTime) < 0.25f))
  {
   sprite.color = Color.Lerp(from, to, counterTime * 4);

   yield return null;
  }

  sprite.color = to;
 }

 void SetCalculateDistance(string nameGame)
 {
  // Same rule as the "start" command: only "mexican" uses vertical distance.
  this.defaultDistance = nameGame != "mexican";
 }
}
