/*
 * Shared pause-menu handling for the in-game states. Mod 'menu' with 'show' sets
 * Controller.IsShowMenu and opens the menu, and 'click' on 'help' shows the rules. While the menu
 * is open, Button handles the escape, anew and exit buttons. Subclasses read the same IsShowMenu
 * flag to ignore game input while the menu is open.
 */
using Domino;

namespace Logic.Domino
{
	public class GameLogicBase : DominoUnityLogicAdvanced
	{
		public override void Mod(params object[] args)
		{
			if ((args[0] as string) == "menu")
			{
				if ((args[1] as string) == "show")
					OnClickShow(args[2] as string);
				else if((args[1] as string) == "click")
					OnClickMenu(args[2] as string);
			}
		}

		public override void Button(params object[] args)
		{
			if (Controller.IsShowMenu)
			{
				switch (args[1] as string)
				{
					case "escape": OnClickEscape(); break;
					case "anew": OnClickAnew(); break;
					case "exit": OnClickExit(); break;
				}
			}
		}

		/// <summary>
		/// Opens the menu over a back curtain faded to 0.5. For 'help' it also shows the rules text
		/// keyed by 'rule_for_' plus the game name, e.g. 'rule_for_muggins'.
		/// </summary>
		protected virtual void ShowMenu(string nameButton)
		{
			DoGlobalEvent("on_menu_show", nameButton);

			if (nameButton == "help")
				DoGlobalEvent("on_help_show", TextManager.GetString("rule_for_" + Controller.NameGame));

			DoGlobalEvent("on_curtain_back", 0.5f, 0.5f);
		}

		protected virtual void HideMenu()
		{
			DoGlobalEvent("on_menu_hide");
			DoGlobalEvent("on_curtain_back", 0f, 0.5f);
		}

		private void OnClickShow(string nameButton)
		{
			Controller.IsShowMenu = true;
			ShowMenu(nameButton);
		}

		private void OnClickMenu(string nameButton)
		{
			if (nameButton == "help")
				DoGlobalEvent("on_help_show", TextManager.GetString("rule_for_" + Controller.NameGame));
		}

		/// <summary>
		/// Removes the saved game, hides the messages, curtain and menu, clears IsShowMenu, and
		/// restarts through game_init with the same game name and player count.
		/// </summary>
		protected virtual void OnClickAnew()
		{
			SaveData.RemoveGame(Manager.GameName); 
			DoGlobalEvent("on_message_pass_hide");
			DoGlobalEvent("on_message_close_hide");
			DoGlobalEvent("on_curtain_back", 0f, 0.4f);
			DoGlobalEvent("on_menu_hide");
			Controller.IsShowMenu = false;
			SetActiveLogic("game_init", Controller.NameGame, Controller.PlayerCount);
		}
		
		private void OnClickEscape()
		{
			HideMenu();
			Controller.IsShowMenu = false;
		}

		private void OnClickExit()
		{
			DoGlobalEvent("on_message_pass_hide");
			DoGlobalEvent("on_message_close_hide");

			// When MManager is set, the timer is reset and the socket disconnected before the game
			// is left through the ads_show state.
			if (MManager != null)
			{
				DoGlobalEvent("on_timer", "reset");
				DoGlobalEvent("on_socket", "disconnect");
			}
			SetActiveLogic("ads_show", "exit_game");
		}
	}
}
