/*
 * Handles the single-player game chooser. Play records the game name and player count, then asks
 * whether to continue if a saved game exists, and otherwise hides the panel at once. Every path
 * that starts a game sets callback to game_init before hiding. The panel's hidden notification in
 * End then opens game_init with the name and count, or returns to the lobby when escape hid the
 * panel. Yes keeps the saved game and takes the count stored with it; No deletes the save and
 * keeps the count picked.
 */
using System.Text;

using Logic.Domino;

namespace Logic.Domino
{
    public class GameSelect : DominoUnityLogicAdvanced
    {
        private string name = "classic";
        private int countPlayer = 2;
        private string callback;

        public override void OnEnter(params object[] args)
        {
            // Reset on every entry so that an escape after an earlier play still leads back to the
            // lobby.
            callback = "lobby";
			DoGlobalEvent("on_select_show");
        }

        public override void Button(params object[] args)
        {
            switch(args[1] as string)
            {
                case "play":
                    OnClickPlay(args);
                    break;
                case "rules":
                    SetActiveLogic("rules", args[2], this);
                    break;
                case "escape":
                    DoGlobalEvent("on_select_hide");
                    break;
                case "cancel":
                    OnClickCancel();
                    break;
                case "yes":
                    OnClickYes();
                    break;
                case "no":
                    OnClickNo();
                    break;
            }
        }

		public override void End(params object[] args)
		{
			switch(args[0] as string)
			{
				case "end_select_game":
					if((args[1] as string) == "hidden")
					{
						if(callback == "game_init")
						{
							SetActiveLogic(callback, name, countPlayer);
						}
						else
						{
							SetActiveLogic("lobby");
						}
					}
					break;
			}
		}

        private void OnClickYes()
        {
            countPlayer = SaveData.GetCountPlayer(name);
            callback = "game_init";
            DoGlobalEvent("on_select_hide");
        }

        private void OnClickNo()
        {
            SaveData.RemoveGame(name);
            callback = "game_init";
			DoGlobalEvent("on_select_hide");
        }

        private void OnClickCancel()
        {
            DoGlobalEvent("on_select", "message_hide");
        }

        private void OnClickPlay(params object[] args)
        {

            name = args[2] as string;
            // The count must arrive as a boxed int, or the cast throws.
            countPlayer = (int)args[3];

            if(SaveData.CheckSaveGame(name))
            {
                DoGlobalEvent("on_select", "message_show", TextManager.GetString("textContinueSingleGame"));
            }
            else
            {
                callback = "game_init";
                DoGlobalEvent("on_select_hide");
            }
        }
    }
}
