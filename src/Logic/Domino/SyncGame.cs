/*
 * Entry state that restores the saved game for the current game name or starts a new one. When
 * saved JSON exists, Manager.Recovery rebuilds the game and the view is reset. The market is then
 * asked to pull as many bone views as there are bones on the field and in all hands, and
 * 'end_market_pull_many' hands them out, field first, then each player. A failed recovery deletes
 * the save and falls back to game_start. A 1 s 'temp_pause' is always requested, and its Mod
 * handler switches to main_block with 'sync'.
 */
using System;
using Domino;
using System.Collections.Generic;

namespace Logic.Domino
{
	public class SyncGame : DominoUnityLogicAdvanced
	{
		public override void OnEnter(params object[] args)
		{
			string jsonData = SaveData.GetShotGame(Controller.NameGame);

			bool startGame = false;
			if (jsonData.Length > 0)
			{
				try
				{
					Manager.Recovery(jsonData);
					// Falls back to the localized 'you' when no user name is set.
					Controller.Manager.SetMyName(EnvironmentDomino.UserName.Length > 0 ? EnvironmentDomino.UserName : TextManager.GetString("you"));

					DoGlobalEvent("on_reset");
					DoGlobalEvent("on_menu_main", "button_enable", null);
					DoGlobalEvent("on_market", "init", Bone.CountInCollection);
					// рескинг имен
					foreach(Player player in Manager.Players.GetEnumerable())
						DoGlobalEvent("on_player_name", player.Id, player.Name);

                    DoGlobalEvent("on_statistics", "recovery", Manager.Players);
					DoGlobalEvent("on_market", "pull_many", GetCountBonesInGame());
				}
				catch (Exception exc)
				{
                    DebugF.LogError("Exception sync game\n" + exc);
                    EnvironmentDomino.Analitic.LogScreen("Error sync: " + Manager.GameName);
					SaveData.RemoveGame(Manager.GameName);
					startGame = true;
				}
			}
			else
				startGame = true;

			if (startGame)
				SetActiveLogic("game_start");

			SetHelpers(Controller.NameGame);
			DoGlobalEvent("on_wait_pause", 1f, "temp_pause");
		}

		public override void End(params object[] args)
		{
			if ((args[0] as string) == "end_market_pull_many")
			{
				List<BoneUnity> pulledBones = (args[1] as List<BoneUnity>);
				// The pulled list is consumed front to back. For example, 5 bones on the field and
				// hands of 4 and 3 give views 0–4 to the field, 5–8 to the first player and 9–11
				// to the second.
				List<BoneUnity> fieldBones = pulledBones.GetRange(0, Manager.Field.Collection.Count);
				DoGlobalEvent("on_field", "recovery", Manager.RecoveryMoves, fieldBones);
				pulledBones.RemoveRange(0, Manager.Field.Collection.Count);

				foreach (Player player in Manager.Players.GetEnumerable())
				{
					List<BoneUnity> playerBones = pulledBones.GetRange(0, player.Collection.Count);
					DoGlobalEvent("on_player", "recover", player.Id, player.Collection, playerBones);
					pulledBones.RemoveRange(0, playerBones.Count);
				}
			}
		}

		public override void Mod(params object[] args)
		{
			if ((args[0] as string) == "temp_pause")
				SetActiveLogic("main_block", "sync");
		}

		private int GetCountBonesInGame()
		{
			int count = Manager.Field.Collection.Count;
			for (int i = 0; i < Manager.Players.Count; ++i)
				count += Manager.Players[i].Collection.Count;

			return count;
		}

		private void SetHelpers(string nameGame)
		{
			if (nameGame == "muggins")
			{
				DoGlobalEvent("on_helpers_show", "Muggins");
				DoGlobalEvent("on_helpers", "reset");
			}
		}
	}
}
