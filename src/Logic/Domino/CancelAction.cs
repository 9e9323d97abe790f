/*
 * Undoes the Manager's last recorded move and then gives control back to a caller block. OnEnter
 * stores the caller and waits one frame. End then follows completion keys: the field pulls back
 * the undone bone, the player takes it back, one more frame passes, and the caller becomes active
 * again. With no last action, the caller is restored at once.
 */
using Domino;

namespace Logic.Domino
{
    public class CancelAction : DominoUnityLogicAdvanced, ILogic, IUnityLogic
    {
        private ILogic callbackLogic;
        private PlayerAction action;

        public CancelAction()
        {
        }

        public override void OnEnter(params object[] args)
        {
            // args[0] must be the block to return to; Mp31 passes itself.
            callbackLogic = args[0] as ILogic;

            DoGlobalEvent("on_wait_frame", 1, "end_wait_enter");
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_wait_enter":
                    CancelRun();
                    break;
                case "end_wait_callback":
                    SetActiveLogic(callbackLogic);
                    break;
                case "end_field_pull":
                    DoGlobalEvent("on_player_push", action.IndexPlayer, action.BoneMove, args[1]);
                    break;
                case ("end_player_push"):
                    DoGlobalEvent("on_wait_frame", 1, "end_wait_callback");
                    break;
            }
        }

        private void CancelRun()
        {
            if (Manager.IsNullLastAction)
            {
                SetActiveLogic(callbackLogic);
            }
            else
            {
                action = Manager.CancelAction();

                DoGlobalEvent("on_field", "pull", action);
            }
        }
    }
}
