/*
 * Keeps UniversalAssigner's configured Show, Hide and Do routing and also sends "on_gameplay"
 * events to the components' Do.
 */
using UnityEngine;
using ru.evrevex.utils;

using Logic;

public class FingerAssigner : UniversalAssigner {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		base.HandleOnGlobalEvent (sender,args);
		if (args.EventName == "on_gameplay") {
			Do("Do",args.Args);
			return;
		}
	}
}
