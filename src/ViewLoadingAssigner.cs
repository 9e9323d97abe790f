using UnityEngine;
using ru.evrevex.utils;
using Logic;

/// <summary>
/// Shows the loading view with the first argument of "on_loading_show". It hides the view on its
/// own hide event or when the name, message or scoreboard screens are shown.
/// </summary>
public class ViewLoadingAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
			case "on_loading_show":
				Do("Show",args[0]);
				break;
			case "on_enter_name_show":
			case "on_player_name_show":
			case "on_message_show":
			case "on_scoreboard_show":
			case "on_loading_hide":
				Do("Hide");
				break;
		}
	}
}
