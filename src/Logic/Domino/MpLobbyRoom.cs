/*
 * Runs the waiting room of a multiplayer match, from creating or joining a room until the server
 * starts the game. Socket responses, split on '|', fill the shared Controller.Room with size,
 * occupancy, names, avatars and ready flags, and the room is redrawn after each. A game-start
 * response hands the raw data to mp_initializer. Cancelling takes two steps: the first leaves the
 * room or logs out and clears Controller.Room, so later room responses are skipped, and a second
 * cancel disconnects outright. After a rematch the kept room is reused and readiness is sent at
 * once.
 */
using System;

namespace Logic.Domino
{
    public class MpLobbyRoom : DominoUnityLogicAdvanced
    {
        /// <summary>
        /// Set by the first cancel; while it is set, another cancel leaves for the lobby and a game
        /// start is ignored.
        /// </summary>
        private bool waitForDisconnect;
        /// <summary>
        /// Chooses room_exit over logout when cancelling.
        /// </summary>
        private bool pressReady;

        public override void OnEnter(params object[] args)
        {
            waitForDisconnect = false;
            pressReady = false;
            // Other first arguments, such as create or join, go to OnEnterDefault.
            if (args[0] as string == "game_over")
            {
                OnEnterGameOver(args, Controller.Room);
            }
            else OnEnterDefault(args);
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "escape":
                case "cancel":
                    Cancel();
                    break;
                case "ok":
                    Ready();
                    break;
            }
        }

        public override void Socket(params object[] args)
        {
            switch (args[1] as string)
            {
                case "response":
                    SocketResponse(args[2] as string);
                    break;
                case "disconnect":
                    break;
                case "connected":
                    SocketConnected();
                    break;
                case "connecting":
                    break;
            }
        }

        private void OnEnterGameOver(object[] args, RoomData room)
        {
            // The previous game's ready flags are cleared so the room starts with nobody ready.
            for (var ix = 0; ix < room.Ready.Length; ix++) room.Ready[ix] = false;
            DoGlobalEvent("on_mp_lobby_show", "main_screen");
            DoGlobalEvent("on_mp_lobby", "message", "hide");
            DoGlobalEvent("on_mp_lobby", "select_room", room, "wait");
            DoGlobalEvent("on_curtain_fore", 1f, 0f);
            // Replays the socket state cached by the game-over state.
            if (args[1] != null) Socket(args[1] as object[]);
            DoGlobalEvent("on_socket_queue", false);
            DoGlobalEvent("on_socket", "reset");
            // Readiness is sent right away, without the ok button.
            DoGlobalEvent("on_socket", "ready", room.MyIndex);
        }

        private void OnEnterDefault(object[] args)
        {
            if (args[0] as string == "create")
            {
                DoGlobalEvent("on_socket", "room_create", Controller.Room);
                DoGlobalEvent("on_mp_lobby", "main_screen");
            }
            else if (args[0] as string == "join")
            {
                var room = Controller.Room;
                DoGlobalEvent("on_socket", "room_join", room.Id, room.Address, room.NameServer);
            }
            // Shown for every kind of entry, including unrecognised ones.
            DoGlobalEvent("on_mp_lobby", "message", TextManager.GetString("messageWaitForConnectionGame"));
        }

        private void Ready()
        {
            pressReady = true;
            DoGlobalEvent("on_socket", "reset");
            DoGlobalEvent("on_socket", "ready", Controller.Room.MyIndex);
        }

        private void Cancel()
        {
            if (waitForDisconnect)
            {
                DoGlobalEvent("on_socket_disconnect");
                DoGlobalEvent("on_mp_lobby_hide");
                SetActiveLogic("lobby");
                return;
            }
            if (pressReady)
            {
                DoGlobalEvent("on_socket", "room_exit");
            }
            else DoGlobalEvent("on_socket", "logout");
            DoGlobalEvent("on_mp_lobby", "message", TextManager.GetString("messageReconnectToMasterServer"));
            DoGlobalEvent("on_mp_lobby", "main_screen");
            waitForDisconnect = true;
            // With the room cleared, SocketConnected goes Back and the room handlers below skip
            // their updates.
            Controller.Room = null;
        }

        private void SocketConnected()
        {
            if (Controller.Room != null)
            {
                DoGlobalEvent("on_mp_lobby", "message", "hide");
                DoGlobalEvent("on_mp_lobby", "select_room", Controller.Room, "filling");
            }
            else Back();
        }

        private void SocketResponse(string data)
        {
            var typeRes = data.Split('|');
            var room = Controller.Room;
            // On failure OnSocketCreate returns null, so the checks below see no room;
            // Controller.Room itself is not changed there.
            if (typeRes[0] == "1") room = OnSocketCreate(typeRes, room);
            if (typeRes[0] == "3")
            {
                Back();
            }
            if (typeRes[0] == "4" || typeRes[0]=="9")
            {
                if (typeRes[1] == "0")
                {
                    Back();
                    DoGlobalEvent("on_mp_lobby", "main_screen");
                }
            }
            if (typeRes[0] == "5")
            {
                DoGlobalEvent("on_socket", "logout");
            }
            // A null room (the player cancelled, or creation failed) is skipped: the handlers read it.
            if (typeRes[0] == "52" && typeRes[1] == "1" && room != null) OnSocketRoomCreate(typeRes, room);
            if (typeRes[0] == "53" && typeRes[1] == "1" && room != null) OnSocketRoomFilling(typeRes, room);
            if (typeRes[0] == "57" && typeRes[1] == "1" && room != null) OnSocketRoomCompleted(typeRes, room);
            if (typeRes[0] == "60" && typeRes[1] == "1" && room != null) OnSocketReady(typeRes, room);
            if (typeRes[0] == "30" && typeRes[1] == "1") OnSocketGameInitialization(data);
        }

        private RoomData OnSocketCreate(string[] args, RoomData room)
        {
            if (args[1] == "1" && room != null)
            {
                room.Created(args);
                DoGlobalEvent("on_socket", "room_connect", room.Id, room.Address, room.NameServer);
                DoGlobalEvent("on_mp_lobby", "message", TextManager.GetString("messageConnectToCreateRoom"));
            }
            else
            {
                Back();
                room = null;
            }
            return room;
        }

        private void OnSocketRoomCreate(string[] args, RoomData room)
        {
            // Fields 2 to 6 hold occupancy, size, own index, and then comma-separated names and
            // avatars; the ready flags start all false, one per seat.
            room.RoomFilled = int.Parse(args[2]);
            room.RoomSize = int.Parse(args[3]);
            room.MyIndex = int.Parse(args[4]);
            room.Ready = new bool[room.RoomSize];
            room.UserNames = args[5].Split(',');
            room.UserAvatars = args[6].Split(',');
            DoGlobalEvent("on_mp_lobby", "select_room", room, "filling");
        }

        private void OnSocketRoomFilling(string[] args, RoomData room)
        {
            room.MyIndex = int.Parse(args[2]);
            var userId = int.Parse(args[3]);
            room.RoomSize = int.Parse(args[4]);
			room.RoomFilled = int.Parse(args[5]);
            // Example: a size of 4 with 4 reported gives 3, while a one-seat room keeps 1.
            if (room.RoomFilled > 1 && room.RoomSize == room.RoomFilled) --room.RoomFilled;
            // userId must be a valid seat; that seat's name and avatar are blanked before the
            // redraw.
            room.UserAvatars[userId] = string.Empty;
            room.UserNames[userId] = string.Empty;
            DoGlobalEvent("on_mp_lobby", "select_room", room, "filling");
        }

        private void OnSocketRoomCompleted(string[] args, RoomData room)
        {
            room.ReadyWait = int.Parse(args[5]);
            room.UserNames = args[3].Split(',');
            DoGlobalEvent("on_mp_lobby", "select_room", room, "wait");
        }

        private void OnSocketReady(string[] args, RoomData room)
        {
            // Field 3 holds one character per seat, so "1010" in a four-seat room marks seats 0
            // and 2 ready; it needs at least as many characters as there are seats.
            for (var ix = 0; ix < room.Ready.Length; ix++) room.Ready[ix] = args[3][ix] == '1';
            DoGlobalEvent("on_mp_lobby", "select_room", room, "ready");
        }

        private void OnSocketGameInitialization(string data)
        {
            // After a cancel the game is not started, even if the server starts one.
            if (waitForDisconnect) return;
            DoGlobalEvent("on_mp_lobby_hide");
            SetActiveLogic("mp_initializer", data);
            DoGlobalEvent("on_curtain_back", 0f, 0f);
            DoGlobalEvent("on_curtain_fore", 0.6f, 0f);
        }

        private void Back()
        {
            // mp_lobby with "room" reconnects to the master server.
            SetActiveLogic("mp_lobby", "room");
        }
    }
}
