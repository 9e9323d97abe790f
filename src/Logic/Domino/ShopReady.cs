/*
 * Acts as the shop's main screen. On entry it shows the shop lobby and sets the free-coins button
 * from current ad availability, and Button routes clicks on free coins, restore, buy and escape.
 * Buy passes the catalog item at the clicked index to shop_global_buy, and restore opens
 * shop_receipt with "shop_transaction_restore". Mod and End keep the free-coins button in step
 * with lobby switches and finished ads.
 */
using UnityEngine;

namespace Logic.Domino
{
  public class ShopReady : LobbyBaseLogic, ILogic, IUnityLogic
  {
    public ShopReady()
    {

    }
      
    public override void OnEnter(params object[] args)
    {
      DoGlobalEvent("on_lobby_show", new object[]{ "shop"});
      DoGlobalEvent("on_get_adcolony_state");
      DoGlobalEvent("on_lobby", new object[]{"free_coins", AdColonyController.AdAvailable});
    }

    public override void Button (params object[] args)
    {
      switch(args[1] as string)
      {
        case "free_coins":
          DoGlobalEvent("on_show_adcolony");
          break;
        case "restore":
          OnClickRestore();
          break;
        case "buy":
          // args[2] must be a boxed int index into Controller.ShopItems; an out-of-range value
          // throws from the list indexer.
          OnClickBuy((int)args[2]);
          break;
        case "escape":
          // Hides the free-coins button before leaving for the main lobby.
          DoGlobalEvent("on_lobby", new object[]{"free_coins", false});
          SetMainLobby();
          break;
      }
    }

    #region PRIVATE FUNCS

    private void OnClickRestore()
    {
      SetActiveLogic("shop_receipt", new object[]{"shop_transaction_restore"});
    }

    private void OnClickBuy(int index)
    {
      SetActiveLogic("shop_global_buy", new object[]{ this.Controller.ShopItems[index] });
    }

    #endregion

    public override void Mod(params object[] args) 
    {
      if(args[0] as string == "controller")
      {
        // Switching the lobby away from the shop hides the free-coins button before the switch is
        // forwarded.
        if(args[1] as string != "shop")
        {
          DoGlobalEvent("on_lobby", new object[]{"free_coins", false});
        }
        SendLobbyController(args);
      }
    }

    public override void End(params object[] args)
    {
      if(args[0] as string == "end_adcolony_finished")
      {
        // After an ad finishes, the button is refreshed from the new availability.
        DoGlobalEvent("on_lobby", new object[]{"free_coins", AdColonyController.AdAvailable});
      }
    }
  }
}
