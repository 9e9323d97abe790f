using UnityEngine;
using ru.evrevex.utils;

using Logic;

/// <summary>
/// Connects player events to the player components; each global event calls one method by name,
/// mostly through DoMethod, so the argument count must match the target's parameters exactly. Four
/// kinds of component results are renamed to "end_"-prefixed messages for the active logic.
/// "on_button_bone" becomes a "bone" button press, and any other result falls back to the base
/// forwarding.
/// </summary>
public class PlayerControllerAssigner : AssignerBase {

	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
            case "on_player":
                Do("Do",args.Args);
                break;
			case "on_player_init":
				DoMethod("BoneInit",args[0],args[1],args[2],args[3]);
				break;
			case "on_player_info":
				DoMethod("CurrentInfo",args[0],args[1]);
				break;
			case "on_player_pull":
				DoMethod("BonePull",args[0],args[1]);
				break;
			case "on_player_push":
				DoMethod("BonePush",args[0],args[1],args[2]);
				break;
			case "on_player_sort":
				DoMethod("BoneSort",args[0]);
				break;
			case "on_player_name":
				DoMethod("SetPlayerName", args[0],args[1]);
				break;

			case "on_select_bone":
				DoMethod("SelectBone", args[0]);
				break;
			case "on_select_reset":
				DoMethod("SelectReset");
				break;

			case "on_gameplay":
				Gameplay(args.Args);
				break;
			// "on_reset" and "on_retake" both call the parameterless Reset.
			case "on_reset":
			case "on_retake":
				DoMethod("Reset");
				break;

		}
	}

	protected override void HandleOnResult(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
			case "on_button_bone":
				// Passes args.Args as a single array element, not spread out like the other cases.
				SendActiveLogic("button","bone",args.Args);
				break;
			case "on_player_init":
				SendActiveLogic("end_player_init",args[0]);
				break;
			case "on_player_pull":
				SendActiveLogic("end_player_pull",args[0],args[1]);
				break;
			case "on_player_push":
				SendActiveLogic("end_player_push",args[0],args[1]);
				break;
			case "on_player_pull_all":
				SendActiveLogic("end_player_pull_all",args[0],args[1]);
				break;
            default:
                base.HandleOnResult(sender, args);
                break;
		}
	}

	/// <summary>
	/// Only a first argument equal to "start" does anything. It then calls Do("Do", "start",
	/// "start"), since args[0] is that same string.
	/// </summary>
	void Gameplay(object[] args)
	{
		if (args[0] as string == "start")
			Do("Do","start",args[0]);
	}
}
