using UnityEngine;
using ru.evrevex.utils;

using Logic;

/// <summary>
/// Routes events named by three inspector fields to the components' Show, Hide and Do, checked in
/// that order and stopping at the first match.
/// </summary>
public class UniversalAssigner : AssignerBase {
 	public string nameEventShow;
	public string nameEventHide;
	public string nameEventDo;
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		if (args.EventName == nameEventShow) {
			Do("Show",args.Args);
			return;
		}
		if (args.EventName == nameEventHide) {
			Do("Hide",args.Args);
			return;
		}
		if (args.EventName == nameEventDo) {
			Do("Do",args.Args);
			return;
		}
	}

	/// <summary>
	/// Returns a new array with element first, e.g. (e, [a, b]) gives [e, a, b]; this overload
	/// takes the array without ref.
	/// </summary>
	protected object[] InsertToArray(object element, object[] array)
	{
		object[] result = new object[array.Length+1];
		array.CopyTo(result,1);
		result[0] = element;
		return result;
	}
}
