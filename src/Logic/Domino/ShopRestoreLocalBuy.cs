/*
 * Logic state that asks the server to restore this device's local purchases and balance. OnEnter
 * sends the request, OnUpdate resends it while no answer comes, and Response hands a successful
 * reply to AnalysisData, which updates ads, items and balance before returning to the block named
 * by nameBlock.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text;

namespace Logic.Domino
{
	public class ShopRestoreLocalBuy : DominoUnityLogicAdvanced
	{
		private bool 	sentReq 	= false;
		private float 	ReqTime 	= 1;
		private int 	ReqCtr 		= 0;
		
		private string nameBlock = "shop_ready";
		
		public override void OnEnter (params object[] args)
		{
			Debug.Log(Controller.Active.GetType());
			
			// args[0] becomes the return block only when at least two arguments are passed;
			// otherwise "shop_ready" is used.
			if (args.Length > 1)
			{
				nameBlock = (string)args[0];
			}
			else
			{
				nameBlock = "shop_ready";
			}
			
			sentReq = false;
			ReqCtr = 0;
			RequestToRestoreLocalShop();
		}
		
		public override void OnUpdate (float deltaTime, params object[] args)
		{
			// The first send is followed by up to three resends, three seconds apart; once ReqCtr
			// reaches 3 and no answer has cleared sentReq, the connection error is shown.
			if (sentReq)
			{
				if (ReqCtr < 3)
				{
					ReqTime -= deltaTime;
					if (ReqTime <= 0)
					{
						ReqCtr ++;
						RequestToRestoreLocalShop();
					}
				}
				else
				{
					SetActiveLogic("shop_message", nameBlock, TextManager.GetString("Connection error, try again later!"));
				}
			}
		}
		
		public override void Response (params object[] args)
		{
			Debug.Log(args[0]);
			switch ((string)args[0])
			{
			case "response_jsonrpc_error":
				SetActiveLogic("shop_message", nameBlock, TextManager.GetString("Connection error, try again later!"));
					break;
			case "response_jsonrpc_rpcerror":
				// Nothing changes here, so sentReq stays set and the retry timer keeps running.
				break;
			case "response_jsonrpc":
				Debug.Log(((JsonData)args[1]).ToJson());
				sentReq = false;
				AnalysisData((JsonData)args[1]);
					break;
			
			}
		}
		
		//--------------------------------------------------------------------------
		// некоторые функции 
		
		private void RequestToRestoreLocalShop()
		{
			sentReq = true;
			ReqTime = 3;
			Dictionary<string,object> msg = new Dictionary<string, object>();
			msg.Add("uuid", AFJsonRpc.DeviceUID);
			msg.Add("game", MainSettings.ProductName.ToLower());
			DoGlobalEvent("on_afapi_request", "send_restore_local_buy", msg, "POST");
		}
		
		private void AnalysisData(JsonData data)
		{
			int balance = 0;
			switch((string)data["status"])
			{
			case "OK":
				// Ads are turned off and remembered in PlayerPrefs only when the reply has an "ad"
				// key set to false.
				if (data.Keys.Contains("ad") && !(bool)data["ad"])
				{
					MainSettings.AdvertisingEnabled = false;
					PlayerPrefs.SetInt("ads_disable", 1);
					PlayerPrefs.Save();
				}
				balance = (int)data["balance"];
				for (int i = 0; i < data["items"].Count; i++)
				{
					Controller.ShopItems.SetItemPurchase((string)data["items"][i], true);
				}
				Controller.Balance = balance;
				RefreshShopData();
				SetActiveLogic(nameBlock);
				break;
			case "ERR":
				string msg = (string)data["msg"];
				Debug.Log("BALANCE = " + balance + " MSG = " + msg);
				// For "device not found" the balance is left as it was.
				if (msg != "device not found")
				{
					balance = (int)data["balance"];
					Controller.Balance = balance;
				}
				SetActiveLogic("shop_message", nameBlock, msg);
				break;
			}
		}
		
		private void RefreshShopData()
		{
            Controller.ShopItems.SaveData();
		}
	}
	
}
