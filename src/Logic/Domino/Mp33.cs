/*
 * Handles a skip response. If the local player is active, the timer is reset. When no bone in hand
 * fits the field, it sends "bone_add" or "skip" and pauses; otherwise it opens "mp_player_run"
 * with the fitting bones. For a rival it shows the empty hand and starts their timer and the
 * pause. When the pause ends, End returns to "mp_r".
 */
using Domino;
using System.Collections.Generic;

namespace Logic.Domino
{
    public class Mp33 : DominoUnityLogicAdvanced, ILogic, IUnityLogic
    {
        public Mp33()
        {

        }

        public override void OnEnter(params object[] args)
        {
            if (MManager.Data.IsMyActive)
            {
                DoGlobalEvent("on_timer", "reset");
                ImActivePlayer();
            }
            else
            {
                int idPlayer = MManager.GetRealId(MManager.Data.IndexActive);

                DoGlobalEvent("on_player_info", idPlayer, new List<Bone>());
                DoGlobalEvent("on_timer", "play", idPlayer, ViewSetting.MultiplayerWaitPlayer);
                DoGlobalEvent("on_wait_pause", 1f, "end_wait_pause");
            }

            // The skip mark goes to the player at IndexRun in both branches, which can differ from
            // the active player.
            DoGlobalEvent("on_player", "skip", MManager.GetRealId(MManager.Data.IndexRun));
        }

        private void ImActivePlayer()
        {
            List<Bone> available = MManager.Field.GetAvailable();
            List<Bone> bones = BonesCollection.GetAvailable(MManager.Data.Bones, available);

            int idPlayer = MManager.GetRealId(MManager.Data.IndexActive);

            if (bones.Count == 0)
            {
                // Drawing is requested only while the heap holds more than its limit. For example,
                // with a limit of 2, three bones left send "bone_add" and two left send "skip".
                if (MManager.Data.CountHeap > Manager.Heap.Limit)
                {
                    DoGlobalEvent("on_socket", "send", "bone_add");
                }
                else
                {
                    DoGlobalEvent("on_socket", "send", "skip");
                }

                DoGlobalEvent("on_wait_pause", 1f, "end_wait_pause");
            }
            else
            {
                SetActiveLogic("mp_player_run", idPlayer, new Queue<Bone>(), bones);
            }
        }

        public override void End(params object[] args)
        {
            if (args[0] as string == "end_wait_pause")
            {
                SetActiveLogic("mp_r");
            }
        }
    }
}
