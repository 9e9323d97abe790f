/*
 * Holds shared state and helpers for a player's hand: the bones in collection, their slot
 * positions in positionBones, and the score labels. ReverseBone sorts the hand by x position and
 * moves every bone that is not in its slot back to it over 0.7 s.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Domino;

public class PlayerBaseComponent : GameComponent, IGameComponent
{
 public int id;
 public TextMesh namePlayer;
 public TextMesh scoreGame;
 public TextMesh scoreRound;
 public tk2dSprite selectSprite;
 public Vector3 directionVector = new Vector3(1, 0, 0);
 public BoneGenerator generator;
 public MessagePlayerComponent messageComponent;
 protected Vector3[] positionBones;
 protected List<BoneUnity> collection;

 protected float timeMove = 0.7f;
 protected bool IsActivePlayer;

 public List<BoneUnity> Collection
 {
  get { return collection; }
 }

 public void ReverseBone()
 {
  SortedCollection();

  // Slot i belongs to the i-th bone from the left, so sorting first sends each bone to the slot
  // nearest its order.
  for (int m = 0; m < collection.Count && m < positionBones.Length; m++)
  {
   if (collection[m].Node.localPosition != positionBones[m])
   {

    collection[m].Smooth.Move(positionBones[m], 0.7f);
   }
  }
 }

 protected void SetTotalScore(System.Object obj)
 {
  int[] scores = obj as int[];

  // Scores are indexed by player id; if the array is too short, the label is left unchanged.
  if (id < scores.Length)
  {
   scoreGame.text = TextManager.GetString("scoreForPlayer") + ' ' + scores[id];
  }
 }

 protected void SetRoundScore(int value)
 {
  scoreRound.text = value.ToString() + ' ' + TextManager.GetString("pointsInHand");
 }

 protected BoneUnity FindBoneById(int id, params List<BoneUnity>[] args)
 {
  for (int i = 0; i < args.Length; i++)
  {
   for (int j = 0; j < args[i].Count; j++)
   {
    if (args[i][j].Id == id)
    {
     return args[i][j];
    }
   }
  }

  return null;
 }

 protected bool CheckInclude(int idBone, List<Bone> bones)
 {
  for (int k = 0; k < bones.Count; k++)
  {
   if (idBone == bones[k].Id)
   {
    return true;
   }
  }

  return false;
 }

 protected float LimitingValues(float value, float maxValue)
 {
  return value > maxValue ? maxValue : value;
 }

 void SortedCollection()
 {
  if (collection.Count < 2)
  {
   return;
  }

  bool sorted = false;

  // Moves each out-of-order bone before the first bone with a larger x and rescans: x values 2,0,1
  // become 0,2,1, then 0,1,2.
  while (!sorted)
  {
   sorted = true;

   for (int i = 1; i < collection.Count; i++)
   {
    if (collection[i - 1].Node.localPosition.x > collection[i].Node.localPosition.x)
    {
     for (int j = 0; j < collection.Count; j++)
     {
      if (collection[j].Node.localPosition.x > collection[i].Node.localPosition.x)
      {
       BoneUnity moved = collection[i];

       collection.RemoveAt(i);
       collection.Insert(j, moved);

       sorted = false;
       i = 1;
       break;
      }
     }
    }
   }
  }
 }
}
