/*
 * Builds the lobby screen from code, under the scene's canvas. BuildLobby makes the Lobby node
 * with its event assigner and LobbyController, then hangs the tabs, pages, popups and banner under
 * the controller's canvas and stores most of them in controller fields. Each helper follows one
 * pattern: it creates a node, adds the component with its start values through Add's callback,
 * fills the named child references, wires the buttons to the component's own handlers and returns
 * the component to the caller. Besides the Lobby node, only the lobby message and the wait popup
 * sit directly on the scene canvas.
 */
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
        /// <summary>
        /// The tab names, in button order. Each one becomes a node name, the LobbyButton's
        /// nameButton and the key of its label text; the main, score, account, settings, friends
        /// and quit pages use the same strings as their componentName.
        /// </summary>
        static readonly string[] tabs = { "main", "shop", "score", "account", "settings", "friends", "quit" };

        /// <summary>
        /// Fills LobbyController's buttons, components, messageWait and freeCoinsComponent; the
        /// profile and the lobby message are built here but kept in no controller field.
        /// </summary>
        static void BuildLobby()
        {
            GameObject lobbyObject = UiNode("Lobby", canvas);
            // The lobby's own show, hide and do events, set inline the same way Assigner sets them
            // for the pages.
            lobbyObject.Add<UniversalAssigner>(a =>
            {
                a.nameEventShow = "on_lobby_show";
                a.nameEventHide = "on_lobby_hide";
                a.nameEventDo = "on_lobby";
            });
            LobbyController lobby = lobbyObject.Add<LobbyController>(l => l.timeCurtain = 0.3f);
            // Fill runs before lobby.canvas is read on the next line, which makes its transform
            // the parent of everything below.
            Fill(lobby, "canvas", "curtain");
            Transform content = lobby.canvas.transform;
            lobby.backgroundContent = Child<Image>(content, "Background");

            // ConvertAll keeps the order of tabs, so buttons[i] is the tab named tabs[i]; for
            // example buttons[1] is "shop".
            lobby.buttons = Array.ConvertAll(tabs, name => Tab(content, name));

            // The first-start login page gets no event names; its three buttons are vkontakte,
            // facebook and guest, while the account page has google in place of guest.
            LoginGameComponent login = Page<LoginGameComponent>(content, "Login", "login");
            login.buttonVk = AccountButton(login.transform, "vkontakte");
            login.buttonFb = AccountButton(login.transform, "facebook");
            login.buttonGuest = AccountButton(login.transform, "guest");

            // Each button passes its own node name to OnClickButton, so one handler serves all
            // three.
            MainLobbyComponent mainLobby = Page<MainLobbyComponent>(content, "MainLobby", "main");
            Button(mainLobby.transform, "single", () => mainLobby.OnClickButton("single"));
            Button(mainLobby.transform, "multi", () => mainLobby.OnClickButton("multi"));
            Button(mainLobby.transform, "friends", () => mainLobby.OnClickButton("friends"));

            // Nine pages, login first; Friends and Quit are plain LobbyComponents with nothing
            // inside but their assigner, and daily is listed although it has no entry in tabs.
            lobby.components = new LobbyComponent[]
            {
                login, mainLobby, ScorePage(content), AccountPage(content), SettingsPage(content), DailyPage(content),
                Page<LobbyComponent>(content, "Friends", "friends"), ShopPage(content), Page<LobbyComponent>(content, "Quit", "quit")
            };

            // The profile gets its own show and hide events but is not in components.
            ProfileLobbyComponent profile = Page<ProfileLobbyComponent>(content, "Profile", "profile", "on_profile_show", "on_profile_hide");
            Fill(profile, "textName", "textBalance", "imageAvatar");

            // The messages sit beside the lobby's content, so that they hide themselves at start
            // even though the content is switched off.
            MessageLobbyComponent message = UiNode("LobbyMessage", canvas).Add<MessageLobbyComponent>();
            // Only show and hide are named; the do event stays null.
            Assigner(message.gameObject, "on_lobby_message_show", "on_lobby_message_hide");
            Fill(message, "textHeader", "textMessage");
            // The OK button calls message.OnClick directly and is also kept in message.button.
            message.button = Button(message.transform, "message_ok", message.OnClick);

            // The wait popup also sits on the scene canvas; its cancel button passes "cancel" to
            // OnClickButton.
            lobby.messageWait = UiNode("MessageWait", canvas).Add<MessageUIWaitResponse>();
            Fill(lobby.messageWait, "messageText", "textButton", "animLoader");
            Button(lobby.messageWait.transform, "wait_cancel", () => lobby.messageWait.OnClickButton("cancel"));

            // Unlike the popups, the banner goes under the lobby content; its button calls
            // lobby.OnClickFreeCoins.
            lobby.freeCoinsComponent = FreeCoins(content, "FreeCoins", lobby.OnClickFreeCoins);
        }

        /// <summary>A lobby tab: LobbyButton with its highlight, and the button that calls it.</summary>
        static LobbyButton Tab(Transform parent, string name, string text = null)
        {
            // Sets nameButton to the node name and a showing time of 0.2; the component handles
            // its own click through the Button added below.
            LobbyButton tab = UiNode(name, parent).Add<LobbyButton>(b =>
            {
                b.nameButton = name;
                b.timeShowing = 0.2f;
            });
            tab.gameObject.Add<Image>();
            tab.gameObject.Add<Button>().onClick.AddListener(tab.OnClickButton);
            // The highlight is a separate child Image named select, kept in imageSelect.
            tab.imageSelect = Child<Image>(tab.transform, "select");
            // The label text is looked up through TextManager under text when given, else under
            // name: Tab(content, "shop") asks for "shop", and the daily collect tab asks for
            // "TAKE!". childRenderer holds only that label's CanvasRenderer.
            tab.childRenderer = new[] { Label(tab.transform, "label", TextManager.GetString(text ?? name)).canvasRenderer };
            return tab;
        }

        /// <summary>
        /// The score tab: the local table of wins and losses, a row for each game of
        /// SettigsGame.nameGameKey, and the leaderboard with its loader.
        /// </summary>
        static ScoreLobbyComponent ScorePage(Transform parent)
        {
            // Sets componentName "score" and a showing time of 0.2, as Page does, but adds a
            // ScoreboardAssigner in place of a UniversalAssigner.
            ScoreLobbyComponent score = UiNode("Score", parent).Add<ScoreLobbyComponent>(p =>
            {
                p.componentName = "score";
                p.timeShowing = 0.2f;
            });
            score.gameObject.Add<ScoreboardAssigner>();
            // One scoreboard row for each entry of Domino.SettigsGame.nameGameKey, so a new game
            // key means a new row; each row then gets its six named parts filled.
            FillArray(score, "scoreboardItem", Domino.SettigsGame.nameGameKey.Length, 0, -40);
            foreach (ScoreboardLobbyItems row in score.scoreboardItem)
            {
                Fill(row, "textName", "textWin", "textLose", "textTotal", "imageLose", "imageWin");
            }

            // The chained assignment stores the leaderboard in score.leaderboard and keeps a local
            // for the setup below; it sits 320 to the right.
            LeaderboardLobby leaderboard = score.leaderboard = Child<LeaderboardLobby>(score.transform, "leaderboard", 320, 0);
            leaderboard.colorDefault = Color.white;
            leaderboard.colorSelect = Color.yellow;
            leaderboard.loader = Child<AnimationStepRotation>(leaderboard.transform, "loader");
            // alphaZ -30 and deltaTime 0.1 are the same values as the other loaders built here.
            leaderboard.loader.alphaZ = -30;
            leaderboard.loader.deltaTime = 0.1f;
            // items, names and scores are parallel arrays of rows entries, all indexed alike; row
            // i sits at y = -40 * i, so row 0 is at 0 and row 7 at -280.
            const int rows = 8;
            leaderboard.items = new GameObject[rows];
            leaderboard.names = new Text[rows];
            leaderboard.scores = new Text[rows];
            for (int i = 0; i < rows; i++)
            {
                leaderboard.items[i] = Child<Transform>(leaderboard.transform, "leader" + i, 0, -40 * i).gameObject;
                leaderboard.names[i] = Label(leaderboard.items[i].transform, "leaderName");
                leaderboard.scores[i] = Label(leaderboard.items[i].transform, "leaderScore");
            }
            return score;
        }

        /// <summary>The account tab: a sign-in (or sign-out) button for each service.</summary>
        static AccountLobbyComponent AccountPage(Transform parent)
        {
            // Only the do event on_account is named, and show and hide stay null. The third
            // button, google, is stored in buttonGPGS.
            AccountLobbyComponent account = Page<AccountLobbyComponent>(parent, "Account", "account", null, null, "on_account");
            account.buttonVk = AccountButton(account.transform, "vkontakte");
            account.buttonFb = AccountButton(account.transform, "facebook");
            account.buttonGPGS = AccountButton(account.transform, "google");
            return account;
        }

        /// <summary>
        /// The settings tab: the sound and backlight switches, the move type and the bone styles
        /// (the styles that BoneGenerator and SettingsLobbyComponent name), each wired as the
        /// inspector wires its button.
        /// </summary>
        static SettingsLobbyComponent SettingsPage(Transform parent)
        {
            SettingsLobbyComponent settings = Page<SettingsLobbyComponent>(parent, "Settings", "settings");
            // The lambda reads settings.switchSound when clicked, not when built, so it works even
            // though the field is assigned only once Switch returns.
            settings.switchSound = Switch(settings.transform, "sound", () => settings.switchSound.OnClickButton());
            settings.switchBacklight = Switch(settings.transform, "backlight", () => settings.switchBacklight.OnClickButton());
            Fill(settings, "textStateSound", "textStateBacklight", "imageDragAndDrop", "imageDoubleClick", "selectorBox");
            Button(settings.transform, "move_type", settings.OnClickMoveType);
            // ConvertAll keeps the order default, red, black in boneTypes; each button is named
            // "bone_" plus its style and passes that style to OnClickBox, so the red one calls
            // OnClickBox("red"). Each lambda captures its own type parameter.
            settings.boneTypes = Array.ConvertAll(new[] { "default", "red", "black" },
                type => Button(settings.transform, "bone_" + type, () => settings.OnClickBox(type)).transform);
            return settings;
        }

        /// <summary>A switch whose UI button calls its OnClickButton.</summary>
        static SwitchBoxUIComponent Switch(Transform parent, string name, Action onClick)
        {
            // The switch is added to the Button's own object, so one node carries both the click
            // and the switch; Fill comes before the positions are set on the filled transforms.
            SwitchBoxUIComponent box = Button(parent, name, onClick).gameObject.Add<SwitchBoxUIComponent>();
            Fill(box, "positionOn", "positionOff", "handle", "lightPoint");
            // On sits 20 to the right and off 20 to the left.
            box.positionOn.localPosition = new Vector3(20, 0, 0);
            box.positionOff.localPosition = new Vector3(-20, 0, 0);
            return box;
        }

        /// <summary>
        /// The daily bonus: the strip of seven days with their sprite sets, the mark of today and the
        /// collect button.
        /// </summary>
        static DailyBonusComponent DailyPage(Transform parent)
        {
            // Only the do event on_daily is named. The seven day items follow, placed by FillArray
            // with a step of 160.
            DailyBonusComponent daily = Page<DailyBonusComponent>(parent, "Daily", "daily", null, null, "on_daily");
            FillArray(daily, "dailyItems", 7, 160);
            foreach (DailyBonusItem item in daily.dailyItems)
            {
                // Every item moves the same 480 to the left, three steps of 160, so the spacing
                // between the days is kept.
                item.transform.localPosition -= new Vector3(480, 0, 0);
                Fill(item, "headerText", "backLeft", "backRight");
                // Each day gets three past and three future sprites, each a fresh blank sprite
                // from Sprites.
                item.past = Sprites(3);
                item.future = Sprites(3);
            }
            // Only the two ends are flagged, as first and last.
            daily.dailyItems[0].first = true;
            daily.dailyItems[6].last = true;
            daily.selectItem = Child<DailyBonusSelect>(daily.transform, "selectItem");
            Fill(daily.selectItem, "backLeft", "backRight");
            daily.selectItem.present = Sprites(3);
            // positionLeft and positionRight are filled here and then set from the ends' places,
            // which already include the 480 shift.
            Fill(daily, "positionLeft", "positionRight");
            // The whole strip fits on the screen, so its ends are its limits and it never shifts.
            daily.positionLeft.localPosition = daily.dailyItems[0].transform.localPosition;
            daily.positionRight.localPosition = daily.dailyItems[6].transform.localPosition;
            // The collect button is a LobbyButton built by Tab, with TAKE! as its text key, placed
            // at y = -200.
            daily.buttonCollect = Tab(daily.transform, "collect", "TAKE!");
            daily.buttonCollect.transform.localPosition = new Vector3(0, -200, 0);
            return daily;
        }

        /// <summary>
        /// Makes count sprites, each on its own new blank 64 by 64 texture, covering the whole
        /// texture with a centred pivot; a count of 0 gives an empty array.
        /// </summary>
        static Sprite[] Sprites(int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            return sprites;
        }

        /// <summary>
        /// A page of the lobby with the assigner that hands its results to the logic and, where
        /// given, the events that show and hide it.
        /// </summary>
        static T Page<T>(Transform parent, string name, string componentName, string show = null, string hide = null, string act = null) where T : LobbyComponent
        {
            // Every page gets its componentName, a showing time of 0.2 and a UniversalAssigner,
            // even when all three event names are null, as for MainLobby.
            T page = UiNode(name, parent).Add<T>(p =>
            {
                p.componentName = componentName;
                p.timeShowing = 0.2f;
            });
            Assigner(page.gameObject, show, hide, act);
            return page;
        }

        /// <summary>
        /// Adds a UniversalAssigner with the three event names, leaving any name that is not given
        /// null, and returns it; only show must be passed.
        /// </summary>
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
            // buttonName is the node name; the Button is kept in currentButton and calls the
            // component's own OnClickButton.
            AccountButton account = UiNode(name, parent).Add<AccountButton>(b => b.buttonName = name);
            account.currentButton = account.gameObject.Add<Button>();
            account.gameObject.Add<Image>();
            account.currentButton.onClick.AddListener(account.OnClickButton);
            // The label is created without a text.
            account.currentTextButton = Label(account.transform, "label");
            return account;
        }

        /// <summary>The free-coins banner that slides between its hidden and shown places.</summary>
        static FreeCoinsComponent FreeCoins(Transform parent, string name, Action onClick)
        {
            // Flare speed 1, flare pause 5 and showing time 0.3 are set through Add's callback;
            // SmoothMovement sits on the same node and is kept in smooth.
            GameObject banner = UiNode(name, parent);
            FreeCoinsComponent freeCoins = banner.Add<FreeCoinsComponent>(f =>
            {
                f.flareSpeed = 1;
                f.flarePause = 5;
                f.showingTime = 0.3f;
            });
            freeCoins.smooth = banner.Add<SmoothMovement>();
            Fill(freeCoins, "imageFlare", "positionLeft", "positionRight", "positionShow", "positionHide");
            // The hidden place is 2000 below the node's origin; positionShow keeps what Fill gave
            // it, and the multiplayer lobby moves it afterwards.
            freeCoins.positionHide.localPosition = new Vector3(0, -2000, 0);
            Button(banner.transform, "free_coins", onClick);
            // The label text is looked up through TextManager under the key "Get Free Chips".
            Label(banner.transform, "label", TextManager.GetString("Get Free Chips"));
            return freeCoins;
        }
    }
}
