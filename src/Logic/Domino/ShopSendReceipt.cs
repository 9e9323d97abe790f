/*
 * Uploads the stored purchase receipts one at a time, taking the head of Controller.receipts: each
 * successful reply removes the head and sends the next, and an empty list moves on to the block
 * named in args[0].
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text;

namespace Logic.Domino
{
	public class ShopSendReceipt : DominoUnityLogicAdvanced
	{

		private ItemModel itemModel;

		private string nameBlock = string.Empty;

		public override void OnEnter (params object[] args)
		{
			nameBlock = (string)args[0];

			if (nameBlock == "appshoplocalbuy")
			{
				// For any other block, itemModel keeps whatever an earlier entry set.
				itemModel = (ItemModel)args[1];
			}
			SendReceipt();
		}

		void SendReceipt()
		{
			if (Controller.receipts.Count > 0)
			{
				Request();
			}
			else
			{
				SetActiveLogic(nameBlock, itemModel);
			}
		}

		private void Request()
		{
			Dictionary<string,object> msg = new Dictionary<string, object>();
			string receipt = Controller.receipts[0].Desc;
			
			msg.Add("uuid", AFJsonRpc.DeviceUID);
			msg.Add("game", MainSettings.ProductName.ToLower());
			msg.Add("store", "gp");
			// The receipt's Desc text is parsed so it is sent as a JSON object rather than a
			// string.
			JsonData jsonData = JsonMapper.ToObject (receipt);
			msg.Add("receipt", jsonData);
			Debug.Log ("App shop send receipt on_afapi_request");
			DoGlobalEvent("on_afapi_request", "send_receipt", msg, "POST");
		}
		
		public override void Response (params object[] args)
		{
			Debug.Log (Utils.ToString (args));
			switch (args[0] as string)
			{
			case "response_jsonrpc_error":
					ResponseError(args);
				break;
			case "response_jsonrpc_rpcerror":
				break;
			case "response_jsonrpc":
					ResponseOk (args);
				break;
			}
		}

		private void ResponseOk (object[] args)
		{
			Controller.receipts.Remove(Controller.receipts[0]);
			SendReceipt ();
		}

		private void ResponseError (object[] args)
		{
			// A transport error stops the upload and leaves the remaining receipts queued.
			string msg  = TextManager.GetString("Connection error, try again later!");
			SetActiveLogic("shop_message", "shop_ready", msg);
		}
	}
	
}
