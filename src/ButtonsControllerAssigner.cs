/*
 * Calls the parameterless ButtonDisable or ButtonEnable on "on_button_disable" and
 * "on_button_enable". An "on_button" result is reported as a "button" press with its first
 * argument; other results are dropped.
 */
using UnityEngine;
using ru.evrevex.utils;

using Logic;

public class ButtonsControllerAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		switch(args.EventName)
		{
			case "on_button_disable":
                this.DoMethod("ButtonDisable");
				break;
			case "on_button_enable":
                this.DoMethod("ButtonEnable");
				break;
		}
	}

	protected override void HandleOnResult(object sender, LogicEventArgs args) {
		if (args.EventName == "on_button") {
			SendActiveLogic("button",args[0]);
		}
	}
}
