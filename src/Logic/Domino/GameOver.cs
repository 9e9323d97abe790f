/*
 * Ends a single-player game. Entry updates the win and loss scoreboard for the current game name,
 * removes the saved game and starts curtains whose "call_message" callback shows the game-over
 * message; confirming with ok or escape leaves through "exit_game".
 */
using Logic;
using System;

namespace Logic.Domino
{
	public class GameOver : GameOverBase
	{
		public GameOver()
			: base()
		{
        }

		public override void OnEnter(params object[] args)
		{

			DoGlobalEvent("on_curtain_field", 0.5f, 0.8f, "call_message");
			DoGlobalEvent("on_curtain_back", 0.5f, 0.8f);

			// A 0 in PlayerWin counts as the local player winning: the win count rises, and the
			// loss added at game start is taken back, floored at zero.
			if (Manager.PlayerWin.IndexOf(0) > -1)
			{
				string save_key = "scoreboard_" + Controller.NameGame + "_win";
				countWin = SaveData.Get(save_key, 0);
				SaveData.Set(save_key, ++countWin);
				save_key = "scoreboard_" + Controller.NameGame + "_lose";
				countLose = SaveData.Get(save_key, 0);
				if (--countLose < 0) countLose = 0;
				SaveData.Set(save_key, countLose);
			}
			else
			{
				countWin = SaveData.Get("scoreboard_" + Controller.NameGame + "_win", 0);
				countLose = SaveData.Get("scoreboard_" + Controller.NameGame + "_lose", 0);
			}

			SaveData.RemoveGame(Manager.GameName);
		}

		public override void Button(params object[] args)
		{
			if (args[1] as string == "ok" || args[1] as string == "escape")
			{
				DoGlobalEvent("on_curtain_back", 1.0f, 0.8f);
				DoGlobalEvent("on_menu_hide");
				SetActiveLogic("exit_game");
			}
		}

		public override void Mod(params object[] args)
		{
			if (args[0] as string == "call_message")
			{
				CallMessageGameOver(false, Manager.PlayerWin, Manager.PlayerLose);
			}
		}

		public override void OnExit(params object[] args)
		{
			DoGlobalEvent("on_message_go_hide");
			DoGlobalEvent("on_curtain_field", 0.0f, 0.4f);
		}
	}
}
