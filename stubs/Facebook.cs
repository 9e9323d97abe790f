// Stand-in for the Facebook SDK and its wrapper (FB, FbApi, Facebook.MiniJSON). Facebook is not
// rebuilt: the login dialog signs in the user that the start names (SocialUsers.FbId,
// SocialUsers.FbName) and reports "auth|fail" when none is set; MiniJSON hands its parsing on to
// System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class FB
{
    public static bool IsLoggedIn { get; internal set; }
}

public class FbApi : MonoBehaviour
{
    public event Action<object, string> FbAuthStateChanged;

    void Raise(string message)
    {
        Engine.Post(() => { if (FbAuthStateChanged != null) FbAuthStateChanged(this, message); });
    }

    public void openDialogForlogin()
    {
        FB.IsLoggedIn = !string.IsNullOrEmpty(SocialUsers.FbId);
        Raise(FB.IsLoggedIn ? "auth|ok" : "auth|fail");
    }

    public void GetUserData()
    {
        if (!FB.IsLoggedIn)
        {
            Raise("get_user_data|fail");
            return;
        }
        string[] names = (SocialUsers.FbName ?? string.Empty).Split(new[] { ' ' }, 2);
        Raise("get_user_data|ok|" + SocialUsers.FbId + "|" + names[0] + "|" + (names.Length > 1 ? names[1] : string.Empty) + "|");
    }

    public void Logout()
    {
        FB.IsLoggedIn = false;
        Raise("logout");
    }

    public void Share()
    {
        Debug.Log("Facebook share");
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
        public static object Deserialize(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Convert(document.RootElement);
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
