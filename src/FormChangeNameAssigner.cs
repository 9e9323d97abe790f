using UnityEngine;
using ru.evrevex.utils;

using Logic;

/// <summary>
/// Drives the player-name form: three global events call Show, Hide and Edit. The form's "cancel",
/// "done", "edit" and "close" results return to the active logic as "on_"-prefixed messages, "done"
/// with its first argument.
/// </summary>
public class FormChangeNameAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
			case "on_player_name_show":
				Do("Show",args[0],args[1]);
				break;
			case "on_player_name_hide":
				Do("Hide");
				break;
			case "on_player_name_edit":
				Do("Edit",args[0]);
				break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
			case "cancel":
				SendActiveLogic("on_cancel");
				break;
			case "done":
				SendActiveLogic("on_done",args[0]);
				break;
			case "edit":
				SendActiveLogic("on_edit");
				break;
			case "close":
				SendActiveLogic("on_close");
				break;
		}
	}
}
