/*
 * Lets the player drag a lane's bones sideways and springs them back with a short bounce when the
 * drag is released. A press starts the FingerHold coroutine, which follows the pointer each frame
 * and records the last frame's movement. A release starts ReturnUnit with that movement as its
 * first speed. The two coroutines coordinate only through the isFingerHold and isReturnUnit flags,
 * so a new press stops a return that is still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region FingerHold 
public class FieldTrainScrollView : MonoBehaviour {

  /// <summary>
  /// Per-second acceleration toward the rest position while returning.
  /// </summary>
  private float deltaSpeed = 0.5f;

  private FieldTrain fieldTrain;
  private tk2dEmptyButton button;
  private BoxCollider boxCollider;
  /// <summary>
  /// Rest position of the lane's bone parent, captured once at first enable.
  /// </summary>
  private Vector3 basePosition;
  private float speedMove;
  private bool isFingerHold = false;
  private bool isReturnUnit = false;
  private bool init = false;
  /// <summary>
  /// The init flag keeps the handlers from being subscribed again when the object is re-enabled.
  /// </summary>
  private void OnEnable() {
    if (!init) {
      fieldTrain = GetComponent<FieldTrain>();
      button = GetComponent<tk2dEmptyButton>();
      boxCollider = GetComponent<BoxCollider>();

      button.OnClickDown += HandleOnClickDown;
      button.OnClickUp += HandleOnClickUp;
      // Sets the collider centre x to 2 minus the lane's world x.
      boxCollider.center = (transform.position.x - 2) * Vector3.left;
      basePosition = fieldTrain.parent.localPosition;
      init = true;
    }
  }

  private void HandleOnClickDown(object sender, EventArgs e) {
    // Sets isFingerHold true and isReturnUnit false; the cleared flag ends the loops of any
    // running ReturnUnit.
    isReturnUnit = !(isFingerHold = true);
    // Dragging needs more than three bones, which also makes the Collection[1] read in FingerHold
    // valid.
    if (fieldTrain.Collection.Count > 3 && !fieldTrain.IsBlocked) {
      StartCoroutine(FingerHold());
    }
  }

  private void HandleOnClickUp(object sender, EventArgs e) {
    isReturnUnit = !(isFingerHold = false);
    // atan(v)/π maps any release speed into (-0.5, 0.5), so a fast flick cannot start the return
    // too fast.
    StartCoroutine(ReturnUnit(Mathf.Atan(speedMove) / Mathf.PI));
  }

  private IEnumerator FingerHold() {
    // Keeps the grip offset so the lane does not jump to the pointer.
    float delta = fieldTrain.parent.localPosition.x - Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
    float x = fieldTrain.parent.localPosition.x;

    float laneX = transform.position.x;
    float firstBoneX = fieldTrain.Collection[1].Node.position.x - fieldTrain.parent.localPosition.x;

    while (isFingerHold) {
      var xMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition).x + delta;

      // The x is clamped to at least 0, and the first bone may not pass the lane's own x.
      if (xMouse < 0) {
        xMouse = 0;
      } else if (firstBoneX + xMouse > laneX) {
        xMouse = laneX - firstBoneX;
      }

      fieldTrain.parent.localPosition = Vector3.right * xMouse;

      // The release speed is the last frame's move.
      speedMove = xMouse - x;
      x = xMouse;

      yield return null;
    }
  }

  private IEnumerator ReturnUnit(float speed) {
    var parent = fieldTrain.parent;
    var position = parent.localPosition;

    // sign is the direction toward rest. The bounce count comes from the absolute distance, for
    // example 7 units gives 2 bounces.
    float sign = Mathf.Sign(basePosition.x - parent.localPosition.x);
    int count = GetCountBounce((basePosition.x - parent.localPosition.x) * sign);

    while (isReturnUnit && count-- > 0) {
      // Accelerates toward rest until the remaining distance is no more than one more step.
      while (isReturnUnit && sign * (basePosition.x - parent.localPosition.x) > sign * speed) {
        position.x += speed = speed + Time.deltaTime * deltaSpeed * sign;
        parent.localPosition = position;
        yield return null;
      }

      // Reverses for a recoil that shrinks by 0.75 each frame until under 0.01, then turns back
      // toward rest.
      speed *= -1;
      while (isReturnUnit && speed * sign < -0.01f) {
        position.x += speed *= 0.75f;
        parent.localPosition = position;
        yield return null;
      }
      speed *= -1;

    }

    // Final slow approach at a quarter of the acceleration.
    while (isReturnUnit && sign * (basePosition.x - parent.localPosition.x) > 0) {
      position.x += speed = speed + Time.deltaTime * deltaSpeed * sign * 0.25f;
      parent.localPosition = position;
      yield return null;
    }

    // Also runs when a new press ended the loops early, so the lane snaps to rest.
    parent.localPosition = basePosition;
  }

  /// <summary>
  /// Метод вычисляет количество возвращений на место для построенного пути
  /// </summary>
  /// <returns>The count bounce.</returns>
  private int GetCountBounce(float position) {
    // Under 1 unit gives 0 bounces, under 5 gives 1, under 10 gives 2, otherwise 3.
    if (position < 1) {
      return 0;
    } else if (position < 5) {
      return 1;
    } else if (position < 10) {
      return 2;
    }
    return 3;
  }
}
#endregion
