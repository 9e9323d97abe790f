using UnityEngine;
using ru.evrevex.utils;

using Logic;

/// <summary>
/// Adds to UniversalAssigner a list of event names whose events call Do with the event name placed
/// before their arguments.
/// </summary>
public class UniversalAdvancedAssigner : UniversalAssigner {
	public string[] nameEventDoAdvanced;

	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		base.HandleOnGlobalEvent(sender,args);

		for(int n = 0; n<nameEventDoAdvanced.Length;n++)
		{
			if (args.EventName == nameEventDoAdvanced[n]) {
				// With no arguments, the empty array itself follows the name. A name listed twice
				// calls Do twice.
				if (args.Args.Length == 0) Do("Do",args.EventName,args.Args);
				else if ((args.Args.Length == 1)) Do("Do",args.EventName,args[0]);
                else if ((args.Args.Length == 2)) Do("Do", args.EventName, args[0], args[1]);
				else Do("Do",InsertToArray(args.EventName,args.Args));
			}
		}
	}
}
