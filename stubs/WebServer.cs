// Stand-in for the game's web server (billing, leaderboard, store). Not rebuilt: the HTTP
// stand-in hands it each request in-process, and it answers from what it has been sent since the
// process began (nothing is kept after it ends):
// - POST /billing/domino/ init: an account per uuid keeps its balance and the name, avatar and score
//   last sent; the first init of a day (the machine's local date) makes a daily bonus due, one
//   level up from the last one if that was collected the day before, else level 0.
//   get_bonus credits the due reward and clears it; unbind drops the account's sign-in.
// - GET /lb/domino/?cmd=get_around: ranks the accounts by the scores their inits sent.
// - POST /store/receipt/ records the receipt under the uuid and credits a coin pack ("...<N>coins")
//   to the balance, once for each order (a receipt sent again is only acknowledged);
//   POST /store/restore/ answers the balance, the other products bought (the non-consumables)
//   and whether ads are still on (off after any purchase).
// - RewardVideo: AdColony's server-side callback that credits a watched video's reward.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using HTTP;

public static class WebServer
{
    /// <summary>The daily rewards by level, as the game shows them (DailyBonus.rewards).</summary>
    static readonly int[] dailyRewards = { 25, 50, 75, 100, 150, 200, 250 };

    class Account
    {
        public int Balance;
        public string Name = string.Empty;
        public string Avatar = string.Empty;
        public int Score;
        public int AccountType;
        public string AccountId = string.Empty;
        public DateTime LastInit;
        public DateTime LastBonus;
        public int BonusLevel = -1;
        public bool BonusDue;
        public readonly List<string> Products = new List<string>();
        public readonly HashSet<string> Orders = new HashSet<string>();
    }

    static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();

    public static Response Answer(Request request)
    {
        try
        {
            switch (request.uri.AbsolutePath)
            {
                case "/billing/domino/":
                    using (JsonDocument body = JsonDocument.Parse(request.Text))
                    {
                        return Billing(body.RootElement);
                    }
                case "/lb/domino/":
                    return Leaderboard(Query(request.uri.Query));
                case "/store/receipt/":
                    using (JsonDocument body = JsonDocument.Parse(request.Text))
                    {
                        return Receipt(body.RootElement);
                    }
                case "/store/restore/":
                    using (JsonDocument body = JsonDocument.Parse(request.Text))
                    {
                        return Restore(body.RootElement);
                    }
                default:
                    return new Response(404, "Not found");
            }
        }
        catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is FormatException || e is ArgumentNullException)
        {
            return new Response(400, "Bad request: " + e.Message);
        }
    }

    /// <summary>AdColony's server tells the game's server that the device's user watched a video.</summary>
    public static void RewardVideo(string uuid, int amount)
    {
        Account account;
        if (accounts.TryGetValue(uuid ?? string.Empty, out account)) account.Balance += amount;
    }

    static Response Billing(JsonElement body)
    {
        string cmd = body.GetProperty("cmd").GetString();
        string uuid = body.GetProperty("uuid").GetString();
        Account account;
        accounts.TryGetValue(uuid, out account);
        switch (cmd)
        {
            case "init":
                if (account == null) accounts[uuid] = account = new Account();
                account.Name = body.GetProperty("username").GetString();
                account.Avatar = body.GetProperty("ava_url").GetString();
                account.Score = body.GetProperty("score").GetInt32();
                account.AccountType = body.GetProperty("acc_type").GetInt32();
                account.AccountId = body.GetProperty("acc_id").GetString();
                DateTime today = DateTime.Today;
                if (account.LastInit != today)
                {
                    account.LastInit = today;
                    account.BonusDue = account.LastBonus != today;
                    if (account.BonusDue) account.BonusLevel = account.LastBonus == today.AddDays(-1) ? (account.BonusLevel + 1) % dailyRewards.Length : 0;
                }
                Dictionary<string, object> reply = Reply("init");
                reply["balance"] = account.Balance;
                reply["daily_bonus"] = account.BonusDue;
                if (account.BonusDue)
                {
                    reply["daily_bonus_level"] = account.BonusLevel;
                    reply["daily_reward"] = dailyRewards[account.BonusLevel];
                }
                reply["ava_url"] = account.Avatar;
                reply["username"] = account.Name;
                return Json(reply);
            case "get_bonus":
                if (account == null || !account.BonusDue) return Error(cmd, "no bonus");
                account.Balance += dailyRewards[account.BonusLevel];
                account.BonusDue = false;
                account.LastBonus = DateTime.Today;
                return Json(Reply(cmd));
            case "unbind":
                if (account == null) return Error(cmd, "device not found");
                account.AccountType = 0;
                account.AccountId = string.Empty;
                return Json(Reply(cmd));
            default:
                return Error(cmd, "unknown command");
        }
    }

    /// <summary>The top three, and count places around the asking account, ranked by score.</summary>
    static Response Leaderboard(Dictionary<string, string> query)
    {
        string cmd = query["cmd"];
        if (cmd != "get_around") return Error(cmd, "unknown command");
        List<KeyValuePair<string, Account>> ranked = accounts.OrderByDescending(a => a.Value.Score).ToList();
        int index = ranked.FindIndex(a => a.Key == query["uuid"]);
        if (index < 0) return Error(cmd, "device not found");
        int count = int.Parse(query["count"]);
        int from = Math.Max(0, Math.Min(index - count / 2, ranked.Count - count));
        Dictionary<string, object> reply = Reply(cmd);
        reply["player"] = Entry(ranked, index);
        reply["top"] = Enumerable.Range(0, Math.Min(3, ranked.Count)).Select(i => Entry(ranked, i)).ToArray();
        reply["scores"] = Enumerable.Range(from, Math.Min(count, ranked.Count - from)).Select(i => Entry(ranked, i)).ToArray();
        return Json(reply);
    }

    static Dictionary<string, object> Entry(List<KeyValuePair<string, Account>> ranked, int index)
    {
        Account account = ranked[index].Value;
        return new Dictionary<string, object>
        {
            { "username", account.Name },
            { "score", account.Score },
            { "avatar", account.Avatar },
            { "rank", index + 1 }
        };
    }

    static Response Receipt(JsonElement body)
    {
        string uuid = body.GetProperty("uuid").GetString();
        string product = body.GetProperty("receipt").GetProperty("productId").GetString();
        Account account;
        if (!accounts.TryGetValue(uuid, out account)) accounts[uuid] = account = new Account();
        if (account.Orders.Add(body.GetProperty("receipt").GetProperty("orderId").GetString()))
        {
            Match coins = Regex.Match(product, @"(\d+)coins$");
            if (coins.Success) account.Balance += int.Parse(coins.Groups[1].Value);
            account.Products.Add(product);
        }
        return Json(new Dictionary<string, object> { { "status", "OK" } });
    }

    static Response Restore(JsonElement body)
    {
        Account account;
        if (!accounts.TryGetValue(body.GetProperty("uuid").GetString(), out account))
        {
            return Json(new Dictionary<string, object> { { "status", "ERR" }, { "msg", "device not found" } });
        }
        return Json(new Dictionary<string, object>
        {
            { "status", "OK" },
            { "balance", account.Balance },
            { "items", account.Products.Where(p => !Regex.IsMatch(p, @"\d+coins$")).Distinct().ToArray() },
            { "ad", account.Products.Count == 0 }
        });
    }

    static Dictionary<string, object> Reply(string cmd)
    {
        return new Dictionary<string, object> { { "status", "OK" }, { "cmd", cmd } };
    }

    static Response Error(string cmd, string message)
    {
        return Json(new Dictionary<string, object> { { "status", "ERR" }, { "cmd", cmd }, { "msg", message } });
    }

    static Response Json(Dictionary<string, object> reply)
    {
        return new Response(200, JsonSerializer.Serialize(reply));
    }

    static Dictionary<string, string> Query(string query)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (string pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = pair.Split(new[] { '=' }, 2);
            values[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty;
        }
        return values;
    }
}
