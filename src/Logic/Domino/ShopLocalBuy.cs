/*
 * Buys an item from the local shop by posting a request through the on_afapi_request event and
 * waiting for a JSON reply. OnEnter stores the item and sends the first request. OnUpdate resends
 * it each time a three-second timer runs out, up to three times, and then shows a connection
 * error. A JSON-RPC reply clears the pending flag, and AnalysisData applies the server's status,
 * balance and item before returning to shop_ready or showing the server's message.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Logic.Domino
{
  public class ShopLocalBuy : DominoUnityLogicAdvanced, ILogic, IUnityLogic
  {

    private ItemModel im;
    // Request sent flag.
    private bool sentReq;
    // Counter.
    private int ReqCtr;
    // Response timeout counter.
    private float ReqTime = 1.0f;

    public ShopLocalBuy()
    {
          
    }
      
    public override void OnEnter(params object[] args)
    {
      Debug.Log(Controller.Active.GetType());
      im = (ItemModel)args[0];

      Debug.Log(im.ToString());      

      sentReq = false;
      ReqCtr = 0;

      BuyInLocalShop(im.ItemId);
    }

    private void BuyInLocalShop(string itemId)
    {
      sentReq = true;
      ReqTime = 3.0f;
      // The request body carries the device id, the lower-cased product name under "game", and the
      // item's id, which is its Android id.
      Dictionary<string, object> dict = new Dictionary<string, object>();
      dict.Add("uuid", AFJsonRpc.DeviceUID);
      dict.Add("game", MainSettings.ProductName.ToLower());
      dict.Add("productId", itemId);
      DoGlobalEvent("on_afapi_request", new object[] { "buy_local_item", dict, "POST"});
    }
      

    public override void Response(params object[] args)
    {
      switch((string)args[0])
      {
        case "response_jsonrpc_error":		
          SetActiveLogic("shop_message", new object[]{"shop_ready", TextManager.GetString("Connection error, try again later!")});
          break;

        // An RPC-level error is ignored here, so sentReq stays set and the retry timer keeps
        // running.
        case "response_jsonrpc_rpcerror":
          break;

        case "response_jsonrpc":
          sentReq = false;
          AnalysisData((LitJson.JsonData)args[1]);
          break;

        default:
          break;
      }
    }

    private void AnalysisData(LitJson.JsonData data)
    {
      int balance = 0;
      // The reply must carry "status". "OK" also requires "balance" and "item", and "ERR" requires
      // "msg" plus "balance" unless msg is "device not found". The server's balance replaces the
      // local one rather than being added to it. Any other status leaves this screen active.
      switch((string)data["status"])
      {
        case "OK":
          balance = (int) data["balance"];
          string itemOk = (string) data["item"];
          // The server's item string is matched against each catalog ItemId.
          this.Controller.ShopItems.SetItemPurchase(itemOk, true);
          this.Controller.Balance = balance;
          RefreshShopData();
          SetActiveLogic("shop_ready");
          break;

        case "ERR":
          string msg = (string)data["msg"];
                        
          if(msg != "device not found")
          {
            balance  = (int) data["balance"];
            this.Controller.Balance = balance;
          }
          SetActiveLogic("shop_message", new object[]{"shop_ready", msg});
          break;
      }
    }

    /// <summary>
    /// Refreshs the data (save first to PlayerPrefs)
    /// From ShopItems
    /// </summary>
    private void RefreshShopData()
    {
      this.Controller.ShopItems.SaveData ();
    }
      

    /// <summary>
    /// Timing trace: the first send is at 0 s, and resends near 3, 6 and 9 s raise ReqCtr to 3. The
    /// next update without a reply shows the connection error, roughly nine seconds after entry.
    /// </summary>
    public override void OnUpdate(float deltaTime, params object[] args)
    {
      if(sentReq){
        if(ReqCtr < 3){
          ReqTime -= deltaTime;
          if(ReqTime <= 0.0f){
            ReqCtr++;
            BuyInLocalShop(im.ItemId.ToString());			
          }
        }else{
          SetActiveLogic("shop_message", new object[]{"shop_ready", TextManager.GetString("Connection error, try again later!")});				
        }
      }
    }
  }
}
