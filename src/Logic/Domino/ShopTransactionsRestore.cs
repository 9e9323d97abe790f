/*
 * Runs the store-restore step of the shop: OnEnter raises "on_restore_items", End receives the
 * store's list of restored item ids, and Response and AnalysisData handle server replies. Failures
 * on either path end on the "shop_message" screen, which points back to "shop_ready".
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace Logic.Domino
{
	
	/// <summary>
	/// Asks the platform store to restore purchases, then, once it answers, moves on to the
	/// server-side restore.
	/// </summary>
	public class ShopTransactionsRestore : DominoUnityLogicAdvanced
	{
		public override void OnEnter (params object[] args)
		{
			Debug.Log(Controller.Active.GetType());
			
			// Store results come back later through End, which moves on to "appshoprestorelocalbuy".
			DoGlobalEvent("on_restore_items");
		}
		
		private void RequestToRestoreGlobalShop(List<string> receipts)
		{
			Dictionary<string, object> msg = new Dictionary<string, object>();
			
			msg.Add("uuid",     AFJsonRpc.DeviceUID);
			msg.Add("game",     MainSettings.ProductName.ToLower());
			msg.Add("store",    "gp");
			msg.Add("receipts", receipts.ToArray());
			
			DoGlobalEvent("on_afapi_request", "send_restore_receipts", msg, "POST");
		}
		
		public override void End (params object[] args)
		{
			// For the success case, args[1] must be a List<string> of item ids.
			switch ((string)args[0])
			{
			case "end_restored_items_ok":
				RestoredItemsOk(args[1] as List<string>);
				SetActiveLogic("appshoprestorelocalbuy");
				break;
			case "end_restored_items_fail":
					RestoredItemsFail();
				break;
			}
		}
		
		private void RestoredItemsOk (List<string> list)
		{
			// Ids unknown to ShopItems and consumable items are skipped; each restored
			// nonconsumable is marked purchased and switches ads off.
			for (int i = 0; i < list.Count; i ++)
			{
				Debug.Log(list[i]);
				ItemModel item = Controller.ShopItems.GetItemById(list[i]);
				
				if (item != null && item.ItemType == ItemModel.ItemTypes.nonconsumable)
				{
					Controller.ShopItems.SetItemPurchase(item.ItemId, true);
					MainSettings.AdvertisingEnabled = false;
					
					PlayerPrefs.SetInt("ads_disable", 1);
				}
			}
			// A single save after the loop writes every preference change together.
			PlayerPrefs.Save();
		}
		
		private void RestoredItemsFail()
		{
			Debug.Log("Transactions restored fail");
			
			SetActiveLogic("shop_message", "shop_ready", TextManager.GetString("Failed to restore transactions"));
		}
		
		public override void Response (params object[] args)
		{
			Debug.Log(args[0]);
			switch ((string)args[0])
			{
			case "response_jsonrpc_error":
				SetActiveLogic("shop_message", "shop_ready", TextManager.GetString("Connection error, try again later!"));
				break;
			// An RPC-level error is ignored and leaves this state active.
			case "response_jsonrpc_rpcerror":
				break;
			case "response_jsonrpc":
					AnalysisData((JsonData)args[1]);
				break;
			}
		}
		
		//--------------------------------------------------------------------------
		// некоторые функции 
		private void AnalysisData(JsonData data)
		{
			int balance = 0;
			// OK moves on to the local restore; ERR shows the server message and, unless it is
			// "device not found", also takes the balance from the reply.
			switch((string)data["status"])
			{
			case "OK":
				SetActiveLogic("appshoprestorelocalbuy");
				break;
			case "ERR":
				string msg = (string)data["msg"];
				Debug.Log("BALANCE = " + balance + " MSG = " + msg);
				if (msg != "device not found")
				{
					balance = (int)data["balance"];
					Controller.Balance = balance;
				}
				SetActiveLogic("shop_message", "shop_ready", msg);
				break;
			}
		}
	}
}
