// Stand-in for the VK plugin (com.playGenesis.VkUnityPlugin: VkApi, VkResponseRaw, VkApiMethods,
// Downloader). The VK service is not rebuilt: Login signs in the user that the start names
// (SocialUsers.VkId, SocialUsers.VkName) and fails as a cancelled sign-in does when none is set;
// users.get answers that user's data.
using System;
using System.Text.Json;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    public enum VkApiMethods
    {
        users_get
    }

    public class Error
    {
        public int error_code;
        public string error_msg;
    }

    public class VkResponseRaw
    {
        public string text;
        public Error ei;
    }

    public class TokenInfo
    {
        public string user_id;
        public string access_token;
    }

    public class VkApi : MonoBehaviour
    {
        public static VkApi VkApiInstance { get; private set; }

        public static TokenInfo currentToken = new TokenInfo();

        public bool isUserLoggedIn { get; private set; }

        public event Action LoggedIn;

        void Awake()
        {
            VkApiInstance = this;
        }

        public void Login()
        {
            string id = SocialUsers.VkId;
            isUserLoggedIn = !string.IsNullOrEmpty(id);
            currentToken = isUserLoggedIn ? new TokenInfo { user_id = id, access_token = "vk-token-" + id } : new TokenInfo();
            Engine.Post(() => { if (LoggedIn != null) LoggedIn(); });
        }

        public void Logout()
        {
            isUserLoggedIn = false;
            currentToken = new TokenInfo();
        }

        /// <summary>Answers users.get for the signed-in user; any other call with an error.</summary>
        public void Call(string query, Action<VkResponseRaw, object[]> callback, params object[] args)
        {
            VkResponseRaw response = new VkResponseRaw();
            if (isUserLoggedIn && query.StartsWith("users.get"))
            {
                string[] names = (SocialUsers.VkName ?? string.Empty).Split(new[] { ' ' }, 2);
                response.text = "{\"response\":[{\"id\":" + JsonSerializer.Serialize(long.Parse(currentToken.user_id)) +
                    ",\"first_name\":" + JsonSerializer.Serialize(names[0]) +
                    ",\"last_name\":" + JsonSerializer.Serialize(names.Length > 1 ? names[1] : string.Empty) + "}]}";
            }
            else
            {
                response.ei = new Error { error_code = 5, error_msg = "User authorization failed" };
            }
            Engine.Post(() => callback(response, args));
        }
    }
}

public class Downloader : MonoBehaviour
{
}
