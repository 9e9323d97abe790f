using UnityEngine;
using ru.evrevex.utils;

using Logic;

/// <summary>
/// Routes RPC events to the components' Init, GetAround, GetBonus, Logout and Do; component results
/// reach the active logic through the base HandleOnResult.
/// </summary>
public class JsonRpcAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
			case "on_rpc_init":
				Do("Init",args.Args);
				break;
			case "on_rpc_around":
                DoMethod("GetAround",args[0]);
				break;
			case "on_rpc_get_bonus":
                DoMethod("GetBonus");
				break;
			case "on_rpc_logout":
                DoMethod("Logout");
				break;
			case "on_rpc":
				Do("Do",args.Args);
				break;
		}
	}
}
