/*
 * Drives the multiplayer lobby's main screen: it connects to the master server, requests the room
 * list with the saved filter and keeps refreshing it while connected. The first argument chooses
 * the entry: "filter" re-requests rooms, "room" reconnects to the master after leaving a room, and
 * anything else, including no argument, starts from scratch. Joining or creating a room hands
 * control to mp_lobby_room or mp_lobby_filter; a bet larger than the balance goes to appfastbuy
 * instead.
 */
using System;

namespace Logic.Domino
{
    public class MpLobbyMain : DominoUnityLogicAdvanced
    {
        /// <summary>
        /// True only between a connected event and the next disconnect or fresh entry; it gates the
        /// periodic refresh in WaitPause.
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// Filter string reported by the end_filter event and sent with every get_rooms request; it
        /// stays null until that event arrives.
        /// </summary>
        private string filterArgs;

        public override void OnEnter(params object[] args)
        {
            var refreshType = string.Empty;
            // A missing or non-string argument falls to the default branch.
            if (args.Length > 0) refreshType = args[0] as string;
            switch (refreshType)
            {
                case "filter":
                    OnEnterFromFilter();
                    break;
                case "room":
                    OnEnterFromRoom();
                    break;
                default:
                    OnEnterFromLobby();
                    break;
            }
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "escape":
                    BackLobby();
                    break;
                case "balance":
                    DoGlobalEvent("on_show_adcolony");
                    break;
                case "create_room":
                    SetActiveLogic("mp_lobby_filter", "create");
                    break;
                case "select":
                    SetActiveLogic("mp_lobby_filter", "select");
                    break;
                case "room_join":
                    JoinRoom(args[2] as RoomData);
                    break;
                case "free_coins":
                    DoGlobalEvent("on_show_adcolony");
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
                    isConnected = false;
                    break;
                case "connected":
                    SocketConnected();
                    break;
                case "connecting":
                    DoGlobalEvent("on_mp_lobby", "message", TextManager.GetString("messageWaitForConnectionMaster"));
                    break;
            }
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_wait_pause":
                    WaitPause();
                    break;
                case "end_filter":
                    filterArgs = args[1] as string;
                    break;
                case "end_mp_lobby":
                    // The switch to the lobby happens only after the hide reported here, which
                    // BackLobby starts.
                    if ((args[1] as string) == "hide") SetActiveLogic("lobby");
                    break;
                case "end_adcolony_finished":
					DoGlobalEvent("on_mp_lobby", "free_coins", AdColonyController.AdAvailable);
                    break;
            }
        }

        private void OnEnterFromRoom()
        {
            DoGlobalEvent("on_socket", "reconnect_master");
        }

        private void JoinRoom(RoomData roomData)
        {
            // Unlike the filter's create path, the room is stored only when the bet is covered.
            if (roomData.Bet > Controller.Balance) SetActiveLogic("appfastbuy", roomData.Bet, "mp_lobby");
            else
            {
                Controller.Room = roomData;
                SetActiveLogic("mp_lobby_room", "join");
            }
        }

        private void OnEnterFromFilter()
        {
            // The main screen reloads the saved filter first, so that a cancelled filter is not
            // the one sent.
            DoGlobalEvent("on_mp_lobby", "main_screen");
            DoGlobalEvent("on_mp_lobby", "get_filter");
            DoGlobalEvent("on_socket", "get_rooms", filterArgs);
        }

        private void OnEnterFromLobby()
        {
            // Reset so that no refresh request goes out before the new connection reports in.
            isConnected = false;
            DoGlobalEvent("on_mp_lobby_show", "main_screen");
            DoGlobalEvent("on_mp_lobby", "room_clear");
            DoGlobalEvent("on_mp_lobby", "get_filter");
			DoGlobalEvent("on_mp_lobby", "free_coins", AdColonyController.AdAvailable);
            DoGlobalEvent("on_mp_lobby", "message", TextManager.GetString("messageWaitForConnectionMaster"));
            DoGlobalEvent("on_socket_queue", false);
            DoGlobalEvent("on_socket_connect");
        }

        /// <summary>
        /// Each room list ends with a two-second on_wait_pause. When that pause ends here, a new
        /// get_rooms goes out, so the list is polled while connected and the loop stops after a
        /// disconnect.
        /// </summary>
        private void WaitPause()
        {
            if (isConnected)
            {
                DoGlobalEvent("on_socket", "get_rooms", filterArgs);
            }
        }

        private void SocketConnected()
        {
            isConnected = true;
            DoGlobalEvent("on_socket", "get_rooms", filterArgs);
            DoGlobalEvent("on_mp_lobby", "message", "hide");
        }

        private void SocketResponse(string data)
        {
            // Fields are separated by '|' and checked by separate ifs on the first field; a first
            // field of 6 with 1 in the second carries the room list and the balance.
            var typeRes = data.Split('|');
            if (typeRes[0] == "6" && typeRes[1] == "1") RefreshListRooms(typeRes[2], typeRes[3]);
            if (typeRes[0] == "4" && typeRes[1] == "0") DoGlobalEvent("on_socket", "reconnect_master");
            if(typeRes[0] =="3") DoGlobalEvent("on_socket", "reconnect_master");
        }

        private void RefreshListRooms(string list, string balance)
        {
            // The balance from the response replaces both stored copies before the list is shown.
            Controller.Balance = int.Parse(balance);
            EnvironmentDomino.Balance = Controller.Balance;
            // "".Split(',') yields one empty string, so this check keeps an empty list from
            // producing a room; the view gets null instead, while "a,b" would give two RoomData.
            if (list.Length > 0)
            {
                var arrRes = list.Split(',');
                var data = new RoomData[arrRes.Length];
                for (var i = 0; i < arrRes.Length; i++) data[i] = new RoomData(arrRes[i]);
                DoGlobalEvent("on_mp_lobby", "set_rooms", data);
            }
            else
            {
                DoGlobalEvent("on_mp_lobby", "set_rooms", null);
            }
            DoGlobalEvent("on_wait_pause", 2f);
            DoGlobalEvent("on_mp_lobby", "set_balance", Controller.Balance);
        }

        private void BackLobby()
        {
            DoGlobalEvent("on_socket_disconnect");
            DoGlobalEvent("on_mp_lobby_hide");
        }
    }
}
