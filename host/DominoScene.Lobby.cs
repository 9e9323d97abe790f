using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The lobby's uGUI screen: LobbyController with its tabs and tab pages, the first-start login,
    /// the profile, the lobby's messages and the free-coins banner.
    /// </summary>
    public static partial class DominoScene
    {
        static readonly string[] tabs = { "main", "shop", "score", "account", "settings", "friends", "quit" };

        static void BuildLobby()
        {
            GameObject lobbyObject = UiNode("Lobby", canvas);
            lobbyObject.Add<UniversalAssigner>(a =>
            {
                a.nameEventShow = "on_lobby_show";
                a.nameEventHide = "on_lobby_hide";
                a.nameEventDo = "on_lobby";
            });
            LobbyController lobby = lobbyObject.Add<LobbyController>(l => l.timeCurtain = 0.3f);
            Fill(lobby, "canvas", "curtain");
            Transform content = lobby.canvas.transform;
            lobby.backgroundContent = Child<Image>(content, "Background");

            lobby.buttons = Array.ConvertAll(tabs, name => Tab(content, name));

            LoginGameComponent login = Page<LoginGameComponent>(content, "Login", "login");
            login.buttonVk = AccountButton(login.transform, "vkontakte");
            login.buttonFb = AccountButton(login.transform, "facebook");
            login.buttonGuest = AccountButton(login.transform, "guest");

            MainLobbyComponent mainLobby = Page<MainLobbyComponent>(content, "MainLobby", "main");
            Button(mainLobby.transform, "single", () => mainLobby.OnClickButton("single"));
            Button(mainLobby.transform, "multi", () => mainLobby.OnClickButton("multi"));
            Button(mainLobby.transform, "friends", () => mainLobby.OnClickButton("friends"));

            lobby.components = new LobbyComponent[] { login, mainLobby };

            ProfileLobbyComponent profile = Page<ProfileLobbyComponent>(content, "Profile", "profile", "on_profile_show", "on_profile_hide");
            Fill(profile, "textName", "textBalance", "imageAvatar");

            // The messages sit beside the lobby's content, so that they hide themselves at start
            // even though the content is switched off.
            MessageLobbyComponent message = UiNode("LobbyMessage", canvas).Add<MessageLobbyComponent>();
            Assigner(message.gameObject, "on_lobby_message_show", "on_lobby_message_hide");
            Fill(message, "textHeader", "textMessage");
            message.button = Button(message.transform, "message_ok", message.OnClick);

            lobby.messageWait = UiNode("MessageWait", canvas).Add<MessageUIWaitResponse>();
            Fill(lobby.messageWait, "messageText", "textButton", "animLoader");
            Button(lobby.messageWait.transform, "wait_cancel", () => lobby.messageWait.OnClickButton("cancel"));

            lobby.freeCoinsComponent = FreeCoins(content, "FreeCoins", lobby.OnClickFreeCoins);
        }

        /// <summary>A lobby tab: LobbyButton with its highlight, and the button that calls it.</summary>
        static LobbyButton Tab(Transform parent, string name)
        {
            LobbyButton tab = UiNode(name, parent).Add<LobbyButton>(b =>
            {
                b.nameButton = name;
                b.timeShowing = 0.2f;
            });
            tab.gameObject.Add<Image>();
            tab.gameObject.Add<Button>().onClick.AddListener(tab.OnClickButton);
            tab.imageSelect = Child<Image>(tab.transform, "select");
            tab.childRenderer = new[] { Label(tab.transform, "label", TextManager.GetString(name)).canvasRenderer };
            return tab;
        }

        /// <summary>
        /// A page of the lobby with the assigner that hands its results to the logic and, where
        /// given, the events that show and hide it.
        /// </summary>
        static T Page<T>(Transform parent, string name, string componentName, string show = null, string hide = null, string act = null) where T : LobbyComponent
        {
            T page = UiNode(name, parent).Add<T>(p =>
            {
                p.componentName = componentName;
                p.timeShowing = 0.2f;
            });
            Assigner(page.gameObject, show, hide, act);
            return page;
        }

        static UniversalAssigner Assigner(GameObject go, string show, string hide = null, string act = null)
        {
            return go.Add<UniversalAssigner>(a =>
            {
                a.nameEventShow = show;
                a.nameEventHide = hide;
                a.nameEventDo = act;
            });
        }

        /// <summary>A sign-in button whose UI Button calls AccountButton.OnClickButton.</summary>
        static AccountButton AccountButton(Transform parent, string name)
        {
            AccountButton account = UiNode(name, parent).Add<AccountButton>(b => b.buttonName = name);
            account.currentButton = account.gameObject.Add<Button>();
            account.gameObject.Add<Image>();
            account.currentButton.onClick.AddListener(account.OnClickButton);
            account.currentTextButton = Label(account.transform, "label");
            return account;
        }

        /// <summary>The free-coins banner that slides between its hidden and shown places.</summary>
        static FreeCoinsComponent FreeCoins(Transform parent, string name, Action onClick)
        {
            GameObject banner = UiNode(name, parent);
            FreeCoinsComponent freeCoins = banner.Add<FreeCoinsComponent>(f =>
            {
                f.flareSpeed = 1;
                f.flarePause = 5;
                f.showingTime = 0.3f;
            });
            freeCoins.smooth = banner.Add<SmoothMovement>();
            Fill(freeCoins, "imageFlare", "positionLeft", "positionRight", "positionShow", "positionHide");
            freeCoins.positionHide.localPosition = new Vector3(0, -2000, 0);
            Button(banner.transform, "free_coins", onClick);
            Label(banner.transform, "label", TextManager.GetString("get_free_coins"));
            return freeCoins;
        }
    }
}
