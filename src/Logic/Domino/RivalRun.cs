/*
 * State for an opponent's turn, whose move arrives ready-made as a PlayerAction. After an optional
 * random pause of 0.1 to 1.2 s, Refresh asks the market for a bone. Each 'end_market_pull' pushes
 * one bone, and its 'end_player_push' calls Refresh again until the queue is empty. At that point
 * the rival either skips when the action is null or animates the move, and waitRun ensures this
 * happens once. Field completion and the skip pause both lead back to the main block, and bone
 * clicks from the user are reversed.
 */
using System;
using Domino;
using System.Collections.Generic;
using UnityEngine;

namespace Logic.Domino
{
	public class RivalRun : GameLogicBase
	{
		protected Queue<Bone> queue = null;
		protected int idPlayer = 0;
		protected PlayerAction playerAction;
		public bool waitRun;
		protected bool randomTimeoutBeforeRun;

		public RivalRun()
		{
			NameMainBlock = "main_block";
			randomTimeoutBeforeRun = true;
		}

		protected string NameMainBlock { get; set; }

		public override void OnEnter(params object[] args)
		{
			waitRun = false;
			if (args.Length > 1)
			{
				idPlayer = (int)args[0];
				queue = args[1] as Queue<Bone>;
				playerAction = args[2] as PlayerAction;
			}

			// Sends an empty bone list as this player's info.
			DoGlobalEvent("on_player_info", idPlayer, new List<Bone>());

			if (randomTimeoutBeforeRun)
			{
				float randomTime = UnityEngine.Random.Range(0.1f, 1.2f);
				DoGlobalEvent("on_wait_pause", randomTime, "end_random_pause");
			}
			else
				Refresh();
		}

		public override void Button(params object[] args)
		{
			if ((args[1] as string) == "bone")
				DoGlobalEvent("on_fm", "reverse");

			base.Button(args);
		}

		public override void Mod(params object[] args)
		{
			base.Mod(args);
		}

		public override void End(params object[] args)
		{
			switch (args[0] as string)
			{
				case "end_player_push": Refresh(); break;
				case "end_player_pull": SetAction(args); break;
				case "end_field_completed": RunCompleted(); break;
				case "end_wait_skip": SetActiveLogic(NameMainBlock); break;
				case "end_market_pull": PlayerBonePush((BoneUnity)args[1]); break;
				case "end_random_pause": Refresh(); break;
			}
		}

		public virtual void RunCompleted()
		{
			SetActiveLogic(NameMainBlock);
		}

		private void SetAction(object[] args)
		{
			DoGlobalEvent("on_field", "add", playerAction, args[2]);

			if (Manager.AdditionalPoints > 0)
				DoGlobalEvent("on_coints", "coins", "+" + Manager.AdditionalPoints);
		}

		protected void PlayerBonePush(BoneUnity boneUnity)
		{
			// A null view draws no bone.
			if (boneUnity != null)
			{
				boneUnity.SimpleButton.Enabled = false;

				Bone bone = queue.Dequeue();

				DoGlobalEvent("on_player_push", idPlayer, bone, boneUnity);
				DoGlobalEvent("on_market", "remove", boneUnity);
			}
		}

		protected virtual void Refresh()
		{
			if (queue.Count > 0)
				DoGlobalEvent("on_market", "pull");
			else if (!waitRun)
			{ 
				waitRun = true;

				if (playerAction == null)
				{
					DoGlobalEvent("on_player", "skip", Manager.Players.Current.Id);
					DoGlobalEvent("on_wait_pause", 1.0f, "end_wait_skip");
				}
				else
					DoGlobalEvent("on_player_pull", idPlayer, playerAction.BoneMove);
			}
		}
	}
}
