/*
 * Shows a disconnect notice passed as the first argument and waits for the player to dismiss it.
 * It then lowers the curtain and switches to exit_game once the tagged curtain reports back
 * through Mod.
 */
namespace Logic.Domino
{
    public class MpDisconnect : DominoUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
            if (Controller.IsShowMenu) DoGlobalEvent("on_menu_hide");
            DoGlobalEvent("on_message_show", new MessageData(args[0] as string));
            DoGlobalEvent("on_button_disable");
        }


        public override void Button(params object[] args)
        {
            if (args[1] as string != "message") return;
            DoGlobalEvent("on_message_hide");
            Close();
        }

        public override void Mod(params object[] args)
        {
            if (args[0] as string != "curtain_back") return;
            SetActiveLogic("exit_game");
        }

        private void Close()
        {
            // Only this call carries the curtain_back tag that Mod waits for.
            DoGlobalEvent("on_curtain_fore", 1f, 0.4f, "curtain_back");
            DoGlobalEvent("on_curtain_fore", 1f, 0.4f);
        }
    }
}
