/*
 * Runs the main lobby page. On entry it re-sends the server init when the last one is over ten
 * seconds old, shows the page and profile, and jumps to the daily bonus when one is pending. The
 * single and multi buttons store the target logic and hide the lobby; the end_lobby hidden event
 * then switches to it.
 */
using System;
using UnityEngine;

using Logic.Domino;

namespace Logic.Domino
{
    public class Lobby : LobbyBaseLogic
    {
        private string selectGame;

        public override void OnEnter(params object[] args)
        {
			selectGame = string.Empty;

			// Example: with an init at 5 s and entry at 16 s, 15 < 16, so a new init goes out and
			// the timestamp moves to 16.
			if(Controller.InitResponseTime + 10 < Time.time)
			{
				Controller.InitResponseTime = Time.time;
				DoGlobalEvent("on_rpc_init");
			}

			DoGlobalEvent("on_lobby_show", "main");
			DoGlobalEvent("on_profile_show");

			if(EnvironmentDomino.DailyBonus)
			{
				SetActiveLogic("daily");
			}
		}

		public override void Mod(params object[] args)
		{
			if((args[0] as string) == "controller")
			{
				SendLobbyController(args);
			}
		}

		public override void Button(params object[] args)
		{
			switch(args[1] as string)
			{
				case "single":
					
					GoToLogic("game_select");

					break;
				case "multi":
					
					GoToLogic("mp_lobby");
					
					break;
				case "friends":
					break;
				case "message_ok":
					DoGlobalEvent("on_lobby_message_hide");
					break;
				case "escape":
					Application.Quit();
					break;
			}
		}

		public override void End(params object[] args)
		{
			switch(args[0] as string)
			{
				case "end_lobby":
					if((args[1] as string) == "hidden")
					{
						if(selectGame.Length > 0)
						{
							SetActiveLogic(selectGame);
						}
						else
						{
							throw new Exception("Not was chosen logic");
						}
					}
					break;
			}
		}

		private void GoToLogic(string nameLogic)
		{
			selectGame = nameLogic;

			DoGlobalEvent("on_lobby_hide");
		}

		public override void Response(params object[] args)
		{
			base.Response(args);
		}
    }
}
