/*
 * Sends "on_afapi_request" events to the components' Do. Each component result goes to the active
 * logic, built by U.Insert from its arguments and event name.
 */
using UnityEngine;
using ru.evrevex.utils;

using Logic;

public class AfApiAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		if (args.EventName == "on_afapi_request") {
			Do("Do", args.Args);
			return;
		}
	}

	/// <summary>
	/// An active logic must be set when a result arrives, since Controller.Active is used without
	/// the null check that SendActiveLogic makes.
	/// </summary>
	protected override void HandleOnResult(object sender, LogicEventArgs args) {
		Controller.Active.Do(U.Insert<object>(args.Args, args.EventName, 0));
	}


	
}
