/*
 * Decides what happens at the start of a multiplayer move. When it is the local player's move and
 * no count in MManager.Data.Players is zero, the hand is matched against the open ends. Playable
 * bones go to mp_player_run; an empty result asks the socket for its queue, and the answer chooses
 * between drawing and skipping. In every other case control passes straight to mp_r.
 */
using System;
using System.Collections.Generic;
using Domino;

namespace Logic.Domino
{
    public class MpSelectRun : DominoUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
            if (MManager.Data.IsMyActive)
            {
                // Any count of 0 in MManager.Data.Players ends the selection here.
                if (CheckRivalHaveEndedBone())
                {
                    SetActiveLogic("mp_r");
                }
                else
                {
                    List<Bone> available = MManager.Field.GetAvailable();
                    List<Bone> availablePlayers = BonesCollection.GetAvailable(MManager.Data.Bones, available);
                    var controlOwner = MManager.GetRealId(MManager.Data.IndexActive);
                    SelectLogicBlock(availablePlayers, controlOwner);
                }
            }
            else
            {
                var controlOwner = MManager.GetRealId(MManager.Data.IndexActive);
                DoGlobalEvent("on_player_info", controlOwner, new List<Bone>());
                SetActiveLogic("mp_r");
            }
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "bone":
                    DoGlobalEvent("on_fm", "reverse");
                    break;
                case "message":
                    DoGlobalEvent("on_message_hide");
                    break;
            }
        }

        public override void Socket(params object[] args)
        {
            if (args[1] as string != "queue") return;
            var queue = args[2] as Queue<string>;
            var moveReplyQueued = false;
            if (queue != null && queue.Count > 0)
                foreach (var item in queue)
                {
                    // If any queued message starts with one of these prefixes, nothing is sent;
                    // the scan stops at the first match.
                    if (item.StartsWith("31") || item.StartsWith("32") || item.StartsWith("33") || item.StartsWith("50"))
                    {
                        moveReplyQueued = true;
                        break;
                    }
                }
            if (!moveReplyQueued)
            {
                // Example with a Limit of 2: a CountHeap of 3 sends bone_add, and a CountHeap of 2
                // sends skip.
                if (MManager.Data.CountHeap > Manager.Heap.Limit)
                {
                    DoGlobalEvent("on_socket", "send", "bone_add");
                }
                else
                {
                    DoGlobalEvent("on_socket", "send", "skip");
                }
            }
            // Reached whether or not anything was sent.
            SetActiveLogic("mp_r");
        }

        private void SelectLogicBlock(List<Bone> availablePlayer, int idPlayer)
        {
            if (availablePlayer.Count == 0) DoGlobalEvent("on_socket", "get_queue");
            else SetActiveLogic("mp_player_run", idPlayer, new Queue<Bone>(), availablePlayer);
        }

        private bool CheckRivalHaveEndedBone()
        {
            // One zero count is enough; an empty list returns false.
            foreach (var leftToPlay in MManager.Data.Players)
                if (leftToPlay == 0)
                    return true;
            return false;
        }
    }
}
