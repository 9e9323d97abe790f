/*
 * Holds the market (boneyard) of face-down bones the player can draw from. Init takes bones from
 * the generator, hooks their clicks and lays them out in a grid. Bones leave through Remove,
 * PullAny or PullMany; each unhooks its click and updates the on-screen counter. Clicks are
 * reported one frame later as "button_market". The collection is created in Start, so every
 * command assumes Start has already run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Domino;
using UnityEngine;

public class MarketComponent : ComponentMovement, IGameComponent {
  public BoneGenerator generator;
  public TextMesh meshMarketCounter;
  public int rows = 3;
  public int columns = 5;
  public Transform transformBoneType;
  public Transform positionBackground;
  public Transform positionUR, positionDL;

  internal List<BoneUnity> collection;

  private bool waitSendOnResult = false;

  private int currentMarketSize;
  /// <summary>
  /// Setting this also refreshes the counter text.
  /// </summary>
  public int CurrentMarketSize {
    get { return currentMarketSize; }
    set {
      currentMarketSize = value;
      meshMarketCounter.text = value.ToString();
    }
  }

  #region ComponentMovement implement
  public override event DLogicEvent OnResult;
  #endregion

  #region IGameComponent implement

  public override void Do(params object[] args) {
    switch (args[0] as string) {
      case "init": Init((int)args[1]); break;
      case "arrange": Arrange(); break;
      case "on_reset": Reset(); break;
      case "remove": Remove(args[1] as BoneUnity); break;
      case "pull": PullAny(); break;
      case "pull_many": PullMany((int)args[1]); break;
    }
  }

  /// <summary>
  /// Each bone gets the transformBoneType template's scale and rotation, and its click is
  /// subscribed so the market can report taps.
  /// </summary>
  public void Init(int countBones) {
    generator.Refresh();
    var list = generator.Get(countBones);
    foreach (var item in list) {
      collection.Add(item);
      generator.Hide(item);
      item.Reset();

      item.Node.localScale = transformBoneType.localScale;
      item.Node.localRotation = transformBoneType.localRotation;
      item.SimpleButton.OnClickUp += HandleOnClickUp;
    }
    Arrange();
    CurrentMarketSize = countBones;
  }

  public void Arrange() {
    // Cell size is the bone size at template scale plus 10% for gaps.
    Vector3 size = generator.Size * transformBoneType.localScale.x * 1.1f;
    Vector3 start = new Vector3(positionDL.localPosition.x + size.x * 0.5f,
      positionUR.localPosition.y - size.y * 0.5f, -0.1f);

    float width = positionUR.localPosition.x - positionDL.localPosition.x;
    // Stretches cells so a whole number of columns fills the width exactly. Example: width 10 and
    // cell 1.5 gives 6 columns of about 1.667.
    size.x = width / (int)(width / size.x);

    if (start.x + size.x * 0.5f > positionUR.localPosition.x) {
      throw new Exception("You can not build bone and not go beyond the boundaries");
    }

    int row = 0, index = 0;
    while (index < collection.Count) {
      int column = 0;
      // Fills each row left to right from the top, starting a new row once the next cell centre
      // would pass positionUR.
      while (index < collection.Count && start.x + size.x * (column + 0.5f) < positionUR.localPosition.x) {
        collection[index++].Node.localPosition = new Vector3(start.x + size.x * column, start.y - row * size.y, start.z);
        column++;
      }
      row++;
    }
  }

  public void Reset() {
    foreach (var item in collection) {
      item.SimpleButton.OnClickUp -= HandleOnClickUp;
      item.SpriteBone.color = Color.white;
    }
    // Cleared directly, so the counter shows nothing rather than 0.
    meshMarketCounter.text = string.Empty;
    collection.Clear();
    generator.Reset();
  }

  /// <summary>
  /// Matches with Equals and returns null when the bone is not in the market.
  /// </summary>
  public BoneUnity Remove(BoneUnity findBone) {
    for(int i = 0; i < collection.Count; i++) {
      if (collection[i].Equals(findBone)) {
        return PullByIndex(i);
      }
    }
    return null;
  }

  public void PullAny() {
    if (collection.Count == 0) {
      throw new Exception("Error: you can not steal a bone from the market, since the market is empty");
    }
    // The upper bound is exclusive, so any index from 0 to Count-1 can be picked.
    int index = UnityEngine.Random.Range(0, collection.Count);

    OnResult(this, new LogicEventArgs("end_market_pull", PullByIndex(index)));
  }

  /// <summary>
  /// Takes the last countBones bones; asking for more than the market holds makes GetRange throw.
  /// </summary>
  public void PullMany(int countBones) {
    var listBones = collection.GetRange(collection.Count - countBones, countBones);
    collection.RemoveRange(collection.Count - countBones, countBones);
    foreach (var bone in listBones) {
      bone.SimpleButton.OnClickUp -= HandleOnClickUp;
    }
    CurrentMarketSize = collection.Count;

    OnResult(this, new LogicEventArgs("end_market_pull_many", listBones));
  }

  #endregion

  void Start() {
    collection = new List<BoneUnity>();
    waitSendOnResult = false;
    meshMarketCounter.text = string.Empty;

    Initialization();
  }

  #region Private metods

  /// <summary>
  /// Every removal path comes here or to PullMany, so each removed bone stops raising market clicks
  /// and the counter stays current.
  /// </summary>
  private BoneUnity PullByIndex(int index) {
    var uBone = collection[index];
    collection.RemoveAt(index);
    uBone.SimpleButton.OnClickUp -= HandleOnClickUp;
    CurrentMarketSize = collection.Count;
    return uBone;
  }

  #endregion//*/ Private

  #region Events

  private void HandleOnClickUp(object sender, EventArgs e) {
    // Clicks that arrive while a report is still pending are dropped.
    if (!waitSendOnResult) {
      StartCoroutine(SendOnResult(sender));
    }
  }

  private IEnumerator SendOnResult(object sender) {
    waitSendOnResult = true;
    // delay for sending response of events inside of handlers
    yield return null;

    OnResult(this, new LogicEventArgs("button_market", sender));
    waitSendOnResult = false;
  }

  #endregion//*/ Events
}
