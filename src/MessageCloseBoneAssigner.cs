using UnityEngine;
using ru.evrevex.utils;

using Logic;

/// <summary>
/// Shows and hides the closing message through Show and Hide. Each result goes to the active logic
/// as a "button" press with its first two arguments, so results must carry at least two.
/// </summary>
public class MessageCloseBoneAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
			case "on_message_close_show":
				Do("Show",args[0]);
				break;
			case "on_message_close_hide":
				Do("Hide");
				break;
		}
	}

	protected override void HandleOnResult(object sender, LogicEventArgs args) {
		SendActiveLogic("button",args[0],args[1]);
	}
}
