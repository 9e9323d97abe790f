/*
 * Multiplayer rival turn based on RivalRun, with no random delay before the move. Completion and
 * an action-less refresh both go to "mp_select_run". Refresh pulls queued market bones first, then
 * animates the rival pulling the action's bone.
 */
namespace Logic.Domino
{
    public class MpRivalRun : RivalRun, ILogic, IUnityLogic
    {
        public MpRivalRun()
        { 
            NameMainBlock = "mp_select_run";
            randomTimeoutBeforeRun = false;
        }

        public override void RunCompleted()
        {
            SetActiveLogic("mp_select_run");
        }

        protected override void Refresh()
        {
            if (queue.Count > 0)
            {
                DoGlobalEvent("on_market", "pull");
            }
            else if (playerAction == null)
            {
                SetActiveLogic(NameMainBlock);
            }
            else
            {
                DoGlobalEvent("on_player_pull", idPlayer, playerAction.BoneMove);
            }
        }
    }
}
