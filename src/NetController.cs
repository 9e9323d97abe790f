/*
 * Client for the game server through AFJsonRpc. Init, Logout and GetBonus post the JSON commands
 * "init", "unbind" and "get_bonus", carrying the device id, to the billing path. Do resets or
 * fetches a cached leaderboard using "get_around". Replies come back through the handlers attached
 * in Awake. A reply with status OK updates the cached state and is raised again as a "response"
 * result named by its cmd; any other status and any RPC error become "response_error"; HTTP
 * failures become "response_http_error".
 */
using System;
using UnityEngine;
using LitJson;

public class NetController : GameComponent, IGameComponent
{
    public AFJsonRpc jsonRPC;

    string uuid;

    /// <summary>
    /// Null means the leaderboard has to be requested. It is filled when a "get_around" reply
    /// arrives and cleared by "leaderboard_reset".
    /// </summary>
    JsonData leaderboardData;
    public int CountItemInTop = 10;

    void HandleOnHttpError(int statusCode, Exception error)
    {
        OnResult(this, new LogicEventArgs("response_http_error", statusCode, error));
    }

    public void Init(params object[] args)
    {
        // The name, account id and avatar URL are written as JSON strings, so quotes in them stay
        // inside their values.
        string post = "{{\"id\":{0},\"cmd\":\"{1}\",\"uuid\":\"{2}\",\"username\":{3},\"version\":\"{4}\",\"score\":{5},\"acc_type\":{6},\"acc_id\":{7},\"ava_url\":{8}}}";
        // The device id and version are placed inside quotes in the template, while score and
        // acc_type are written as bare numbers. The account type is cast to int so it prints as a
        // number rather than as the enum's name.
        object[] postArgs = new object[] { 
            0, 
            "init",
            AFJsonRpc.DeviceUID,
            new JsonData(EnvironmentDomino.UserName).ToJson(), 
            MainSettings.BundleVersion, 
            EnvironmentDomino.Score,
            (int)EnvironmentDomino.UserAccountType,
            new JsonData(EnvironmentDomino.UserAccountId).ToJson(),
            new JsonData(EnvironmentDomino.UserAvatarURL).ToJson()
        };
        jsonRPC.WebRequest(MainSettings.HostHTTP + "/billing/domino/", string.Format(post, postArgs));
    }

    public void Logout()
    {
        string post = "{{\"id\":{0},\"cmd\":\"{1}\",\"uuid\":\"{2}\"}}";
        object[] postArgs = new object[] { 0, "unbind", AFJsonRpc.DeviceUID };
        jsonRPC.WebRequest(MainSettings.HostHTTP + "/billing/domino/", string.Format(post, postArgs));
    }

    public override void Do(params object[] args)
    {
        switch (args[0] as string)
        {
            case "leaderboard_reset":
                leaderboardData = null;
                break;
            case "leaderboard_check":
                if (leaderboardData == null) {
                    // A random f value is added to the query on every request.
                    jsonRPC.GetHost("/lb/domino/", "cmd={0}&uuid={1}&count={2}&f={3}", "get_around", uuid, CountItemInTop, Utils.RandomValue.Next());
                }
                // Raised at once even when a request was just sent, so in that case the data is
                // null. The filled leaderboard arrives later as a "response" result with name
                // "get_around".
                OnResult(this, new LogicEventArgs("response", "get_around", leaderboardData));
                break;
        }
    }

    public void GetBonus()
    {
        string post = "{{\"id\":{0},\"cmd\":\"{1}\",\"uuid\":\"{2}\"}}";
        object[] postArgs = new object[] { 0, "get_bonus", AFJsonRpc.DeviceUID };
        jsonRPC.WebRequest(MainSettings.HostHTTP + "/billing/domino/", string.Format(post, postArgs));
    }

	/// <summary>
	/// Handlers are attached in Awake, which Unity runs before any Start, so requests made from
	/// Start methods have their replies handled.
	/// </summary>
	void Awake () {
        uuid = AFJsonRpc.DeviceUID;
        jsonRPC.OnHttpError += HandleOnHttpError;
        jsonRPC.OnJsonRpcError += HandleOnJsonRpcError;
        jsonRPC.OnJsonRpcResponse += HandleOnJsonRpcResponse;
	}

    void Start()
    {
    }

    void HandleOnJsonRpcResponse(JsonData data)
    {
        // Any status other than "OK" is handled like an RPC error.
        if ((string)data["status"] == "OK")
        {
            string name = (string)data["cmd"];
            switch (name)
            {
                case "init":
                    // An "init" reply raises two results: "init_ok" from ParseInit, then the
                    // generic "init".
                    ParseInit(data);
                    break;
                case "get_around":
                    leaderboardData = data;
                    break;
            }
            OnResult(this, new LogicEventArgs("response", name, data));
        }
        else
        {
            HandleOnJsonRpcError(data);
        }
    }

    void HandleOnJsonRpcError(JsonData data)
    {
        OnResult(this, new LogicEventArgs("response_error", data));
    }

    void ParseInit(JsonData data)
    {
        EnvironmentDomino.Balance = (int)data["balance"];
        // The flag is stored and tested in one step. Level and reward are read only when a daily
        // bonus is given; otherwise they keep their earlier values.
        if (EnvironmentDomino.DailyBonus = (bool)data["daily_bonus"])
        {
            EnvironmentDomino.DailyBonusLevel = (int)data["daily_bonus_level"];
            EnvironmentDomino.DailyReward = (int)data["daily_reward"];
        }
        EnvironmentDomino.UserAvatarURL = (string)data["ava_url"];
        EnvironmentDomino.UserName = (string)data["username"];
        OnResult(this, new LogicEventArgs("response", "init_ok", data));
    }

    public override event DLogicEvent OnResult;
}
