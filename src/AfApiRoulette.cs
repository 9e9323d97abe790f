/*
 * Connects the logic layer to the AfApi component on the same object. Do picks an endpoint URL
 * from the request name and sends the request. The handler that Start registers on AfApi sorts
 * each reply and raises OnResult through three private events. Start must run before the first
 * reply, because those events have no handlers until then and are invoked without null checks.
 */
using UnityEngine;
using System.Collections.Generic;

using Logic;

/// <summary>
/// Turns AfApi responses into logic results: "response_jsonrpc" on success,
/// "response_jsonrpc_rpcerror" when the JSON has a non-empty "error" string or object, and
/// "response_jsonrpc_error" for HTTP failures.
/// </summary>
[RequireComponent(typeof(AfApi))]
public class AfApiRoulette : GameComponent {

	public delegate void DAfApiHttpError(int statusCode, System.Exception error);
	private event DAfApiHttpError OnHttpError;

	public delegate void DAfApiJsonRpcResponse(LitJson.JsonData data);
	private event DAfApiJsonRpcResponse OnJsonRpcResponse;
	private event DAfApiJsonRpcResponse OnJsonRpcError;

	private AfApi afApi;

	public override event DLogicEvent OnResult;

	void Start () {
		afApi = GetComponent<AfApi>();

		OnHttpError += delegate(int statusCode, System.Exception error) {
			if (OnResult != null) OnResult(this, new LogicEventArgs("response_jsonrpc_error",statusCode,error));
		};

		OnJsonRpcError += delegate(LitJson.JsonData data) {
			if (OnResult != null) OnResult(this, new LogicEventArgs("response_jsonrpc_rpcerror",data));
		};
		
		OnJsonRpcResponse += delegate(LitJson.JsonData data) {
			if (OnResult != null) OnResult(this, new LogicEventArgs("response_jsonrpc",data));
		};
		
		afApi.OnAfApiResponse +=  delegate(AfApi.AfApiResponse apiresponse) {
            // The status is compared as text. "200" and "201" are parsed as JSON; anything else
            // goes to OnHttpError with no exception.
            switch(apiresponse.StatusCode.ToString())
            {
                case "200":
                case "201":
                    try {
                        LitJson.JsonData json = apiresponse.Result.ToJson();
                        string str = null;
                        try {
                            // Reading "error" throws when it is missing or null, and the reply is
                            // then a success; an error object counts as a non-empty error.
                            LitJson.JsonData error = json["error"];
                            str = error.IsString ? (string)error : error.ToJson();
                        }
                        catch {
                        }
                        // An empty "error" string also counts as success.
                        if (str == string.Empty || str == null)  OnJsonRpcResponse(json);
                        else OnJsonRpcError(json);
                    }
                    catch (System.Exception ex) {
                        // Code 10000 is reported with the exception when the body is not valid
                        // JSON, and also when an OnResult handler throws, since those handlers run
                        // inside this try.
                        OnHttpError(10000, ex);
                    }
                    break;
                default:
                    OnHttpError(apiresponse.StatusCode, null);
                    break;
            }
		};
	}
	
	/// <summary>
	/// args[0] names the request and picks the URL; e.g. "buy_local_item" targets HostHTTP followed
	/// by "/store/buy/". An unknown name keeps the previous URLs.
	/// </summary>
	public override void Do (params object[] args)
	{
		string host = MainSettings.HostHTTP;
		switch((string)args[0])
		{
			case "send_receipt":
				afApi.host = host +"/store/receipt/";
				afApi.hostPost = host +"/store/receipt/";
				break;
			case "buy_local_item":
				afApi.host = host +"/store/buy/";
				afApi.hostPost = host +"/store/buy/";
				break;
			case "send_restore_local_buy":
				afApi.host = host +"/store/restore/";
				afApi.hostPost = host +"/store/restore/";
				break;
			case "send_restore_receipts":
				afApi.host = host +"/store/restore_receipts/";
				afApi.hostPost = host +"/store/restore_receipts/";
				break;
			case "send_randomorg":
				afApi.host = "http://api.random.org/json-rpc/1/invoke";
				afApi.hostPost = "http://api.random.org/json-rpc/1/invoke";
				break;
		}

		// With three or more args, args[1] must be the argument dictionary and args[2] the HTTP
		// method; otherwise args[1] is the method and the request has no arguments.
		if (args.Length > 2) {
			afApi.Send(new AfApi.AfApiRequest((string)args[0], (Dictionary<string,object>)args[1]),(string) args[2]);
		}
		else  { 
			afApi.Send(new AfApi.AfApiRequest((string)args[0]),(string)args[1]);
		}
	}

}
