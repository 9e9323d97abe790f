/*
 * Ends a multiplayer match by showing either the tournament result or, when the first argument is
 * "win", a win-by-disconnect notice. Winner and loser ids from the tournament data are mapped to
 * real ids in Manager's lists before the shared game-over message is built. The player then either
 * leaves, which disconnects and resets the leaderboard, or asks for a rematch, which hands the
 * last cached socket state to mp_lobby_room.
 */
using System;
using System.Collections.Generic;

namespace Logic.Domino
{
    public class MpGameOver : GameOverBase
    {
        /// <summary>
        /// Holds the arguments of the last connecting or disconnect event and is cleared on
        /// connected, so that mp_lobby_room can replay them through its own Socket handler after a
        /// rematch.
        /// </summary>
        private object[] socketArgs;

        public override void OnEnter(params object[] args)
        {
            if (Controller.IsShowMenu) DoGlobalEvent("on_menu_hide");
            DoGlobalEvent("on_timer", "reset");
            DoGlobalEvent("on_curtain_back", 0.6f, 0.8f);
            switch (args[0] as string)
            {
                case "end":
                    ShowMessageGameOver();
                    break;
                case "win":
                    ShowMessageWinDisconnect();
                    break;
            }
        }

        private void ShowMessageWinDisconnect()
        {
            DoGlobalEvent("on_message_show", new MessageData(TextManager.GetString("win_disconnect")));
            DoGlobalEvent("on_score_win");
        }

        private void ShowMessageGameOver()
        {
            ConvertWinAndLoss();
            CallMessageGameOver(MManager.DataTournament.IsGameOverNormal, Manager.PlayerWin, Manager.PlayerLose);
            // A real id of 0 among the winners triggers the win effect.
            if (Manager.PlayerWin.IndexOf(0) > -1)
            {
                DoGlobalEvent("on_score_win");
            }
        }

        private void ConvertWinAndLoss()
        {
            // Cleared first because ConvertList only appends; without this, entries from an
            // earlier game would remain.
            Manager.PlayerWin.Clear();
            Manager.PlayerLose.Clear();
            ConvertList(Manager.PlayerWin, MManager.DataTournament.winnersPlayers);
            ConvertList(Manager.PlayerLose, MManager.DataTournament.losersPlayers);
        }

        private void ConvertList(List<int> managerList, List<int> mmanagerList)
        {
            for (var ix = 0; ix < mmanagerList.Count; ix++) managerList.Add(MManager.GetRealId(mmanagerList[ix]));
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "escape":
                case "ok":
                    Close();
                    break;
                case "other":
                    // The curtain_remutch tag comes back through Mod, which does the actual switch
                    // to the room.
                    DoGlobalEvent("on_curtain_fore", 1f, 0.4f, "curtain_remutch");
                    break;
            }
        }

        public override void Socket(params object[] args)
        {
            switch (args[1] as string)
            {
                case "response":
                    break;
                case "connected":
                    socketArgs = null;
                    break;
                case "connecting":
                case "disconnect":
                    socketArgs = args;
                    break;
            }
        }

        public override void Mod(params object[] args)
        {
            if (args[0] as string != "curtain_remutch") return;
            DoGlobalEvent("on_message_go_hide");
            if (Controller.NameGame == "muggins")
            {
                DoGlobalEvent("on_helpers_hide", "Muggins");
            }
            // The room state reads game_over as a rematch and replays socketArgs when it is not
            // null.
            SetActiveLogic("mp_lobby_room", "game_over", socketArgs);
        }

        private void Close()
        {
            DoGlobalEvent("on_message_go_hide");
            DoGlobalEvent("on_socket", "disconnect");
            DoGlobalEvent("on_rpc", "leaderboard_reset");
            SetActiveLogic("exit_game");
        }

        public override void OnExit(params object[] args)
        {
            if (Controller.IsShowMenu) DoGlobalEvent("on_menu_hide");
            Controller.IsShowMenu = false;
        }
    }
}
