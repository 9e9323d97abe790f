/*
 * Applies a placed bone reported by the server; MpR enters this block after a "31" or "34"
 * response. The move the local client sent earlier is read from SentActionRun and cleared, so it
 * is compared only once. On the local player's turn under autorun, the server's move is replayed
 * if nothing was sent, accepted if it matches, or the local move is undone through
 * "cancel_action". A rival's move is rebuilt from the heap and animated by "mp_rival_run". Scores
 * are refreshed at the end, along with muggins round scores.
 */
using Domino;
using System.Collections.Generic;

namespace Logic.Domino
{
    public class Mp31 : DominoUnityLogicAdvanced, ILogic, IUnityLogic
    {
        public Mp31()
        {

        }

        public override void OnEnter(params object[] args)
        {
            string sentAction = MManager.SentActionRun;
            MManager.SentActionRun = string.Empty;

            if (MManager.Data.IsMyRun)
            {
                if (MManager.Data.isAutorun)
                {
                    // Nothing was sent from this client, so the move is rebuilt from server data
                    // and played for the player.
                    if (sentAction.Length == 0)
                    {
                        RunMainAuto();
                    }
                    else if (sentAction == MManager.Data[2])
                    {
                        RunMainPlayer();
                    }
                    else
                    {
                        // Passing this makes CancelAction reactivate this block after the undo.
                        // OnEnter then runs again with SentActionRun already cleared, so this time
                        // it takes the RunMainAuto branch.
                        SetActiveLogic("cancel_action", this);
                    }
                }
                else
                {
                    RunMainPlayer();
                }
            }
            else
            {
                RunRivalPlayer();
            }

            if (MManager.Data.isAutorun)
            {
                DoGlobalEvent("on_player", "autorun", MManager.GetRealId(MManager.Data.IndexRun));
            }

            CheckHelpers(Controller.NameGame);
        }

        private void RunMainAuto()
        {
            // The bone is looked up in the current player's hand first, and in the heap when the
            // hand does not hold it.
            Bone bone = Manager.Players.Current.GetBone(MManager.Data.IndexBoneRun);
            PlayerAction action;

            if (bone == null)
            {
                bone = MManager.Data.Heap.GetBone(MManager.Data.IndexBoneRun);
            }

            // Once the field has bones, the action is the field's available placement on the given
            // side. On an empty field, a new action uses the bone as both the moving and the field
            // bone, with its side set directly.
            if (MManager.Field.IsInit)
            {
                action = GetPlayerAction(MManager.Data.Side);
                action.BoneMove = bone;
            }
            else
            {
                action = new PlayerAction();
                action.BoneMove = action.BoneField = bone;
                action.PutAside = MManager.Data.Side;
            }

            Manager.SetAction(action);

            // The timer is reset before the move animates, so the local player is not timed during
            // it.
            DoGlobalEvent("on_timer", "reset");

            SetActiveLogic("mp_rival_run", MManager.GetRealId(MManager.Data.IndexRun), new Queue<Bone>(), action);
        }

        private void CheckHelpers(string nameGame)
        {
            if (nameGame == "muggins")
            {
                for (int i = 0; i < Manager.Players.Count; i++)
                {
                    // Round scores are copied from the server's coins, one per player index.
                    Manager.Players[i].ScoreRound = MManager.Data.Coins[i];
                }

                DoGlobalEvent("on_helpers", "set", Manager.HelperArguments);
            }

            // Total scores are announced in every game, not only muggins.
            DoGlobalEvent("on_player", "set_score", Manager.Players.GetTotalScore());
        }

        private void RunMainPlayer()
        {
            int idPlayer = MManager.GetRealId(MManager.Data.IndexActive);

            DoGlobalEvent("on_timer", "play", idPlayer, ViewSetting.MultiplayerWaitPlayer);

            SetActiveLogic("mp_r");
        }

        private void RunRivalPlayer()
        {
            PlayerAction action = CreatePlayerAction();

            Manager.SetAction(action);

            DoGlobalEvent("on_timer", "reset");
            DoGlobalEvent("on_timer", "play", MManager.GetRealId(MManager.Data.IndexActive), ViewSetting.MultiplayerWaitPlayer);

            SetActiveLogic("mp_rival_run", MManager.GetRealId(MManager.Data.IndexRun), new Queue<Bone>(), action);
        }

        /// <summary>
        /// Builds the same kind of action as RunMainAuto but always takes the bone from the heap,
        /// since a rival's bones are not held locally.
        /// </summary>
        private PlayerAction CreatePlayerAction()
        {
            PlayerAction action = null;

            if (MManager.Field.IsInit)
            {
                action = GetPlayerAction(MManager.Data.Side);

                action.BoneMove = MManager.Heap.GetBone(MManager.Data.IndexBoneRun);
            }
            else
            {
                action = new PlayerAction();
                action.BoneMove = action.BoneField = MManager.Heap.GetBone(MManager.Data.IndexBoneRun);
                action.PutAside = MManager.Data.Side;
            }

            return action;
        }

        /// <summary>
        /// Returns the first available field action whose PutAside equals side, or null if none
        /// matches.
        /// </summary>
        private PlayerAction GetPlayerAction(int side)
        {
            foreach (PlayerAction action in MManager.Field.GetAvailablePlayerAction())
            {
                if (action.PutAside == side)
                {
                    return action;
                }
            }

            return null;
        }
    }
}
