/*
 * Decides each turn of a round in progress. On entry, while Manager.Result is zero, it updates
 * scores, moves to the next player unless syncing, shows field hints, saves a snapshot and picks
 * the next logic; a non-zero result saves and moves to "show_result". The local player goes to
 * "player_run" with the bones drawn from the heap and the playable ones, while a rival gets an AI
 * action or a skip before "rival_run". Turn selection waits while the menu is shown and resumes
 * when the menu hides.
 */
using System;
using System.Collections.Generic;
using Domino;

namespace Logic.Domino
{
	public class MainBlock : GameLogicBase
	{
		public MainBlock()
			: base()
		{ 
        }

		public override void OnEnter(params object[] args)
		{
			bool sync = args.Length > 0 && args[0] as string == "sync";

			DoGlobalEvent("on_field", "blocked", Manager.Field.BlockedTrain);

			if ((int)Manager.Result == 0)
			{
				DoGlobalEvent("on_player", "set_score", Manager.Players.GetTotalScore());

				// When syncing, the saved current player is kept rather than advanced.
				if (Manager.CheckNextPlayer() && !sync) Manager.NextPlayer();

				if (Manager.Field.ClosingBone != null)
					DoGlobalEvent("on_field", "show_lights", Manager.Field.ClosingBone);

				DoGlobalEvent("on_field", "train_select", Manager.GetAvailableTails());
				SaveData.SetShotGame(Manager.GameName, Manager.Snapshot());

				// A synced save whose field has not started still needs a first move, so it goes
				// through first-player selection instead.
				if (sync && !Manager.Field.IsInit) SelectActiveLogicFirstRun();
				else SelectActiveLogic();
			}
			else
			{
				SaveData.SetShotGame(Manager.GameName, Manager.Snapshot());
				SetActiveLogic("show_result", "main_block");
			}
		}

		protected override void HideMenu()
		{
			base.HideMenu();
			SelectActiveLogic();
		}

		public override void Button(params object[] args)
		{
            base.Button(args);
    	}

		public override void End(params object[] args)
		{
			if (args[0] as string == "end_menu_hide")
			{
                SelectActiveLogic();
            }
        }

        private void SelectActiveLogicFirstRun()
        {
            List<Bone> bonesFirstMove = Manager.GetFirstPlayer();
            if (Manager.Players.Index == Manager.MY_INDEX)
            {
                SetActiveLogic("player_run", Manager.Players.Index, new Queue<Bone>(), bonesFirstMove);
            }
            else
            {
                Queue<Bone> queue = new Queue<Bone>();
                PlayerAction action = Manager.Algorithm.SelectAction(bonesFirstMove);
                Manager.SetAction(action);
                SetActiveLogic("rival_run", Manager.Players.Index,  queue, action);
            }
            CheckHelpers(Controller.NameGame);
        }

		private void SelectActiveLogic()
		{
			if (Controller.IsShowMenu) return;

			CheckHelpers(Controller.NameGame);

			Queue<Bone> queue = new Queue<Bone>();
			List<Bone> available = GetBonesFromMarket(queue);

			if (Manager.Players.Index == Manager.MY_INDEX)
			{
				SetActiveLogic("player_run", Manager.Players.Current.Id, queue, available);
			}
			else
			{
				PlayerAction action = null;

				if (available.Count > 0)
				{
					action = Manager.Algorithm.SelectAction();
                    
			        // With one bone on the field, the side to attach to is chosen from the value
			        // the two bones share.
			        if (Manager.Field.Collection.Count == 1) action = SelectSideFirstRun(action);

			        Manager.SetAction(action);
				}
				else
				{
					Manager.SkipAction();
				}
				SetActiveLogic("rival_run", Manager.Players.Current.Id, queue, action);
			}
		}

		private void CheckHelpers(String nameGame)
		{
			if (nameGame == "muggins")
			{
				DoGlobalEvent("on_helpers", "set", Manager.HelperArguments);
			}
		}

		private PlayerAction SelectSideFirstRun(PlayerAction result)
		{
			int value = result.GetCommonValue();
			// PutAside becomes 1 when the shared value exceeds the field bone's SideA, else 0; for
			// a field bone 2-5 and a shared value of 5, the result is 1.
			if (value > result.BoneField.SideA)
				result.PutAside = 1;
			else
				result.PutAside = 0;

			return result;
		}

		private List<Bone> GetBonesFromMarket(Queue<Bone> queue)
		{
			List<Bone> available;
			List<Bone> closing = Manager.Field.GetAvailable();
			
			int count = 0;
			// Draws into the queue until the current player can play or the heap is empty; a
			// positive QuoteForAddingBone caps the draws, so a quota of 2 allows two draws and
			// breaks before a third, while zero means no cap.
			while ((available = Manager.Players.Current.GetAvailable(closing)).Count == 0 && !Manager.Heap.IsEmpty)
			{
				if (Manager.QuoteForAddingBone > 0 && ++count > Manager.QuoteForAddingBone)
					break;

				queue.Enqueue(Manager.AddingBone());
			}

			return available;
		}
	}
}
