/*
 * Multiplayer form of the local player's turn, built on PlayerRun and returning to "mp_r". The
 * first move chosen in a turn is applied locally, encoded and sent to the server as "11"; later
 * choices only raise "on_fm" "reverse". A socket warning or queued message starting with "31"
 * triggers autorun, and one starting with "50" ends the turn. Autorun pulls any bones still queued
 * from the market one by one, then hides the market and leaves after a pause.
 */
using Domino;
using System.Collections.Generic;

namespace Logic.Domino
{
    public class MpPlayerRun : PlayerRun, ILogic, IUnityLogic
    {
        /// <summary>
        /// Delay in seconds between forced market pulls during autorun.
        /// </summary>
        private const float TIMEOUT_FOR_FORCE_PULL_MARKET = 0.1f;
        /// <summary>
        /// Set by the first MoveAction in each entry, so only one move is sent per turn; cleared in
        /// OnEnter before the base setup.
        /// </summary>
        private bool runExists;
        public bool runMove = true;
        public MpPlayerRun()
        {
            NameMainBlock = "mp_r";
        }

        public override void OnEnter(params object[] args)
        {
            runExists = false;

            base.OnEnter(args);

            runMove = false;

            // When the caller passes more than one argument, as Mp30, Mp32 and Mp33 do, the timer
            // restarts for the current player; otherwise the running timer is only checked.
            if (args.Length > 1)
            {
                DoGlobalEvent("on_timer", "play", Manager.Players.Current.Id, ViewSetting.MultiplayerWaitPlayer);
            }
            else
            {
                DoGlobalEvent("on_timer", "check");
            }

            // Requests the queued socket messages, so a "31" or "50" that arrived before entry is
            // still handled through Socket.
            DoGlobalEvent("on_socket", "get_queue");
        }

        public override void End(params object[] args)
        {
            base.End(args);

            if ((args[0] as string) == "end_timer")
            {
                DoGlobalEvent("on_timer", "reset");
            }

            // Each bone pulled from the market is pushed to the player while any remain queued.
            if ((args[0] as string) == "end_market_pull" && queue.Count > 0)
            {
                PlayerPushBone(args[1] as BoneUnity);
            }

            // Each pause pulls one more bone and schedules the next pause, so a queue of three
            // bones takes three pulls 0.1 s apart. With an empty queue, the market is hidden and
            // the turn ends 0.7 s later.
            if ((args[0] as string) == "end_wait_for_force")
            {
                if (queue.Count > 0)
                {
                    DoGlobalEvent("on_market", "pull");
                    DoGlobalEvent("on_wait_pause", TIMEOUT_FOR_FORCE_PULL_MARKET, "end_wait_for_force");
                }
                else
                {
                    DoGlobalEvent("on_wait_pause", 0.7f, "end_wait_for_quit");
                    DoGlobalEvent("on_market_hide");
                }
            }

            if ((args[0] as string) == "end_wait_for_quit")
            {
                GotoMainBlock();
            }
        }

        public override void Socket(params object[] args)
        {
            if ((args[1] as string) == "warning")
            {
                string message = (args[2] as string);

                if (message.StartsWith("31"))
                {
                    Autorun();
                }

                if (message.StartsWith("50"))
                {
                    GotoMainBlock();
                }
            }
            else if ((args[1] as string) == "queue")
            {
                Queue<string> requests = args[2] as Queue<string>;

                if (requests != null && requests.Count > 0)
                {
                    // Messages are checked in queue order, and only the first one starting with
                    // "31" or "50" is acted on before the loop stops.
                    foreach (string message in requests)
                    {
                        if (message.StartsWith("31"))
                        {
                            Autorun();
                            break;
                        }

                        if (message.StartsWith("50"))
                        {
                            GotoMainBlock();
                            break;
                        }
                    }
                }
            }
        }

        public override void Button(params object[] args)
        {
            if ((args[1] as string) == "message" && (args[2] as string) == "ok")
            {
                DoGlobalEvent("on_message_hide");
            }

            base.Button(args);
        }

        public override void OnExit(params object[] args)
        {
            base.OnExit(args);

            DoGlobalEvent("on_fm", "reverse");
        }

        /// <summary>
        /// With bones still queued from the market, the forced pull loop starts; otherwise the turn
        /// ends at once.
        /// </summary>
        protected void Autorun()
        {
            if (queue.Count > 0)
            {
                DoGlobalEvent("on_wait_pause", TIMEOUT_FOR_FORCE_PULL_MARKET, "end_wait_for_force");
            }
            else
            {
                GotoMainBlock();
            }
        }

        protected override void MoveAction(PlayerAction actionPlayer)
        {
            if (runExists)
            {
                DoGlobalEvent("on_fm", "reverse");
            }
            else
            {
                runExists = true;

                Manager.SetAction(actionPlayer);

                // Encodes the move as a two-digit bone id followed by the side; for example, bone
                // 7 on side 1 gives "071". It is kept so Mp31 can compare it with the server's
                // reply.
                MManager.SentActionRun = actionPlayer.BoneMove.Id.ToString("00") + actionPlayer.PutAside.ToString();
                DoGlobalEvent("on_socket", "send", "11", MManager.SentActionRun);
                DoGlobalEvent("on_player_pull", Manager.Players.Current.Id, actionPlayer.BoneMove);
                DoGlobalEvent("on_timer", "reset");
            }
        }

        protected override void GotoMainBlock()
        {
            DoGlobalEvent("on_timer", "reset");

            base.GotoMainBlock();
        }

        protected override void SkipRun()
        {
            // The server is told of the skip before the base block handles it locally.
            DoGlobalEvent("on_socket", "send", "skip");

            base.SkipRun();
        }
    }
}
