/*
 * Signs the user in through VK, Facebook or Google Play Games and publishes the account id, name,
 * type and avatar URL to EnvironmentDomino. Each flow ends by raising OnResult with end_auth_ok,
 * end_auth_fail or end_data_fail. VK goes through Login, LoggedIn, a users.get call and its
 * response handler. Facebook goes through text messages from FbApi, first auth and then
 * get_user_data, while Google Play Games reports through one Authenticate callback. Start must run
 * first, since it resolves the API references and subscribes to their events, and Logout or the
 * Facebook logout message clear the published data.
 */
using UnityEngine;
using Logic.Domino;
using System.Collections.Generic;
using com.playGenesis.VkUnityPlugin;
using System;
using GooglePlayGames;

public class SocialAuthController : GameComponent
{
    public VkApi vkapi;
    public FbApi fbapi;
    public Downloader downl;
    private bool vkAuthOk = false;
    private bool vkDataOk = false;
    private string friendsName = string.Empty;

    enum vkState
    {
        auth,
        getData,
        wallPost
    }

    private vkState vks = vkState.auth;

    public bool VkAuthOk
    {
        get { return vkAuthOk; }
    }

    public bool VkDataOk
    {
        get { return vkDataOk; }
    }

    public override event DLogicEvent OnResult;

    public void ShareFB()
    {
        fbapi.Share();
    }

    void Start()
    {

        // References set in the Inspector are kept; otherwise the VK plugin singleton, a scene
        // object named FbApi and a Downloader on this GameObject are used.
        if (vkapi == null)
        {
            vkapi = com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance;
        }

        if (fbapi == null)
        {
            fbapi = GameObject.Find("FbApi").GetComponent<FbApi>();
        }

        if (null == downl)
        {
            downl = GetComponent<Downloader>();
        }

        // Without these subscriptions the VK and Facebook login steps would never reach the
        // handlers that load user data.
        vkapi.LoggedIn += OnAuthStateChanged;

        fbapi.FbAuthStateChanged += HandleFbAuthStateChanged;

        vkAuthOk = vkDataOk = false;

    }

    public void AuthenticateVK(params object[] args)
    {   
        vks = vkState.auth;
        vkapi.Login();        
        vkAuthOk = false;
    }

    public void AuthenticateFB(params object[] args)
    {
        Debug.Log("AuthenticateFB " + FB.IsLoggedIn.ToString());
        // If Facebook already reports a login, nothing is requested and no result is raised from
        // here.
        if (!FB.IsLoggedIn)
        {
            fbapi.openDialogForlogin();
        }
    }

    public void AuthenticateGPlus(params object[] args)
    {
        InitSocial();
    }

    public void OnAuthenticate(string social)
    {
    
    }

    public void Logout()
    {
        Debug.Log("Logout: " + EnvironmentDomino.UserAccountType);
        
        // Only the provider recorded in UserAccountType is signed out; for any other type only the
        // stored data is reset.
        switch (EnvironmentDomino.UserAccountType)
        {
            case AuthType.FB:
                fbapi.Logout();
                break;

            case AuthType.VK:
                vkapi.Logout();
                break;

            case AuthType.GPGS:
          PlayGamesPlatform.Instance.SignOut();
                break;
        }

        ResetAuthData();
    }

    void ResetAuthData()
    {
        EnvironmentDomino.UserAvatarURL = string.Empty;
        EnvironmentDomino.UserName = string.Empty;
        EnvironmentDomino.UserAccountId = string.Empty;
        EnvironmentDomino.UserAccountType = AuthType.None;
    }

    void OnAuthStateChanged()
    {
        // A successful login moves straight on to fetching the profile, and end_auth_ok is raised
        // only after that data arrives.
        if (vkapi.isUserLoggedIn)
        {
            Debug.Log("VK AUTH OK");
            vkAuthOk = true;
            VkGetUserData();
        }
        else
        {
            Debug.Log("VK AUTH FAILED");
            OnResult(this, new LogicEventArgs("end_auth_fail"));
        }
    }

    void InitSocial()
    {
        PlayGamesPlatform.Instance.Authenticate((bool successAuthenticate) =>
        {
            Debug.Log("G+ successAuthenticate: " + successAuthenticate);
            if (successAuthenticate)
            {
                string userName = PlayGamesPlatform.Instance.localUser.userName;
                string uId = PlayGamesPlatform.Instance.localUser.id;

                // The avatar is first set to the default one, and then the KeepCheckingAvatar
                // coroutine is started.
                StaticHelpers.MyAvatar = StaticHelpers.DefaultAvatar;
                StartCoroutine("KeepCheckingAvatar");

                SetAuthData(uId, userName, AuthType.GPGS, PlayGamesPlatform.Instance.GetUserImageUrl());
                OnResult(this, new LogicEventArgs("end_auth_ok"));                
            }
            else
            {
                OnResult(this, new LogicEventArgs("end_auth_fail"));
            }
        });
    }

    void HandleFbAuthStateChanged(object sender, string message)
    {
        // FbApi messages are '|'-separated as kind|status|fields. For get_user_data with ok the
        // fields are id|first|last|avatar URL, so "get_user_data|ok|42|Ann|Lee|url" gives fields[2] =
        // "42".
        string[] fields = message.Split(new char[] { '|' });


        switch (fields[0])
        {
            case "auth":

                // An auth message that arrives while FB.IsLoggedIn is false raises no result.
                if (FB.IsLoggedIn)
                {
                    if (fields[1] == "ok")
                    {
                        Debug.LogError("FB AUTH OK");
                        fbapi.GetUserData();
                    }
                    else
                    {
                        Debug.LogError("FB AUTH FAILED");
                        OnResult(this, new LogicEventArgs("end_auth_fail"));
                    }
                }
                break;
            case "get_user_data":
                if (fields[1] == "ok")
                {
                    Debug.LogError("FB >> id = " + fields[2] + " first name = " + fields[3] + " last name = " + fields[4]);
                    friendsName += "FB >> id = " + fields[2] + " first name = " + fields[3] + " last name = " + fields[4];
                    // The data is stored as id|first|last|avatar under fb_user_info, the same
                    // layout used for vk_user_info.
                    PlayerPrefs.SetString("fb_user_info", fields[2] + "|" + fields[3] + "|" + fields[4] + "|" + fields[5]);
                    PlayerPrefs.Save();

                    // The display name joins first and last name with a space, so Ann and Lee give
                    // "Ann Lee".
                    SetAuthData(fields[2], string.Format("{0} {1}", fields[3], fields[4]), AuthType.FB, fields[5]);
                    OnResult(this, new LogicEventArgs("end_auth_ok"));
                }
                else
                {
                    Debug.LogError("FB GET USER DATA FAILED");
                    OnResult(this, new LogicEventArgs("end_data_fail"));
                }
                break;
            case "logout":
                ResetAuthData();
                break;
        }
    }

    //vk private

    void VkGetUserData()
    {
        vks = vkState.getData;
        vkDataOk = false;
        // Requests the logged-in user's profile with the photo_200 field, using the user id and
        // access token of the current token; users_get is passed along so the handler can check
        // args[0] against it.
        string query = "users.get?user_id=" + VkApi.currentToken.user_id + "&fields=photo_200&v=5.33&access_token=" + VkApi.currentToken.access_token;
        vkapi.Call(query, HandleVkResponseRecieved, VkApiMethods.users_get);
    }

    void HandleVkResponseRecieved(VkResponseRaw response, object[] args)
    {
        Debug.Log(args[0]);
        Debug.Log(response.text);

        // Profile data is read only for a users.get reply whose text is not null and whose ei is
        // null; any other reply raises end_data_fail.
        if (((int)args[0]) == (int)VkApiMethods.users_get && (response.text != null) && (response.ei == null))
        {
            // MiniJSON yields a dictionary whose response entry is a list of users, and only the
            // first user is read.
            Dictionary<string, object> raw = Facebook.MiniJSON.Json.Deserialize(response.text) as Dictionary<string, object>;
            friendsName += raw["response"];

            List<System.Object> users = (List<object>)raw["response"];
            friendsName += users[0];
            Dictionary<string, object> firstPersonInfo = users[0] as Dictionary<string, object>;
            string photoUrl = string.Empty;

            // photo_200 may be absent, which leaves the avatar URL empty, but id, first_name and
            // last_name must be present.
            if (firstPersonInfo.ContainsKey("photo_200"))
            {
                photoUrl = firstPersonInfo["photo_200"].ToString();
            }

            PlayerPrefs.SetString("vk_user_info", firstPersonInfo["id"].ToString() + "|" + firstPersonInfo["first_name"].ToString() + "|" + firstPersonInfo["last_name"].ToString() + "|" + photoUrl);
            PlayerPrefs.Save();
            // vkDataOk is set before SetAuthData and the event, so VkDataOk already reads true in
            // end_auth_ok listeners.
            vkDataOk = true;
            SetAuthData(firstPersonInfo["id"].ToString(), string.Format("{0} {1}", firstPersonInfo["first_name"].ToString(), firstPersonInfo["last_name"].ToString()), AuthType.VK, photoUrl);          
            OnResult(this, new LogicEventArgs("end_auth_ok"));
        }

        else
        {
            OnResult(this, new LogicEventArgs("end_data_fail"));
        }
    }

    /// <summary>
    /// ResetAuthData clears these same four fields and sets the type to None.
    /// </summary>
    void SetAuthData(string id, string name, AuthType auth, string avatar)
    {
        EnvironmentDomino.UserAccountId = id;
        EnvironmentDomino.UserName = name;
        EnvironmentDomino.UserAccountType = auth;
        EnvironmentDomino.UserAvatarURL = avatar;
    }
}
