/*
 * Central waiting state of a multiplayer game: it reads socket messages and switches to the block
 * for each response. Responses are pipe-separated strings, with a code in the first field and a
 * success flag "1" in the second. Codes 30 to 34 are gameplay, 50 and 54 end a game or tournament,
 * 58 marks a player with network trouble, and 4 and 74 report a lost room. On exit it turns socket
 * queuing back on and resets avatars and messages.
 */
using Domino;
using System.Collections.Generic;

namespace Logic.Domino
{
    public class MpR : GameLogicBase, ILogic, IUnityLogic
    {
        public MpR()
        {
        }

        public override void OnEnter(params object[] args)
        {
            // MpInitializer enters with "initialization" and its saved reply. That reply goes
            // through ResponseInit directly, so "30|1|..." is split into args[0] "30" and args[1]
            // "1".
            if (args.Length > 0 && args[0].ToString() == "initialization")
            {
                string initMsg = args[1] as string;
                ResponseInit(initMsg.Split(new char[] { '|' }));
            }
            else
            {
                // Any other entry turns socket queuing off, so waiting messages are delivered
                // here.
                DoGlobalEvent("on_socket_queue", false);
            }
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "close":

                    BackToLobby();
                    break;
                case "bone":

                    DoGlobalEvent("on_fm", "reverse");
                    break;
            }

            base.Button(args);
        }

        public override void Mod(params object[] args)
        {
            // "curtain_back" is the key BackToLobby gives the fore curtain, so the game is exited
            // once that curtain completes.
            if ((args[0] as string) == "curtain_back")
            {
                DoGlobalEvent("on_message_hide");
                SetActiveLogic("exit_game");
            }

            base.Mod(args);
        }

        public override void Socket(params object[] args)
        {
            switch (args[1] as string)
            {
                case "response":

                    SocketResponse(args[2] as string);
                    break;
                case "disconnect":

                    SocketDisconnect();
                    break;
                case "connected":
                    break;
                case "connecting":
                    break;
            }
        }

        public override void OnExit(params object[] args)
        {
            DoGlobalEvent("on_message_hide");
            DoGlobalEvent("on_avatar", "reset");
            DoGlobalEvent("on_socket_queue", true);
            DoGlobalEvent("on_bad_internet_hide");

            // Clears the active player's hand display on the way out.
            int idPlayer = MManager.GetRealId(MManager.Data.IndexActive);
            DoGlobalEvent("on_player_info", idPlayer, new List<Bone>());
        }

        private void SocketDisconnect()
        {
            string msg = TextManager.GetString("error_conection");
            DoGlobalEvent("on_message_show", new MessageData(msg), "WTF");
        }

        private void SocketResponse(string data)
        {
            string[] args = data.Split(new char[] { '|' });
            // level groups codes by their tens digit: 3 for gameplay, 5 for game end and network
            // trouble, 7 for the timeout. Code 4 and unknown codes leave it at 0.
            int level = 0;

            switch (args[0])
            {
                case "4":
                    ResponseReconnect(args);
                    break;
                case "30":
                    level = 3;
                    ResponseInit(args);
                    break;
                case "31":
                    level = 3;
                    ResponsePlace(args);
                    break;
                case "32":
                    level = 3;
                    ResponseAdd(args);
                    break;
                case "33":
                    level = 3;
                    ResponseSkip(args);
                    break;
                case "34":
                    level = 3;
                    ResponsePlace(args);
                    break;
                case "50":
                    level = 5;
                    ResponseGameOver(args);
                    break;
                case "54":
                    level = 5;
                    ResponseTournamentOver(args);
                    break;
                case "58":
                    level = 5;
                    ResponseNetworkTrouble(args);
                    break;
                case "74":
                    level = 7;
                    DisconnectTimeout(args);
                    break;
            }

            // The Response calls above have already updated Data, so this checks the state after
            // the message. An "inc_request" is sent only for gameplay codes during the local
            // player's autorun turn.
            if (level == 3 && MManager.Data.isAutorun && MManager.Data.IsMyRun)
            {
                DoGlobalEvent("on_socket", "inc_request");
            }
        }

        private void ResponseReconnect(string[] args)
        {
            // A reconnect reply of "0" means the room is gone: the game is reset and the
            // disconnect block is reached through "ads_show" with the message.
            if (args[1] == "0")
            {
                DoGlobalEvent("on_reset");
                string msg = TextManager.GetString("messageRoomNotExist");

                SetActiveLogic("ads_show", "mp_disconnect", msg);
            }
        }

        private void ResponseInit(string[] args)
        {
            // The Manager round is initialised before MManager parses the message, and the curtain
            // with key "curtain_new_game" is raised before the tournament start block is entered.
            if (args[1] == "1")
            {
                Manager.RoundInit();
                MManager.Initialization();
                MManager.Response(args);

                DoGlobalEvent("on_curtain_back", 0f, 0.4f, "curtain_new_game");

                SetActiveLogic("mp_start_tournament");
            }
        }

        private void ResponsePlace(string[] args)
        {
            if (args[1] == "1")
            {
                MManager.Response(args);

                if (Controller.NameGame == "muggins")
                {
                    for (int i = 0; i < Manager.Players.Count; i++)
                    {
                        // In muggins, round scores are copied from the server's coins before Mp31
                        // runs.
                        Manager.Players[i].ScoreRound = MManager.Data.Coins[i];
                    }
                }

                SetActiveLogic("mp_31");
            }
        }

        private void ResponseAdd(string[] args)
        {
            if (args[1] == "1")
            {
                MManager.Response(args);

                SetActiveLogic("mp_32");
            }
        }

        private void ResponseSkip(string[] args)
        {
            if (args[1] == "1")
            {
                MManager.Response(args);

                SetActiveLogic("mp_33");
            }
        }

        private void ResponseGameOver(string[] args)
        {
            if (args[1] == "1")
            {
                MManager.Response(args);

                if (Controller.NameGame == "muggins")
                {
                    for (int i = 0; i < Manager.Players.Count; i++)
                    {
                        // At game end the muggins round scores come from the tournament data
                        // instead of the coins.
                        Manager.Players[i].ScoreRound = MManager.DataTournament.scores[i];
                    }
                }

                // "ads_show" is given the block to enter next and that block's argument, the same
                // pattern used for "mp_disconnect".
                SetActiveLogic("ads_show", "mp_game_over", "end");
            }
        }

        private void ResponseTournamentOver(string[] args)
        {
            if (args[1] == "1")
            {
                MManager.Response(args);

                SetActiveLogic("mp_tournament_over", "mp_r");
            }
        }

        private void ResponseNetworkTrouble(string[] args)
        {
            // Fields are read as args[2] rounds, args[3] index and args[4] status, and passed to
            // GetRealId in the order index, rounds, status. int.Parse throws if a field is not
            // numeric.
            int status = int.Parse(args[4]);
            int index = int.Parse(args[3]);
            int rounds = int.Parse(args[2]);

            int idPlayer = MManager.GetRealId(index, rounds, status);
            DoGlobalEvent("on_avatar", "not_connect", idPlayer);
        }

        private void DisconnectTimeout(string[] args)
        {
            if (args[1] == "1")
            {
                DoGlobalEvent("on_reset");
                string msg = TextManager.GetString("messageRoomNotExist");

                SetActiveLogic("ads_show", "mp_disconnect", msg);
            }
        }

        private void BackToLobby()
        {
            // The socket is dropped first. The curtain carrying "curtain_back" then leads Mod to
            // "exit_game", and the second curtain call has no completion key.
            DoGlobalEvent("on_socket", "disconnect");
            DoGlobalEvent("on_curtain_fore", 1f, 0.4f, "curtain_back");
            DoGlobalEvent("on_curtain_fore", 1.0f, 0.4f);
        }
    }
}
