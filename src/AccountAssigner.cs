/*
 * Forwards "on_account_show" and "on_account_hide" to the components' Show and Hide, and reports
 * every component result to the active logic as a "button" press named after the result.
 */
using UnityEngine;
using ru.evrevex.utils;

using Logic;

public class AccountAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
			case "on_account_show":
				Do("Show",args.Args);
				break;
			case "on_account_hide":
				Do("Hide",args.Args);
				break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args) {
		SendActiveLogic("button",args.EventName);
	}
}
