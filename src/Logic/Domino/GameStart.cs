/*
 * Starts a round: entry initialises it, resets the board, deals bones from the market and saves a
 * snapshot. Completion events then chain together: the market pull returns the dealt bones, these
 * are split among the players for their init animations, and once each player reports done the
 * first mover is chosen. Control then goes to "player_run" for the local player, or to "rival_run"
 * with an action chosen by the AI.
 */
using System;
using System.Collections.Generic;
using Domino;

namespace Logic.Domino
{
	public class GameStart : GameLogicBase
	{
		int countInitPlayer;

		public GameStart()
			: base()
		{ 
        }

		public override void OnEnter(params object[] args)
		{
			// Entry with "game_menu" skips all setup and leaves the current round as it is.
			if (args.Length > 0 && args[0] as string == "game_menu")
            {
                return;
			}

		    Manager.RoundInit();
		    DoGlobalEvent("on_reset");
		    DoGlobalEvent("on_menu_main", "button_enable", null);
		    DoGlobalEvent("on_market", "init", Bone.CountInCollection);
		    DoGlobalEvent("on_field", "mode", Manager.Field.CountTails > 2);

		    // Reset before dealing, because End counts one "end_player_init" per player.
		    countInitPlayer = 0;
            foreach (Player player in Manager.Players.GetEnumerable())
            {
		        DoGlobalEvent("on_player_name", player.Id, player.Name);
		    }

		    DoGlobalEvent("on_market", "pull_many", Manager.Players.Count * Manager.Players.StartBones);
		    DoGlobalEvent("on_player", "set_score", Manager.Players.GetTotalScore());

		    SetHelpers(Controller.NameGame);
		    SaveData.SetShotGame(Manager.GameName, Manager.Snapshot());
		}

		public override void End(params object[] args)
		{
			if (args[0] as string == "end_market_pull_many")
			{
				StartPlayersInit(args[1] as List<BoneUnity>);
			}

			if (args[0] as string == "end_player_init")
			{
				if (++countInitPlayer >= Manager.Players.Count)
				{
					SelectFirstPlayer();
				}
			}
		}

		public override void Mod(params object[] args)
		{
			base.Mod(args);
		}

		private void SelectFirstPlayer()
		{
			DoGlobalEvent("on_market_hide");
			List<Bone> bonesFirstMove = Manager.GetFirstPlayer();
			if (Manager.Players.Index == Manager.MY_INDEX)
            {
				SetActiveLogic("player_run", Manager.Players.Index, new Queue<Bone>(), bonesFirstMove);
				return;
			}

			Queue<Bone> queue = new Queue<Bone>();
			
			PlayerAction action = Manager.Algorithm.SelectAction(bonesFirstMove);
			Manager.SetAction(action);
			SetActiveLogic("rival_run", Manager.Players.Index, queue, action);
		}

		private void StartPlayersInit(List<BoneUnity> result)
		{
		    foreach (Player player in Manager.Players.GetEnumerable())
			{
			    // The dealt list is sliced by player Id and assumes equal hand sizes; with 7 bones
			    // each, player 2 gets entries 14 to 20.
			    List<BoneUnity> list = result.GetRange(player.Id*player.Collection.Count, player.Collection.Count);
				DoGlobalEvent("on_player_init", player.Id, player.Collection, list, (player.Id + 1) * 0.2f);
			}
		}

		private void SetHelpers(String nameGame)
		{
			if (nameGame == "muggins")
			{
				DoGlobalEvent("on_helpers_show", "Muggins");
				DoGlobalEvent("on_helpers", "reset");
			}
		}
	}
}
