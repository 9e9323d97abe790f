/*
 * Shows one player's hand: deals bones into it with staggered animations, lays them out between
 * two anchor points, reveals them at round end, and sorts or dims them. Each command, whether
 * through Do or a public method, is ignored unless its player id matches this hand. Bones join and
 * leave through CollectionPush and CollectionPull, which attach and detach their button events.
 * Presses are then forwarded as OnClickUp and, only for the active player, OnClickDown. Changes
 * are reported through OnResult events such as "on_player_push" and "end_open_bones".
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Domino;

public class PlayerController : PlayerBaseComponent, IGameComponent
{
 public event System.EventHandler OnClickUp;
 public override event DLogicEvent OnResult;
 public event System.EventHandler OnClickDown;

 public Transform positionA;
 public Transform positionB;
 public Transform parentBone;
 public Transform positionBoneOpen;
 public GameObject soundAddingBone;
 public float boneScale = 1f;

 private Vector3 size;
 private Vector3 localScale;
 /// <summary>
 /// Each later slot gets a z lower by this step, so neighbouring bones sit at distinct depths.
 /// </summary>
 private float deltaBoneZ = -0.004f;
 /// <summary>
 /// Backlight setting at the previous CurrentInfo call, so dimming is undone once after it turns
 /// off.
 /// </summary>
 private bool backlightStore;

 public override void Do(params System.Object[] args)
 {
  switch (args[0] as string)
  {
   case "autorun":
   case "skip":

    if ((int)args[1] == id)
    {
     messageComponent.Show(args[0]);
    }
   break;

   case "open":
    this.Open((int)args[1], args[2] as List<Bone>, (int)args[3]);
   break;

   case "set_score":
    SetTotalScore(args[1]);
   break;

   case "recover":
    this.Recover((int)args[1], args[2] as List<Bone>, args[3] as List<BoneUnity>);
   break;

   case "pull_all":
    OnResult(this, new LogicEventArgs("on_player_pull_all", id, collection));
   break;
  }
 }

 public void Reset()
 {
  foreach (BoneUnity body in this.collection)
  {
   // Removing a new delegate for the same method detaches the one added in CollectionPush.
   body.SimpleButton.OnClickUp -= new EventHandler(this.HandleOnClickUp);
   body.SimpleButton.OnClickDown -= new EventHandler(this.HandleOnClickDown);
  }

  this.messageComponent.Hide();
  this.scoreGame.text = string.Empty;
  this.scoreRound.text = string.Empty;
  this.collection.Clear();
  this.selectSprite.renderer.enabled = false;
  this.namePlayer.text = string.Empty;
 }

 public void BoneInit(int idPlayer, List<Bone> boneCollection, List<BoneUnity> bodyCollection, float timeout)
 {
  if (id == idPlayer)
  {
   GetPositionGroupBones(bodyCollection);

   // The init event is scheduled after the last bone's delay of timeout + 0.1 s × (count − 1).
   this.Pause(timeout + 0.1f * bodyCollection.Count, () =>
   {
    OnResult(this, new LogicEventArgs("on_player_init", id));
   });

   for (int i = 0; i < bodyCollection.Count; i++)
   {
    // Copies are taken per iteration, so each delayed action gets its own bone, body and slot.
    Bone bone = boneCollection[i];
    BoneUnity body = bodyCollection[i];
    Vector3 pos = positionBones[i];

    this.Pause(timeout + 0.1f * i, () =>
    {
     this.BoneInitCollection(bone, body, pos);
    });
   }
  }
 }

 public void CurrentInfo(int id, List<Bone> available)
 {
  IsActivePlayer = this.id == id;

  // Playable bones stay fully bright and the others dim to 0.8; when this player is no longer
  // active or backlight is off, brightness is restored.
  if (IsActivePlayer && MainSettings.Backlight)
  {
   foreach (BoneUnity bodyGame in collection)
   {
    bodyGame.SetSpriteDark(CheckInclude(bodyGame.Bone.Id, available) ? 1 : 0.8f);
   }
  }
  else if (backlightStore)
  {
   foreach (BoneUnity bodyGame in this.collection)
   {
    bodyGame.SetSpriteDark(1f);
   }
  }

  backlightStore = MainSettings.Backlight;
  this.selectSprite.renderer.enabled = IsActivePlayer;
 }

 public void BonePull(int idPlayer, Bone bone)
 {
  if (id == idPlayer)
  {
   for (int i = 0; i < collection.Count; i++)
   {
    if (collection[i].Id == bone.Id)
    {
     CollectionPull(i, bone);
     break;
    }
   }
  }
 }

 public void BonePush(int idPlayer, Bone bone, BoneUnity uBone)
 {
  if (id == idPlayer)
  {
   if (MainSettings.Music)
   {
    soundAddingBone.audio.Play();
   }

   CollectionPush(bone, uBone);

   uBone.Smooth.Scale(localScale, timeMove);
   // The bone is activated and reported only after its rotation finishes.
   uBone.Smooth.Rotate(positionA.localRotation, timeMove, (f) =>
   {
    uBone.Activate(bone);

    OnResult(this, new LogicEventArgs("on_player_push", bone, uBone));
   });

   // Slots are recomputed for the new count, and every bone moves to its slot.
   BoneGroup(timeMove);
  }
 }

 public void BoneSort(int id)
 {
  int[] sortedIds = new int[collection.Count];

  for (int i = 0; i < sortedIds.Length; i++)
  {
   sortedIds[i] = collection[i].Id;
  }

  // Sorted ids give the order bone ids should have from slot 0 up.
  Array.Sort(sortedIds);

  List<BoneUnity> parked = new List<BoneUnity>();

  for (int i = 0; i < collection.Count; i++)
  {
   // Where a slot holds the wrong id, the current bone is parked and the bone with the
   // sorted id is found in the hand or the parked list, then animated into this slot's position.
   if (sortedIds[i] != collection[i].Id)
   {
    parked.Add(collection[i]);
    BoneUnity uBone = FindBoneById(sortedIds[i], collection, parked);
    uBone.Smooth.Move(parked[parked.Count - 1].Node.localPosition, uBone.Node.localPosition, 1);

    collection[i] = uBone;
   }
  }
 }

 public void SelectBone(int idBone)
 {
  foreach (BoneUnity bodyGame in collection)
  {
   if (bodyGame.Id == idBone)
   {
    bodyGame.Select(true);
   }
   else if (bodyGame.IsSelect)
   {
    bodyGame.Select(false);
   }
  }
 }

 public void SelectReset()
 {
  foreach (BoneUnity bodyGame in collection)
  {
   bodyGame.Select(false);
  }
 }

 public void SetPlayerName(int idPlayer, string playerName)
 {
  if (idPlayer == id)
  {
   // Names longer than 40 characters are cut to 38 plus "...", 41 in all, and are then shown in
   // upper case.
   if (playerName.Length > 40)
   {
    playerName = playerName.Substring(0, 38) + "...";
   }

   namePlayer.text = playerName.ToUpper();
  }
 }

 void Open(int idPlayer, List<Bone> list, int score)
 {
  if (id == idPlayer)
  {
   if (collection.Count > 0)
   {
    float y = positionBoneOpen.localPosition.y;

    // The round score counts up in equal steps: a score of 10 over 4 bones shows 2, 5, 7, and then
    // exactly 10 on the last bone.
    float deltaScore = score / (float)collection.Count;
    float currentScore = 0f;

    for (int i = 0; i < collection.Count; i++)
    {
     BoneUnity body = collection[i];

     body.Show(list[i]);
     body.SetRenderer(true);
     positionBones[i].y = y;
     body.Smooth.MoveTo = positionBones[i];

     bool last = (i == collection.Count - 1);

     this.Pause(0.2f * i, () =>
     {
      body.Smooth.Move(0.4f);

      if (last)
       SetRoundScore(score);
      else
       SetRoundScore((int)(currentScore += deltaScore));
     });
    }
   }

   // Fires 0.2 s after the last bone, which starts at 0.2 s × (count − 1), would end its 0.4 s
   // move.
   this.Pause(0.2f * collection.Count + 0.4f, () =>
   {
    OnResult(this, new LogicEventArgs("end_open_bones"));
   });
  }
 }

 void Recover(int idPlayer, List<Bone> boneCollection, List<BoneUnity> bodyCollection)
 {
  if (id == idPlayer)
  {
   GetPositionGroupBones(bodyCollection);

   for (int i = 0; i < bodyCollection.Count; i++)
   {
    BoneUnity uBone = bodyCollection[i];

    CollectionPush(boneCollection[i], uBone);
    // Recovering sets rotation, scale and position directly, with no animation.
    uBone.Node.localRotation = positionA.localRotation;
    uBone.Node.localScale = localScale;
    uBone.Node.localPosition = positionBones[i];

    uBone.Activate(boneCollection[i]);
   }
  }
 }

 void BoneInitCollection(Bone bone, BoneUnity uBone, Vector3 position)
 {
  if (MainSettings.Music)
  {
   soundAddingBone.audio.Play();
  }

  CollectionPush(bone, uBone);

  uBone.Smooth.Rotate(positionA.localRotation, timeMove);
  uBone.Smooth.Scale(localScale, timeMove);
  uBone.Smooth.Move(position, timeMove, (f) =>
  {
   uBone.Activate(bone);
  });
 }

 void CollectionPush(Bone bone, BoneUnity uBone)
 {
  uBone.Bone = bone;
  uBone.Node.parent = this.parentBone;
  uBone.SimpleButton.OnClickUp += new EventHandler(this.HandleOnClickUp);
  uBone.SimpleButton.OnClickDown += new EventHandler(this.HandleOnClickDown);
  this.collection.Add(uBone);
 }

 void CollectionPull(int index, Bone bone)
 {
  BoneUnity uBone = collection[index];
  collection.RemoveAt(index);
  uBone.Bone = bone;
  uBone.SimpleButton.OnClickUp -= new EventHandler(this.HandleOnClickUp);
  uBone.SimpleButton.OnClickDown -= new EventHandler(this.HandleOnClickDown);

  OnResult(this, new LogicEventArgs("on_player_pull", bone, uBone));

  BoneGroup(timeMove);
 }

 void HandleOnClickUp(object sender, EventArgs e)
 {
  if (OnClickUp != null)
  {
   OnClickUp(sender, e);
  }
 }

 void HandleOnClickDown(object sender, EventArgs e)
 {
  // Only the active player's bones can start a press.
  if (OnClickDown != null && IsActivePlayer)
  {
   OnClickDown(sender, e);
  }
 }

 void BoneGroup(float speed)
 {
  GetPositionGroupBones(collection);

  for (int m = 0; m < collection.Count; m++)
  {
   collection[m].Smooth.Move(positionBones[m], speed);
  }
 }

 void GetPositionGroupBones(List<BoneUnity> collection)
 {
  int count = collection.Count;

  this.positionBones = new Vector3[count];

  Vector3 span = this.positionB.localPosition - this.positionA.localPosition;
  Vector3 center = this.positionA.localPosition + span / 2f;

  // The x step is the bone width × 1.1 and the y step is the width. Gaps share out the leftover
  // span, capped at 5% of the step, and turn negative to overlap bones when the span is short.
  float stepX = size.x * 1.1f;
  float stepY = size.x;
  // Example: span.x 10, 3 bones, width 2: stepX is 2.2, 10/2 − 2.2 = 2.8 is capped to 0.11, so
  // slots are 2.31 apart around the center; a single bone sits on the center.
  float gapX = (count < 2) ? 0f : LimitingValues(span.x / (count - 1) - stepX, stepX * 0.05f);
  float gapY = (count < 2) ? 0f : LimitingValues(span.y / (count - 1) - stepY, stepY * 0.05f);

  Vector3 first = new Vector3(center.x - (stepX + gapX) * (count - 1) / 2f, center.y - (stepY + gapY) * (count - 1) / 2f, center.z);

  for (int i = 0; i < count; i++)
  {
   // directionVector scales each axis; the default (1,0,0) puts every slot at y 0.
   this.positionBones[i].x = (first.x + i * (stepX + gapX)) * this.directionVector.x;
   this.positionBones[i].y = (first.y + i * (stepY + gapY)) * this.directionVector.y;
   this.positionBones[i].z = deltaBoneZ * (i + 1);
  }
 }

 void Awake()
 {
  this.collection = new List<BoneUnity>();
  this.selectSprite.renderer.enabled = false;
 }

 void Start()
 {
  // size is first set here, so layouts computed before Start use a zero size.
  this.size = generator.Size * boneScale;
  this.localScale = new Vector3(boneScale, boneScale, boneScale);

  this.namePlayer.text = string.Empty;
 }
}
