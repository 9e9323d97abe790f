/*
 * Runs the exit from a game. Entry starts a closing curtain and a wait pause; when the curtain
 * reports "curtain_game_exit" through Mod, it resets gameplay, disconnects the socket when
 * MManager is set, hides any open menu, and switches to "lobby" or "mp_lobby".
 */
using Logic;
using System;

namespace Logic.Domino
{
	public class ExitGame : DominoUnityLogicAdvanced
	{
		public ExitGame()
			: base()
		{ 
        }

		public override void OnEnter(params object[] args)
		{
			DoGlobalEvent("on_curtain_fore", 1.0f, 0.8f, "curtain_game_exit");
			DoGlobalEvent("on_wait_pause", 1.0f, "end_wait_pause");
		}

		public override void End(params object[] args)
		{
			// If the pause ends while the menu is still shown, the menu is told to hide.
			if (args[0] as string == "end_wait_pause" && Controller.IsShowMenu)
			{
				DoGlobalEvent("on_menu_hide");
			}
		}

		public override void Mod(params object[] args)
		{
			if (args[0] as string == "curtain_game_exit")
			{
				CheckHelpers(Controller.NameGame);

				DoGlobalEvent("on_reset");
				DoGlobalEvent("on_gameplay", "game_over");

				if (MManager != null) { DoGlobalEvent("on_socket", "disconnect"); }
				if (Controller.IsShowMenu)
				{
					Controller.IsShowMenu = false;
					DoGlobalEvent("on_menu_hide");
				}

				if(MManager == null)
					SetActiveLogic("lobby");
				else
					SetActiveLogic("mp_lobby");
			}
		}

		public override void OnExit(params object[] args)
		{
			DoGlobalEvent("on_market_hide");
		}

		private void CheckHelpers(String nameGame)
		{
			if (nameGame == "muggins")
			{
				DoGlobalEvent("on_helpers_hide", "Muggins");
			}
		}
	}
}
