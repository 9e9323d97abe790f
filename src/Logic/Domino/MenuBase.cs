/*
 * Base for the in-game menu tabs. Entering requires a callback, either a logic name string or an
 * ILogic, and every tab switch passes it on so the last tab can still return there. Closing hides
 * the curtain and menu, clears Controller.IsShowMenu and reactivates the callback with nameLogic
 * as its argument.
 */
using System;

using Logic.Domino;

namespace Logic.Domino
{
    public class MenuBase : DominoUnityLogicAdvanced
    {
		protected string nameLogic = "game_menu";
		protected object callback;

		public override void OnEnter(params object[] args)
		{
			if(args.Length == 0)
			{
				throw new Exception("Error logic. The transition to the logic of the menu without a callback");
			}

			callback = args[0];
		}

		public override void Button(params object[] args)
		{
			switch(args[1] as string)
			{
				case "main_manu":
					SwitchTabMenu(args[2] as string);
					break;
				case "bone":
					DoGlobalEvent("on_fm", "reverse");
					break;
				case "escape":
					CloseMenu(callback);
					break;
			}
		}

		private void SwitchTabMenu(string nameTab)
		{
			switch(nameTab)
			{
				case "Menu":
					SetActiveLogic("menu", callback);
					break;
				case "Chat":
					// The chat tab opens only when MManager is set; otherwise the press does
					// nothing.
					if(MManager != null)
					{
						SetActiveLogic("chat", callback);
					}
					break;
				case "Statistics":
					SetActiveLogic("statistics", callback);
					break;
				case "Surrender":
					SetActiveLogic("surrender", callback);
					break;
				case "Close":
					CloseMenu(callback);
					break;
			}
		}

		protected void CloseMenu(object callback)
		{
			DoGlobalEvent("on_curtain_back", 0.0f, 0.4f);
			DoGlobalEvent("on_menu_hide");

			Controller.IsShowMenu = false;

			CallBackLogic(callback);
		}

		protected void CallBackLogic(object callback)
		{
			// Any other callback type throws, so subclasses must keep callback to a string or an
			// ILogic.
			if(callback.GetType() == typeof(string))
			{
				SetActiveLogic(callback as string, nameLogic);
			}
			else if(callback is ILogic)
			{
				SetActiveLogic(callback as ILogic, nameLogic);
			}
			else
			{
				throw new Exception("Error logic. Unknown type logic: "+callback.GetType().Name);
			}
		}
    }
}
