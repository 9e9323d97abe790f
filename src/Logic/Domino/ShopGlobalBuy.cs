/*
 * Drives a store purchase of one catalog item. OnEnter takes the ItemModel from args[0] and raises
 * on_buy_item with its id, and End reacts to the store's outcome. On success the item is marked
 * purchased, its reward is credited, ads are turned off and control passes to shop_receipt.
 * Failure or cancellation returns to shop_ready.
 */
using UnityEngine;
using Unibill;
using Unibill.Impl;

namespace Logic.Domino
{
  public class ShopGlobalBuy : DominoUnityLogicAdvanced, ILogic, IUnityLogic
  {
    private ItemModel itemModel;

    public ShopGlobalBuy()
    {
    }
      
    public override void OnEnter(params object[] args)
    {
      itemModel = args[0] as ItemModel;
      
      DoGlobalEvent("on_buy_item", new object[]{ itemModel.ItemId });
    }
      

    public override void End(params object[] args)
    {
      switch ((string)args [0])
      {
          // Shop global BUY response. If Unibill wrapper return SUCCESS then we
          // buy it. Else go back to previous page
        case "end_purchased_item":
          Purchased(args);
          break;

        case "end_purchase_failed":
          SetActiveLogic("shop_ready");
          break;

        case "end_purchase_cancelled":
          SetActiveLogic("shop_ready");
          break;
      }
    }

    private void Purchased(object[] args)
    {
      // Updates the controller's shared catalog so later screens see the item as owned.
      this.Controller.ShopItems.SetItemPurchase (itemModel.ItemId, true);
      Controller.Balance += itemModel.Reward;

      MainSettings.AdvertisingEnabled = false;
      PlayerPrefs.SetInt ("ads_disable", 1);

      PlayerPrefs.Save ();

      SetActiveLogic("shop_receipt", new object[]{"shop_ready"});
    }
  }
}
