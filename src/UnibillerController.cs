/*
 * Connects the Unibill billing plugin to the game's logic layer. Start checks for the inventory
 * resource and subscribes to the billing callbacks, and CloseShop removes the same handlers.
 * InitUnibill starts the plugin and stores the DominoController, so it must run before any
 * callback that records receipts. Outcomes are reported through OnResult as end_* events, which
 * the shop screens handle in End.
 */
using UnityEngine;
using System.Collections.Generic;
using Unibill;
using Unibill.Impl;
using Logic.Domino;

public class UnibillerController : GameComponent, IGameComponent
{
  private Logic.Domino.DominoController dominoController;

  private Unibill.PurchasableItem[] purchasableItems;

  public override event DLogicEvent OnResult;

  private void Start()
  {
    // Without the inventory resource, the component disables its GameObject and subscribes to
    // nothing.
    if (Resources.Load("unibillInventory.json") == null)
    {
      UnityEngine.Debug.LogError("You must define your purchasable inventory within the inventory editor!");
      base.gameObject.SetActive(false);
      return;
    }

    Unibiller.onBillerReady += this.onBillerReady;
    Unibiller.onTransactionsRestored += this.onTransactionsRestored;
    Unibiller.onPurchaseCancelled += this.onCancelled;
    Unibiller.onPurchaseFailed += this.onFailed;
    Unibiller.onPurchaseCompleteEvent += this.onPurchased;
    Unibiller.onPurchaseDeferred += this.onDeferred;
    Unibiller.onPurchaseRefunded += onPurchaseRefunded;
  }

  /// <summary>
  /// Init Unibill components
  /// </summary>
  /// <param name="args">Args.</param>
  public void InitUnibill (params object[] args)
  {
    UnityEngine.Debug.Log ("Init Unibill");
    Unibiller.Initialise ();
    purchasableItems = Unibiller.AllPurchasableItems;
    // args[0] is expected to be the DominoController; any other type leaves the field null.
    dominoController = args [0] as Logic.Domino.DominoController;
  }

  /// <summary>
  /// Closes the shop and clean all event handlers.
  /// </summary>
  /// <param name="args">Arguments.</param>
  public void CloseShop (params object[] args)
  {
    Unibiller.onBillerReady -= this.onBillerReady;
    Unibiller.onTransactionsRestored -= this.onTransactionsRestored;
    Unibiller.onPurchaseCancelled -= this.onCancelled;
    Unibiller.onPurchaseFailed -= this.onFailed;
    Unibiller.onPurchaseCompleteEvent -= this.onPurchased;
    Unibiller.onPurchaseDeferred -= this.onDeferred;
    Unibiller.onPurchaseRefunded -= onPurchaseRefunded;
  }

  /// <summary>
  /// Refunds are only logged; no receipt is removed and no event is raised.
  /// </summary>
  private void onPurchaseRefunded(PurchasableItem obj)
  {
    UnityEngine.Debug.Log("Purchase refunded: " + obj.receipt);
  }

  private void onBillerReady (UnibillState state)
  {
    UnityEngine.Debug.Log ("onBillerReady:" + state + " " + this.name);
  }

  /// <summary>
  /// Every item with a purchase count above zero goes into the success payload. Only
  /// non-consumables also get a receipt, which ReceiptCollection.Add saves immediately. The list is
  /// built whether or not success is true, but only the success event carries it.
  /// </summary>
  private void onTransactionsRestored (bool success)
  {
    UnityEngine.Debug.Log ("Transactions restored.");
    List<string> list = new List<string> ();
    for (int i = 0; i < Unibiller.AllPurchasableItems.Length; i++) {
      UnityEngine.Debug.Log (Unibiller.AllPurchasableItems [i].Id + " " + Unibiller.GetPurchaseCount (Unibiller.AllPurchasableItems [i].Id));
      if (Unibiller.GetPurchaseCount (Unibiller.AllPurchasableItems [i].Id) > 0) {
        list.Add (Unibiller.AllPurchasableItems [i].Id);
        if (Unibiller.AllPurchasableItems [i].PurchaseType == PurchaseType.NonConsumable) {
          dominoController.receipts.Add (new Logic.Domino.Receipt (Unibiller.AllPurchasableItems [i].Id, Unibiller.AllPurchasableItems [i].receipt));
        }
      }
    }
    if (success) {
      // OnResult is raised with no null check, so a subscriber must be attached before any billing
      // callback fires.
      OnResult (this, new LogicEventArgs ("end_restored_items_ok", list));
    } else {
      OnResult (this, new LogicEventArgs ("end_restored_items_fail"));
    }
  }

  private void onPurchased (PurchaseEvent e)
  {
    UnityEngine.Debug.Log ("Purchase OK: " + e.PurchasedItem.Id);
    UnityEngine.Debug.Log ("Receipt: " + e.Receipt);
    UnityEngine.Debug.Log (string.Format ("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount (e.PurchasedItem)));
    // The receipt is stored before the event is raised, so it is already persisted when the shop
    // screens react.
    dominoController.receipts.Add (new Logic.Domino.Receipt (e.PurchasedItem.Id, e.Receipt));
    OnResult (this, new LogicEventArgs ("end_purchased_item", e.Receipt));
  }

  private void onCancelled (PurchasableItem item)
  {
    UnityEngine.Debug.Log ("Purchase cancelled: " + item.Id);
    OnResult (this, new LogicEventArgs ("end_purchase_cancelled", item.Id));
  }

  /// <summary>
  /// Deferred purchases are only logged and raise no end event, so a waiting shop screen gets no
  /// outcome from this path.
  /// </summary>
  private void onDeferred (PurchasableItem item)
  {
    UnityEngine.Debug.Log ("Purchase deferred blud: " + item.Id);
  }

  private void onFailed (PurchasableItem item)
  {
    UnityEngine.Debug.Log ("Purchase failed: " + item.Id);
    OnResult (this, new LogicEventArgs ("end_purchase_failed", item.Id));
  }

  public void BuyItem (params object[] args)
  {
    UnityEngine.Debug.Log (" BUY ITEM");
    UnityEngine.Debug.Log ((string)args [0]);
    Unibiller.initiatePurchase ((string)args [0], string.Empty);
  }

  /// <summary>
  /// The result arrives later through onTransactionsRestored.
  /// </summary>
  public void RestoreItems (params object[] args)
  {
    UnityEngine.Debug.Log (" RESTORE ITEMS");
    Unibiller.restoreTransactions ();
  }
}
