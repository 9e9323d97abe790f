/*
 * Sends scoreboard and leaderboard events, with all their arguments, to the components'
 * SetScoreboard and SetLeaderboard.
 */
using UnityEngine;
using ru.evrevex.utils;

using Logic;

public class ScoreboardAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
		if (args.EventName == "on_scoreboard_set") {
			Do("SetScoreboard",args.Args);
			return;
		}

		if (args.EventName == "on_leaderboard_set") {
			Do("SetLeaderboard",args.Args);
			return;
		}
	}
}
