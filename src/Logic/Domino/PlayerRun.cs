/*
 * State for the local player's turn. OnEnter takes the player id, the market queue and the
 * playable bones. While the queue still has bones, an empty list is sent instead of the playable
 * bones, so the player must draw from the market first. A bone click is matched against the
 * field's actions, passed to Manager and animated. The 'end_field_completed' callback then checks
 * the optional closing of a double and a follow-up move with another double before the turn
 * returns to the main block. When nothing is playable and nothing is left to draw or still being
 * pushed, the turn is skipped.
 */
using Domino;
using System.Collections.Generic;
using System.Linq;

namespace Logic.Domino
{
	public class PlayerRun : GameLogicBase
	{
		/// <summary>
		/// Move in progress. OnEnter resets it to null only when it receives arguments.
		/// </summary>
		protected PlayerAction actionPlayer = null;
		/// <summary>
		/// True from MoveAction until 'end_field_completed'; while true, bone clicks are reversed.
		/// </summary>
		protected bool waitFieldCompleted = false;

		/// <summary>
		/// One bone is dequeued per market click.
		/// </summary>
		protected Queue<Bone> queue = null;
		protected int idPlayer = 0;
		protected List<Bone> available = null;

		/// <summary>
		/// Bones already dequeued whose push has not yet ended. The turn is never skipped while any
		/// remain.
		/// </summary>
		protected List<Bone> stackPush = null;
		protected bool isShowCloseMessage = false;

		public PlayerRun()
		{
			stackPush = new List<Bone>();
			NameMainBlock = "main_block";
		}

		protected string NameMainBlock { get; set; }

		/// <summary>
		/// True when the close-double rule is on, the played bone is a double and the field holds
		/// more than one double.
		/// </summary>
		private bool IsCloseDouble
		{
			get
			{
				return Manager.IsCloseDouble
					&& actionPlayer != null
					&& actionPlayer.BoneMove.IsDouble
					&& Manager.Field.CountDouble > 1;
			}
		}

		/// <summary>
		/// True when the multiple-move rule is on, the played bone is a double and the field has
		/// more than one bone.
		/// </summary>
		private bool IsMultipleMove
		{
			get
			{
				return Manager.IsMultipleMove
					&& actionPlayer != null
					&& actionPlayer.BoneMove.IsDouble
					&& Manager.Field.Collection.Count > 1;
			}
		}

		public override void OnEnter(params object[] args)
		{
			waitFieldCompleted = false;
			isShowCloseMessage = false;

			if (args.Length > 2)
			{
				idPlayer = (int)args[0];
				queue = args[1] as Queue<Bone>;
				available = args[2] as List<Bone>;
				actionPlayer = null;
			}

			if (queue.Count > 0)
				DoGlobalEvent("on_market_show");

			SetFingerManagerEnable();
			Refresh();
		}

		protected override void ShowMenu(string nameButton)
		{
			base.ShowMenu(nameButton);
			DoGlobalEvent("on_fm_disable");
		}

		protected override void HideMenu()
		{
			base.HideMenu();
			SetFingerManagerEnable();
		}

		/// <summary>
		/// Game input is ignored while the menu is open, but base.Button still runs so that the
		/// menu buttons keep working.
		/// </summary>
		public override void Button(params object[] args)
		{
			if (!Controller.IsShowMenu)
			{
				if ((args[0] as string) == "button_market")
					OnClickMarket(args);

				switch (args[1] as string)
				{
					case "bone": BoneClick(args[2] as BoneUnity, args[3] as BoneUnity); break;
					case "pass": ClickButtonPass(args[1] as string); break;
					case "cancel": ClickButtonCancel(); break;
					case "ok": ClickButtonOk(); break;
				}
			}

			base.Button(args);
		}

		public override void End(params object[] args)
		{
			switch (args[0] as string)
			{
				case "end_player_pull": PlayerPullEnd(args); break;
				case "end_field_completed": MoveCompleted(); break;
				case "end_player_push": EndPlayerPush(args[1] as Bone); break;
				case "end_wait_skip": GotoMainBlock(); break;
			}
		}

		public override void Mod(params object[] args)
		{
			base.Mod(args);
		}

		public override void OnExit(params object[] args)
		{
			if (Manager.IsMultipleMove)
				DoGlobalEvent("on_message_pass_hide");

			DoGlobalEvent("on_button_enable");
			DoGlobalEvent("on_fm_disable");
	
			if(queue.Count > 0)
				DoGlobalEvent("on_market_hide");
		}

		/// <summary>
		/// Removes the last matching entry and throws if the bone is not pending. Refresh may then
		/// skip the turn if this was the last pending draw and nothing is playable.
		/// </summary>
		private void EndPlayerPush(Bone bone)
		{
			int index = -1;
			for (int i = 0; i < stackPush.Count; ++i )
			{
				if (stackPush[i].Equals(bone))
					index = i;
			}

			if(index == -1)
				throw new System.Exception("NotFound: Trying to remove the bone, which is not in the list of added!");

			stackPush.RemoveAt(index);
			Refresh();
		}

		protected virtual void MoveCompleted()
		{
			waitFieldCompleted = false;
			DoGlobalEvent("on_button_disable");
			CheckCloseBone();
		}

		protected virtual void GotoMainBlock()
		{
			DoGlobalEvent("on_menu", "button_enable");
			SetActiveLogic(NameMainBlock);
		}

		/// <summary>
		/// The close prompt waits for the ok or cancel buttons, and both then continue with
		/// CheckMultiMove.
		/// </summary>
		private void CheckCloseBone()
		{
			if (IsCloseDouble)
			{
				DoGlobalEvent("on_menu", "button_disable");
				DoGlobalEvent("on_message_close_show", TextManager.GetString("close_bone"));
				isShowCloseMessage = true;
			}
			else
				CheckMultiMove();
		}

		private void CheckMultiMove()
		{
			if (IsMultipleMove)
			{
				// Keeps only doubles other than the one just played. The inner while removes
				// elements in place so a shifted element is not skipped. For example, [2|2, 3|4,
				// 5|5] after playing 2|2 becomes [5|5].
				for (int i = 0; i < available.Count; ++i)
				{
					while (i < available.Count && (!available[i].IsDouble || available[i].Id == actionPlayer.BoneMove.Id))
						available.RemoveAt(i);
				}

				// With another double left, the pass message lets the player play it or pass;
				// otherwise the turn ends.
				if (CheckMultiMovesPass())
				{
					DoGlobalEvent("on_player_info", idPlayer, queue.Count > 0 ? new List<Bone>() : available);

					if (available.Count > 0)
					{
						DoGlobalEvent("on_message_pass_show", string.Empty);
						DoGlobalEvent("on_menu", "button_disable");
					}
					else
						GotoMainBlock();
				}
				else
					GotoMainBlock();
			}
			else
				GotoMainBlock();
		}

		/// <summary>
		/// Closes the double both in the field view and in Manager, then continues the same way as
		/// cancel.
		/// </summary>
		protected void ClickButtonOk()
		{
			DoGlobalEvent("on_field", "close", actionPlayer.BoneMove);
			Manager.CloseBone(actionPlayer.BoneMove);
			DoGlobalEvent("on_message_close_hide");
			CheckMultiMove();
			isShowCloseMessage = false;
		}

		protected void ClickButtonCancel()
		{
			DoGlobalEvent("on_message_close_hide");
			CheckMultiMove();
			isShowCloseMessage = false;
		}

		private void ClickButtonPass(string name)
		{
			if (name == "pass")
			{
				DoGlobalEvent("on_message_close_hide");
				GotoMainBlock();
			}
		}

		/// <summary>
		/// Marks the field as busy, records the action and starts the move animation. Hand info is
		/// refreshed here only when neither double rule can extend the turn.
		/// </summary>
		protected virtual void MoveAction(PlayerAction actionPlayer)
		{
			waitFieldCompleted = true;
			Manager.SetAction(actionPlayer);
			DoGlobalEvent("on_player_pull", Manager.Players.Current.Id, actionPlayer.BoneMove);

			if (!Manager.IsCloseDouble && !Manager.IsMultipleMove)
				DoGlobalEvent("on_player_info", Manager.Players.Index, Manager.Players.Current.Collection);
		}

		protected void BoneClick(BoneUnity mBone, BoneUnity fBone)
		{
			// A refused click reverses the dragged bone. On an empty field, any allowed bone is
			// placed without a target as the first move.
			if (isShowCloseMessage || waitFieldCompleted || CheckCorrectAction(mBone, fBone))
				DoGlobalEvent("on_fm", "reverse");
			else if (Manager.Field.IsInit)
			{
				if (Controller.NameGame == "mexican")
					actionPlayer = GetMexicanPlayerAction(mBone.Bone, fBone.Bone);
				else
					actionPlayer = GetPlayerAction(mBone.Bone, fBone.Bone);

				if (actionPlayer != null)
				{
					MoveAction(actionPlayer);
					// The finger manager stays enabled when a double rule may let the player act
					// again.
					if (!IsCloseDouble && !IsMultipleMove)
						DoGlobalEvent("on_fm_disable");
				}
				else
					DoGlobalEvent("on_fm", "reverse");
			}
			else
			{
				DoGlobalEvent("on_menu", "button_enable");
				MoveAction(actionPlayer = new PlayerAction(mBone.Bone));
			}
		}


		protected virtual void SkipRun()
		{
			DoGlobalEvent("on_player", "skip", Manager.Players.Current.Id);
			DoGlobalEvent("on_wait_pause", 1.0f, "end_wait_skip");
			Manager.SkipAction();
		}

		/// <summary>
		/// Returns the first available action whose field bone is the target and pairs with the
		/// played bone, or null if there is none.
		/// </summary>
		protected PlayerAction GetPlayerAction(Bone mBone, Bone fBone)
		{
			List<PlayerAction> actions = Manager.Field.GetAvailablePlayerAction();
			foreach (PlayerAction action in actions)
			{
				if (action.BoneField.Equals(fBone))
				{
					if(action.BoneField.Pairing(mBone))
					{
						action.BoneMove = mBone;
						return action;
					}
				}
			}
			return null;
		}

		protected PlayerAction GetMexicanPlayerAction(Bone mBone, Bone fBone)
		{
			List<PlayerAction> actions = new List<PlayerAction>();
			foreach (PlayerAction action in Manager.Field.GetAvailablePlayerAction())
			{
				if (action.BoneField.Equals(fBone))
				{
					if (action.BoneField.Pairing(mBone))
					{
						action.BoneMove = mBone;
						actions.Add(action);
					}
				}
			}

			// Prefers the action whose PutAside equals the target's Sleeve; otherwise a random
			// matching action is chosen.
			for (int i = 0; i < actions.Count; ++i)
			{
				if (actions[i].PutAside == fBone.Sleeve)
					return actions[i];
			}

			if (actions.Count > 0)
				return Utils.SelectRandom<PlayerAction>(actions);

			return null;
		}

		/// <summary>
		/// Returns true when the click must be refused: a move is animating, the field already has
		/// bones but no target was given, or the bone is not playable.
		/// </summary>
		private bool CheckCorrectAction(BoneUnity mBone, BoneUnity fBone)
		{
			bool nullInit = Manager.Field.IsInit && fBone == null;
			return waitFieldCompleted || nullInit || !BonesCollection.CheckInclude(mBone.Bone, available);
		}

		protected void OnClickMarket(object[] args)
		{
			// args[1] is cast to tk2dEmptyButton, and the BoneUnity is taken from its GameObject.
			if (queue.Count > 0)
				PlayerPushBone((tk2dEmptyButton)args[1]);
			else
				DoGlobalEvent("on_market_hide");
		}

		private void SetFingerManagerEnable()
		{
			DoGlobalEvent("on_fm_enable");
			DoGlobalEvent("on_player_info", idPlayer, queue.Count > 0 ? new List<Bone>() : available);
			DoGlobalEvent("on_fm", "refresh", Manager.Field.GetAvailable(), queue.Count > 0 ? new List<Bone>() : available);
		}

		/// <summary>
		/// The turn is skipped only when the market is empty, no bone is playable and no drawn bone
		/// is still being pushed.
		/// </summary>
		private void Refresh()
		{
			SetFingerManagerEnable();
			if (queue.Count == 0)
			{
				DoGlobalEvent("on_market_hide");
				if (available.Count == 0 && stackPush.Count == 0)
					SkipRun();
			}
		}

		protected void PlayerPushBone(tk2dEmptyButton button)
		{
			BoneUnity bone = button.gameObject.GetComponent<BoneUnity>();
			PlayerPushBone(bone);
		}

		protected void PlayerPushBone(BoneUnity uBone)
		{
			// Disables the clicked market button. The bone given to the player is the queue's
			// head, and the clicked view only carries the animation.
			uBone.SimpleButton.Enabled = false;
			Bone bone = queue.Dequeue();
			stackPush.Add(bone);

			DoGlobalEvent("on_player_push", idPlayer, bone, uBone);
			DoGlobalEvent("on_market", "remove", uBone);
		}

		/// <summary>
		/// args[2] is passed on to the field add event. Extra points from the move are announced as
		/// '+N' coins.
		/// </summary>
		private void PlayerPullEnd(object[] args)
		{
			DoGlobalEvent("on_field", "add", actionPlayer, args[2]);

			if (Manager.AdditionalPoints > 0)
				DoGlobalEvent("on_coints", "coins", "+" + Manager.AdditionalPoints);
		}

		/// <summary>
		/// True if the hand holds a double other than the one just played.
		/// </summary>
		private bool CheckMultiMovesPass()
		{
			foreach (Bone bone in available)
			{
				if (bone.IsDouble && bone.Id != actionPlayer.BoneMove.Id)
					return true;
			}
			return false;
		}
	}
}
