/*
 * Builds the online side of the scene. BuildMultiplayer first registers GameServer as
 * PhotonPeer.Server. It then creates a root Photon node with the socket-event assigner and
 * PhotonController, and the multiplayer lobby under the scene canvas: header, escape and balance
 * buttons, the filter panel, its preview, the room list, the room view, a waiting message and the
 * free-coins banner. It ends with the game message popup. The arrays mpGames, mpPlayers, mpLimits
 * and mpBets set how many buttons each option row gets and their node names; each loop stores a
 * button's Image and label at the same index its click passes back.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The multiplayer lobby and the game server's client (PhotonController), with the game
    /// server's stand-in registered behind the Photon library's; what only the online game adds
    /// to the game screen: its message and the chat inset of the in-game menu.
    /// </summary>
    public static partial class DominoScene
    {
        /// <summary>
        /// Three games. The count sizes the filter's game buttons, images and labels and the
        /// preview's icons and name labels, and the button at index i calls OnClickGame(i).
        /// </summary>
        static readonly string[] mpGames = { "draw", "block", "muggins" };

        /// <summary>
        /// Player counts: the nodes become players_2, players_3 and players_4, and a click passes
        /// the index, not the count, so players_4 calls OnClickPlayer(2).
        /// </summary>
        static readonly int[] mpPlayers = { 2, 3, 4 };

        /// <summary>
        /// Points to win: nodes limit_25 to limit_200, four buttons 100 apart from x = -150 to 150.
        /// </summary>
        static readonly int[] mpLimits = { 25, 50, 100, 200 };

        /// <summary>
        /// Nine bets, one scale point each, placed 80 apart from x = -320 (bet_25) to 320
        /// (bet_10000).
        /// </summary>
        static readonly int[] mpBets = { 25, 50, 100, 250, 500, 1000, 2500, 5000, 10000 };

        /// <summary>
        /// The dark text is the colour for selected, enabled or ready text and the light text for
        /// unselected or disabled text, across the filters, bet scale, room list and room view.
        /// </summary>
        static readonly Color darkText = new Color(0.1f, 0.1f, 0.1f), lightText = new Color(0.6f, 0.6f, 0.6f);

        /// <summary>
        /// Fills MpLobbyComponent's header, balance label, filters, preview, rooms, roomConnect,
        /// message and freeCoinsComponent.
        /// </summary>
        static void BuildMultiplayer()
        {
            // The server is registered before the PhotonController is added below.
            PhotonPeer.Server = new GameServer();

            // A null parent keeps the Photon node outside the UI canvas.
            GameObject photon = Node("Photon", null);
            // The socket connect and disconnect events are the show and hide names, and on_socket
            // is the do event.
            photon.Add<PhotonAssigner>(a =>
            {
                a.nameEventShow = "on_socket_connect";
                a.nameEventHide = "on_socket_disconnect";
                a.nameEventDo = "on_socket";
            });
            photon.Add<PhotonController>();

            GameObject lobbyObject = UiNode("MpLobby", canvas);
            // Unlike BuildLobby, the lobby's events go through the Assigner helper, with show,
            // hide and do all named.
            Assigner(lobbyObject, "on_mp_lobby_show", "on_mp_lobby_hide", "on_mp_lobby");
            MpLobbyComponent lobby = lobbyObject.Add<MpLobbyComponent>(l => l.timeCurtain = 0.3f);
            // Fill runs before lobby.canvas is read on the next line to get content.
            Fill(lobby, "canvas", "curtain");
            Transform content = lobby.canvas.transform;
            lobby.textHeader = Label(content, "header");
            lobby.textHeader.transform.localPosition = new Vector3(0, 320, 0);
            // Escape sits at the top left, at (-560, 320); the filter panel's cancel button sends
            // the same "escape".
            Button(content, "escape", () => lobby.OnClickButton("escape")).transform.localPosition = new Vector3(-560, 320, 0);
            // The balance button at the top right also carries the balance label as its child.
            Button balance = Button(content, "balance", () => lobby.OnClickButton("balance"));
            balance.transform.localPosition = new Vector3(540, 320, 0);
            lobby.textBalance = Label(balance.transform, "textBalance");

            // The order matters: MpPreview writes textNameGamePreview into lobby.filters, so
            // MpFilters has to run first.
            lobby.filters = MpFilters(content, lobby);
            lobby.preview = MpPreview(content, lobby);
            lobby.rooms = MpRooms(content, lobby);
            // Unlike the three builders above, the room view takes no lobby; its buttons call the
            // room's own OnClickButton.
            lobby.roomConnect = MpRoomConnect(content);

            // The waiting message has a text and a spinner 40 above its centre, with the same
            // loader settings as elsewhere.
            lobby.message = UiNode("Message", content).Add<MpLobbyMessage>();
            lobby.message.textMessage = Label(lobby.message.transform, "textMessage");
            lobby.message.animationRotate = Child<AnimationStepRotation>(lobby.message.transform, "spinner", 0, 40);
            lobby.message.animationRotate.deltaTime = 0.1f;
            lobby.message.animationRotate.alphaZ = -30;

            lobby.freeCoinsComponent = FreeCoins(content, "FreeCoins", lobby.OnClickFreeCoins);
            // FreeCoins has already filled positionShow; this moves it to y = -330 for the
            // multiplayer lobby only.
            lobby.freeCoinsComponent.positionShow.localPosition = new Vector3(0, -330, 0);

            BuildGameMessage();
        }

        /// <summary>
        /// The online game's message (on_message_show with a MessageData): the connection lost, the
        /// room gone. Its button, message, answers the state that waits for it (mp_disconnect).
        /// </summary>
        static void BuildGameMessage()
        {
            // The popup's button is named message, so clicking it calls OnClickButton("message");
            // no do event is named.
            Popup("GameMessage", "on_message_show", "on_message_hide", "message");
        }

        /// <summary>
        /// A popup (MessageUIWaitResponse) shown and hidden by the events, with a text and one button
        /// that answers the state with its name.
        /// </summary>
        static MessageUIWaitResponse Popup(string name, string show, string hide, string button)
        {
            // The popup goes on the scene canvas with a showing time of 0.2; its text sits 40
            // above the centre and its loader 100 above.
            MessageUIWaitResponse popup = UiNode(name, canvas).Add<MessageUIWaitResponse>(m => m.timeShowing = 0.2f);
            Assigner(popup.gameObject, show, hide);
            popup.messageText = Label(popup.transform, "text");
            popup.messageText.transform.localPosition = new Vector3(0, 40, 0);
            // One expression builds the button, wires its click to pass the button's own name and
            // keeps the label under it as textButton: Popup(..., "message") gives a node named
            // message that calls OnClickButton("message").
            popup.textButton = Label(Button(popup.transform, button, () => popup.OnClickButton(button)).transform, "label");
            // With configures the loader after it is created and returns it, so it can be assigned
            // in one expression.
            popup.animLoader = Child<AnimationStepRotation>(popup.transform, "loader", 0, 100).With(r =>
            {
                r.alphaZ = -30;
                r.deltaTime = 0.1f;
            });
            return popup;
        }

        /// <summary>
        /// The in-game menu's chat inset (its tab shows in online games): the messages, which the
        /// chat copies from its two bubbles (own and others'), the input field, send and close; the
        /// mark on the tab tells of a message that came while the chat was closed.
        /// </summary>
        static ChatController Chat(Transform panel, Transform tab)
        {
            // The chat lives under the given panel, but its new-message mark goes under the tab,
            // and only the mark's GameObject is kept.
            GameObject chatObject = Node("Chat", panel);
            chatObject.Add<ChatUIAssigner>();
            ChatController chat = chatObject.Add<ChatController>(c => c.nameInset = "chat");
            chat.imageNewMessage = WorldSprite(tab, "new", 0.45f, 0.3f, new Vector3(0.2f, 0.2f, 0), -0.01f).gameObject;
            // The chat's UI has its own Canvas scaled by 0.01, so 100 canvas units make one unit
            // of the panel: send, at x = 400, lies 4 units to the right.
            GameObject chatCanvas = UiNode("ChatCanvas", chat.transform);
            chatCanvas.Add<Canvas>();
            chatCanvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            Transform messages = Child<RectTransform>(chatCanvas.transform, "messages", 0, 100);
            // The two bubble templates, own and others', go under the messages container 100
            // above; ChatItem hides both at start.
            chat.itemMy = ChatItem(messages, "my");
            chat.itemOponent = ChatItem(messages, "their");
            // Input and send share the row y = -250, with the input at x = -100 and send at 400;
            // close sits below them at -350.
            chat.inputField = Child<InputField>(chatCanvas.transform, "input", -100, -250);
            chat.inputField.gameObject.Add<Image>();
            Button(chatCanvas.transform, "send", chat.OnClickSend).transform.localPosition = new Vector3(400, -250, 0);
            Button(chatCanvas.transform, "close", chat.OnClickClose).transform.localPosition = new Vector3(0, -350, 0);
            return chat;
        }

        /// <summary>
        /// Puts the sender name on top and the message 40 below; the item is switched off, so it is
        /// seen only through the copies.
        /// </summary>
        static ChatUIItem ChatItem(Transform parent, string name)
        {
            ChatUIItem item = Child<ChatUIItem>(parent, name);
            item.textSender = Label(item.transform, "sender");
            item.textMessage = Label(item.transform, "text");
            item.textMessage.transform.localPosition = new Vector3(0, -40, 0);
            item.gameObject.SetActive(false);
            return item;
        }

        /// <summary>
        /// The filter panel (select: several of each) that also sets up a new room (create: one of
        /// each and a bet): games, players, points to win, the bet scale, reset, cancel, apply.
        /// </summary>
        static MpLobbyFilters MpFilters(Transform parent, MpLobbyComponent lobby)
        {
            // Three option rows follow, games at y = 200, players at 100 and limits at 0, then the
            // bet scale at -120 and the row of reset, cancel and apply at -260.
            MpLobbyFilters filters = UiNode("Filters", parent).Add<MpLobbyFilters>(f =>
            {
                f.colorDarkText = darkText;
                f.colorLightText = lightText;
            });
            Transform panel = filters.transform;
            filters.imageGameBack = new Image[mpGames.Length];
            filters.imageGames = new Image[mpGames.Length];
            filters.textNameGame = new Text[mpGames.Length];
            for (int i = 0; i < mpGames.Length; i++)
            {
                // Each closure captures its own copy of i; a closure that captured the loop
                // variable would see its final value, 3, after the loop.
                int index = i;
                Button game = Button(panel, mpGames[i], () => filters.OnClickGame(index));
                // Games are 200 apart, at x = -200, 0 and 200.
                game.transform.localPosition = new Vector3(-200 + 200 * i, 200, 0);
                // The button's own Image becomes the game's background, and a child Image named
                // icon holds its picture.
                filters.imageGameBack[i] = game.GetComponent<Image>();
                filters.imageGames[i] = Child<Image>(game.transform, "icon");
                filters.textNameGame[i] = Label(game.transform, "label");
            }
            filters.textHeaderPlayers = Label(panel, "headerPlayers");
            filters.textHeaderPlayers.transform.localPosition = new Vector3(-400, 100, 0);
            filters.imagePlayers = new Image[mpPlayers.Length];
            filters.textPlayers = new Text[mpPlayers.Length];
            for (int i = 0; i < mpPlayers.Length; i++)
            {
                int index = i;
                Button players = Button(panel, "players_" + mpPlayers[i], () => filters.OnClickPlayer(index));
                // The player buttons sit at x = -100, 0 and 100, for two, three and four players.
                players.transform.localPosition = new Vector3(-100 + 100 * i, 100, 0);
                filters.imagePlayers[i] = players.GetComponent<Image>();
                filters.textPlayers[i] = Label(players.transform, "label");
            }
            filters.textHeaderLimit = Label(panel, "headerLimit");
            filters.textHeaderLimit.transform.localPosition = new Vector3(-400, 0, 0);
            filters.imageLimit = new Image[mpLimits.Length];
            filters.textLimit = new Text[mpLimits.Length];
            for (int i = 0; i < mpLimits.Length; i++)
            {
                int index = i;
                Button limit = Button(panel, "limit_" + mpLimits[i], () => filters.OnClickLimit(index));
                limit.transform.localPosition = new Vector3(-150 + 100 * i, 0, 0);
                filters.imageLimit[i] = limit.GetComponent<Image>();
                filters.textLimit[i] = Label(limit.transform, "label");
            }
            filters.textHeaderBets = Label(panel, "headerBets");
            filters.textHeaderBets.transform.localPosition = new Vector3(-400, -120, 0);
            filters.filterBet = MpBets(panel);
            // textBets refers to the same array as filterBet.textValues, so a change to a text is
            // seen through both.
            filters.textBets = filters.filterBet.textValues;

            Button reset = Button(panel, "reset", filters.Reset);
            reset.transform.localPosition = new Vector3(-250, -260, 0);
            filters.textButtonReset = Label(reset.transform, "label");
            // Cancel does the same as the escape button at the top, through
            // lobby.OnClickButton("escape").
            Button cancel = Button(panel, "filter_cancel", () => lobby.OnClickButton("escape"));
            cancel.transform.localPosition = new Vector3(0, -260, 0);
            filters.textButtonCancel = Label(cancel.transform, "label");
            // In the select mode it applies the filter (filter_apply), in the create mode it
            // creates the room (filter_create).
            Button apply = Button(panel, "apply", filters.OnClickApply);
            apply.transform.localPosition = new Vector3(250, -260, 0);
            filters.textButtonApply = Label(apply.transform, "label");
            return filters;
        }

        /// <summary>
        /// The bet scale: a point for each bet (tap one to move the nearer end there), the range's
        /// ends bet_min and bet_max to drag in the select mode and the single bet_point in the
        /// create mode.
        /// </summary>
        static MpLobbyFilterBet MpBets(Transform parent)
        {
            // Selected bet texts are dark and unselected ones light; the scale sits at y = -120 on
            // the panel, the height of the bets header.
            MpLobbyFilterBet bets = UiNode("Bets", parent).Add<MpLobbyFilterBet>(b =>
            {
                b.colorTextSelect = darkText;
                b.colorTextUnselect = lightText;
            });
            bets.transform.localPosition = new Vector3(0, -120, 0);
            bets.points = new Transform[mpBets.Length];
            bets.imagePoints = new Image[mpBets.Length];
            bets.textValues = new Text[mpBets.Length];
            for (int i = 0; i < mpBets.Length; i++)
            {
                // The same per-iteration copy as in MpFilters: bet_25 passes 0 and bet_10000
                // passes 8 to OnClickBet.
                int index = i;
                Button point = Button(bets.transform, "bet_" + mpBets[i], () => bets.OnClickBet(index));
                // x = -320 + 80 * i: index 0 is at -320, index 4 (bet_500) at 0 and index 8 at
                // 320.
                point.transform.localPosition = new Vector3(-320 + 80 * i, 0, 0);
                bets.points[i] = point.transform;
                bets.imagePoints[i] = point.GetComponent<Image>();
                bets.textValues[i] = Label(point.transform, "label");
            }
            // The fill line, then the three handles bet_min, bet_max and bet_point, all built
            // alike by MpBetItem.
            bets.imageFillLine = Child<Image>(bets.transform, "line");
            bets.itemMin = MpBetItem(bets.transform, "bet_min");
            bets.itemMax = MpBetItem(bets.transform, "bet_max");
            bets.itemPoint = MpBetItem(bets.transform, "bet_point");
            return bets;
        }

        static MpLobbyFilterBetItem MpBetItem(Transform parent, string name)
        {
            // The handle starts 30 above the scale's centre and has its own Image; parentRect
            // casts parent to RectTransform, which throws InvalidCastException if parent is a
            // plain Transform.
            MpLobbyFilterBetItem item = Child<MpLobbyFilterBetItem>(parent, name, 0, 30);
            item.gameObject.Add<Image>();
            item.parentRect = (RectTransform)parent;
            return item;
        }

        /// <summary>The chosen filter in short, and the button that opens the filter panel (select).</summary>
        static MpLobbyPrewievFilter MpPreview(Transform parent, MpLobbyComponent lobby)
        {
            MpLobbyPrewievFilter preview = UiNode("Preview", parent).Add<MpLobbyPrewievFilter>();
            Transform panel = preview.transform;
            // The preview sits 240 above the centre; its three label and value pairs are at x =
            // -450, -250 and -50, with each label 20 above and each value 20 below.
            panel.localPosition = new Vector3(0, 240, 0);
            preview.textLabelPlayers = Label(panel, "labelPlayers");
            preview.textLabelPlayers.transform.localPosition = new Vector3(-450, 20, 0);
            preview.textPlayers = Label(panel, "textPlayers");
            preview.textPlayers.transform.localPosition = new Vector3(-450, -20, 0);
            preview.textLabelLimit = Label(panel, "labelLimit");
            preview.textLabelLimit.transform.localPosition = new Vector3(-250, 20, 0);
            preview.textLimit = Label(panel, "textLimit");
            preview.textLimit.transform.localPosition = new Vector3(-250, -20, 0);
            preview.textLabelBets = Label(panel, "labelBets");
            preview.textLabelBets.transform.localPosition = new Vector3(-50, 20, 0);
            preview.textBet = Label(panel, "textBet");
            preview.textBet.transform.localPosition = new Vector3(-50, -20, 0);
            preview.imageGames = new Image[mpGames.Length];
            // These game-name labels belong to the filters, not the preview, so lobby.filters must
            // already exist; there is one per game, sized by mpGames like preview.imageGames.
            lobby.filters.textNameGamePreview = new Text[mpGames.Length];
            for (int i = 0; i < mpGames.Length; i++)
            {
                // The game icons are named game0 to game2 and placed at x = 150, 270 and 390, each
                // holding its name label.
                preview.imageGames[i] = Child<Image>(panel, "game" + i, 150 + 120 * i, 0);
                lobby.filters.textNameGamePreview[i] = Label(preview.imageGames[i].transform, "label");
            }
            // The select button at x = 560 passes "select" to lobby.OnClickButton.
            Button(panel, "select", () => lobby.OnClickButton("select")).transform.localPosition = new Vector3(560, 0, 0);
            return preview;
        }

        /// <summary>The room list: the prototype item that the list copies (tap one to join it) and create_room.</summary>
        static MpLobbyRoom MpRooms(Transform parent, MpLobbyComponent lobby)
        {
            MpLobbyRoom rooms = UiNode("Rooms", parent).Add<MpLobbyRoom>();
            // The list area is 1100 by 400.
            rooms.GetComponent<RectTransform>().sizeDelta = new Vector2(1100, 400);
            rooms.textMessage = Label(rooms.transform, "textMessage");
            rooms.textMessage.transform.localPosition = new Vector3(0, 100, 0);
            // create_room sits at y = -260 and is routed through
            // lobby.OnClickButton("create_room").
            Button create = Button(rooms.transform, "create_room", () => lobby.OnClickButton("create_room"));
            create.transform.localPosition = new Vector3(0, -260, 0);
            rooms.textButtonCreate = Label(create.transform, "label");

            // The single room_join item sits 100 above the centre; its clicks go to the item's own
            // OnClick, and its LayoutElement is kept in layoutElement.
            MpLobbyRoomItem item = Child<MpLobbyRoomItem>(rooms.transform, "room_join", 0, 100);
            item.colorEnable = darkText;
            item.colorDisable = lightText;
            item.gameObject.Add<Image>();
            item.gameObject.Add<Button>().onClick.AddListener(item.OnClick);
            item.layoutElement = item.gameObject.Add<LayoutElement>();
            Fill(item, "textNamePlayer", "textNameGame", "textBet", "textLimit");
            item.textNamePlayer.transform.localPosition = new Vector3(-400, 0, 0);
            item.textNameGame.transform.localPosition = new Vector3(-150, 0, 0);
            item.textBet.transform.localPosition = new Vector3(50, 0, 0);
            item.textLimit.transform.localPosition = new Vector3(200, 0, 0);
            // Four filling marks, 30 apart: four is the largest count in mpPlayers.
            FillArray(item, "roomFilling", 4, 30);
            // The list starts with the template as its only entry.
            rooms.rooms = new List<MpLobbyRoomItem> { item };
            return rooms;
        }

        /// <summary>The room: its game, points to win and bet, a place for each player, ready (ok) and cancel.</summary>
        static MpLobbyRoomConnect MpRoomConnect(Transform parent)
        {
            // colorReady uses the same dark text as colorEnable.
            MpLobbyRoomConnect room = UiNode("RoomConnect", parent).Add<MpLobbyRoomConnect>(r =>
            {
                r.colorEnable = darkText;
                r.colorDisable = lightText;
                r.colorReady = darkText;
            });
            Fill(room, "textNameGame", "textLimit", "textBet");
            room.textNameGame.transform.localPosition = new Vector3(0, 200, 0);
            room.textLimit.transform.localPosition = new Vector3(-100, 150, 0);
            room.textBet.transform.localPosition = new Vector3(100, 150, 0);
            // Four player places, the largest count in mpPlayers, at x = -300, -100, 100 and 300,
            // y = 50.
            room.playersInfo = new MpLobbyRoomPlayerInfo[4];
            for (int i = 0; i < room.playersInfo.Length; i++)
            {
                MpLobbyRoomPlayerInfo player = Child<MpLobbyRoomPlayerInfo>(room.transform, "player" + i, -300 + 200 * i, 50);
                player.colorNormat = darkText;
                player.colorWaitPLayer = lightText;
                Fill(player, "imageAvatar", "playerName", "imageReady");
                room.playersInfo[i] = player;
            }
            // ok and cancel are 300 apart at y = -200; only ok's GameObject is kept, as buttonOk,
            // and both keep their labels.
            Button ok = Button(room.transform, "ok", () => room.OnClickButton("ok"));
            ok.transform.localPosition = new Vector3(-150, -200, 0);
            room.buttonOk = ok.gameObject;
            room.textButtonOk = Label(ok.transform, "label");
            Button cancel = Button(room.transform, "cancel", () => room.OnClickButton("cancel"));
            cancel.transform.localPosition = new Vector3(150, -200, 0);
            room.textButtonCancel = Label(cancel.transform, "label");
            return room;
        }
    }
}
