/*
 * Runs a quick-buy screen that offers one coin pack sized to a coin shortfall. OnEnter rebuilds
 * four fixed packs, takes the needed cost from args[0] and the screen to return to from the
 * optional args[1], then Show picks a pack and raises the UI event. The chosen index stays in
 * indexBuy, which the Buy button and PurchasedItem read later when the store reports success
 * through End. Failure, cancellation, back, free coins and escape all return to the saved screen.
 */
using UnityEngine;
using Unibill;
using Unibill.Impl;

namespace Logic.Domino
{
  public class ShopFastBuy : DominoUnityLogicAdvanced, ILogic, IUnityLogic
  {
    private ItemCollection items = new ItemCollection();

    private string nameBlock = "shop_ready";

    /// <summary>
    /// The pack index chosen by Show. The buy request and the reward credited afterwards both read
    /// it, so it must not change between them.
    /// </summary>
    private int indexBuy;

    public ShopFastBuy()
    {

    }

    public override void OnEnter(params object[] args)
    {
      Debug.Log(Controller.Active.GetType());
      // The list is rebuilt on each entry, in the ascending reward order that Show's thresholds
      // rely on.
      items = new ItemCollection();
      items.Add(new ItemModel("ru.evrevex.domino.2000coins", "ru.evrevex.domino.2000coins", "rru.evrevex.domino.2000coins", "2000 coins",
        ItemModel.ItemTypes.consumable, ItemModel.ShopTypes.global, false, 2000, 2, ItemModel.PurchaseTypes.coins));
      items.Add(new ItemModel("ru.evrevex.domino.5500coins", "ru.evrevex.domino.5500coins", "ru.evrevex.domino.5500coins", "5500 coins",
        ItemModel.ItemTypes.consumable, ItemModel.ShopTypes.global, false, 5500, 5, ItemModel.PurchaseTypes.coins));
      items.Add(new ItemModel("ru.evrevex.domino.12000coins", "ru.evrevex.domino.12000coins", "ru.evrevex.domino.12000coins", "12000 coins",
        ItemModel.ItemTypes.consumable, ItemModel.ShopTypes.global, false, 12000, 10, ItemModel.PurchaseTypes.coins));
      items.Add(new ItemModel("ru.evrevex.domino.27000coins", "ru.evrevex.domino.27000coins", "ru.evrevex.domino.27000coins", "27000 coins",
        ItemModel.ItemTypes.consumable, ItemModel.ShopTypes.global, false, 27000, 20, ItemModel.PurchaseTypes.coins));

      if (args.Length > 1)
      {
        this.nameBlock = (string)args[1];
      }
      else
      {
        this.nameBlock = "shop_ready";
      }

      // args[0] must be a boxed int; the cast throws otherwise.
      Show((int)args[0]);
    }

    private void Show(int cost)
    {
      // dif is the shortfall. For example, a cost of 8000 with a balance of 1000 gives dif 7000.
      // That exceeds 5500 but not 12000, so indexBuy becomes 2, the 12000-coin pack. Any dif of
      // 2000 or less, including a negative one, keeps index 0.
      int dif = cost - this.Controller.Balance;
      indexBuy = 0;
      if (dif > items[3].Reward)
      {
        indexBuy = 3;
      }
      else if (dif > items[2].Reward)
      {
        indexBuy = 3;
      }
      else if (dif > items[1].Reward)
      {
        indexBuy = 2;
      }
      else if(dif > items[0].Reward)
      {
        indexBuy = 1;
      }

      // The event payload is the name, the reward as text, the price with "$" appended and the
      // return screen; for index 2 that is "12000 coins", "12000", "10$".
      DoGlobalEvent("on_show_fastbuy", new object[] {items[indexBuy].ItemName, items[indexBuy].Reward.ToString(), items[indexBuy].Cost.ToString() + "$", nameBlock});
      // The reply arrives in End as end_get_adcolony_state and sets the free-coins button.
      DoGlobalEvent("on_get_adcolony_state", new object[]{ });
    }

    private void BuyInGlobalShop(string itemId)
    {
      DoGlobalEvent("on_fastbuy_item", new object[]{ itemId });     
    }

    public override void End(params object[] args)
    {
      switch ((string)args [0])
      {
        // Shop global BUY response. If Unibill wrapper return SUCCESS then we
        // buy it. Else go back to previous page
        case "end_purchased_item":
          // args[1] is passed on as PurchasedItem's args[0], which becomes the receipt
          // description.
          PurchasedItem(new[] { args[1] });
          break;

        case "end_purchase_failed":
          SetActiveLogic(this.nameBlock);
          break;

        case "end_purchase_cancelled":
          SetActiveLogic(this.nameBlock);
          break;

        case "end_get_adcolony_state":
          DoGlobalEvent("on_set_freecoins_btn_state", new object[]{args[1]});
          break;
      }   
    }
    private void PurchasedItem(object[] args)
    {
      // The receipt and the credited reward both come from the indexBuy that Show chose.
      Controller.receipts.Add (new Receipt (items[indexBuy].ItemId, (string)args [0]));
      Controller.Balance += items[indexBuy].Reward;

      // Any completed pack purchase also turns ads off, for this session and persistently through
      // 'ads_disable'.
      MainSettings.AdvertisingEnabled = false;
      PlayerPrefs.SetInt ("ads_disable", 1);
      PlayerPrefs.Save ();

      // The return screen is handed to shop_receipt as its argument.
      SetActiveLogic("shop_receipt", new object[]{this.nameBlock});
    }


    /// <summary>
    /// Hides the quick-buy panel, passing the screen it returns to.
    /// </summary>
    public override void OnExit(params object[] args)
    {
      DoGlobalEvent("on_hide_fastbuy", new object[]{ nameBlock});    
    }

    public override void Button(params object[] args)
    {
      switch ((string)args[0])
      {
        case "button_BackBtn":
          SetActiveLogic(this.nameBlock);
          break;

        case "button_BuyBtn":
          BuyInGlobalShop(items[this.indexBuy].ItemId);
          break;
        case "button_GetFreeCoins":
          DoGlobalEvent("on_show_adcolony");
          SetActiveLogic(this.nameBlock);
          break;
      }
      // This check runs after the switch for every button event, so args must have at least two
      // elements.
      if(args[1] as string == "escape")
      {
        SetActiveLogic(this.nameBlock);
      }
    }
  }
}
