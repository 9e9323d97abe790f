/*
 * Passes chat events, room info and resets to the components' OnChatEvent, SetRoomInfo and Reset.
 * Every component result is re-raised as a global event with its original sender instead of going
 * to the active logic.
 */
using UnityEngine;
using ru.evrevex.utils;

using Logic;

public class ChatUIAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		if (args.EventName == "on_chat_event") {
            DoMethod("OnChatEvent", args[0]);
			return;
		}

        if (args.EventName == "on_room_info")
        {
            DoMethod("SetRoomInfo", args[0]);
            return;
        }

        if (args.EventName == "on_reset") {
            DoMethod("Reset");
            return;
        }

		
	}
    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        Controller.DoGlobalEvent(sender, args);
    }	
}
