/*
 * Shows or hides the curtain through ShowFast and HideFast, and routes background, foreground and
 * field settings to three-argument component methods. Each result goes to the active logic by
 * event name only.
 */
using UnityEngine;
using ru.evrevex.utils;

using Logic;

public class CurtainAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
			case "on_curtain_show":
                DoMethod("ShowFast");
				break;
			case "on_curtain_hide":
                DoMethod("HideFast");
				break;
			case "on_curtain_back":
				CallMethod("SetBackground",args.Args);
				break;
			case "on_curtain_fore":
				CallMethod("SetForeground",args.Args);
				break;
			case "on_curtain_field":
                CallMethod("SetField", args.Args);
				break;
		}
	}
	protected override void HandleOnResult(object sender, LogicEventArgs args) {
		SendActiveLogic(args.EventName);
	}

	/// <summary>
	/// Needs at least two args; a third names the target and defaults to an empty string, so
	/// DoMethod always receives three arguments.
	/// </summary>
	void CallMethod(string methodName,object[] args)
	{
		object componentName = (args.Length>2)? args[2] : string.Empty;
        DoMethod(methodName, args[0], args[1], componentName); 
	}
}
