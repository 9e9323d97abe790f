/*
 * Round-end state. OnEnter records statistics and scores, then schedules 'wait_before_opening' to
 * reveal every player's hand and the result banner. It also schedules 'call_button_continue' 1.5 s
 * plus the same correction later. A game-over result leads to ads_show; otherwise the ready prompt
 * appears, and continue fades the fore curtain, whose end starts the next round. Restarting from
 * the menu also fades the curtain first and only then runs the base restart.
 */
using Domino;

namespace Logic.Domino
{
	public class ShowResult : GameLogicBase
	{
		public override void OnEnter(params object[] args)
		{
			DoGlobalEvent("on_statistics", "add", Manager.Players);
			DoGlobalEvent("on_gameplay", "end_round");
			DoGlobalEvent("on_player", "set_score", Manager.Players.GetAllScoreGame());
			DoGlobalEvent("on_player_info", -1, null);

			float pauseCorrection = 0;
			// With extra points, the reveal waits 0.3 s and continue comes at 1.8 s; without them,
			// the reveal waits one frame and continue comes at 1.5 s.
			if (Manager.AdditionalPoints  > 0)
				DoGlobalEvent("on_wait_pause", pauseCorrection = 0.3f, "wait_before_opening");
			else
				DoGlobalEvent("on_wait_frame", 1, "wait_before_opening");
			DoGlobalEvent("on_wait_pause", 1.5f + pauseCorrection, "call_button_continue");
		}

		public override void Button(params object[] args)
		{
			if ((args[1] as string) == "bone")
				DoGlobalEvent("on_fm", "reverse");

			if (!Controller.IsShowMenu && (args[1] as string) == "continue")
			{
				// Result is a set of flags, so GameOver is tested with a mask.
				if ((Manager.Result & PlayResult.GameOver) == PlayResult.GameOver)
					SetActiveLogic("game_over");
				else
					DoGlobalEvent("on_curtain_fore", 1.0f, 0.4f, "end_curtain_continue");

				DoGlobalEvent("on_ready_hide");
			}

			base.Button(args);
		}

		public override void End(params object[] args)
		{
			if ((args[0] as string) == "end_curtain_continue")
			{
				DoGlobalEvent("on_curtain_field", 0f, 0.8f);
				DoGlobalEvent("on_curtain_fore", 0f, 0.4f);
				SetActiveLogic("game_start");
			}

			if ((args[0] as string) == "end_curtain_anew")
				base.OnClickAnew();
		}

		public override void Mod(params object[] args)
		{
			if ((args[0] as string) == "call_button_continue")
			{
				if ((Manager.Result & PlayResult.GameOver) == PlayResult.GameOver)
					SetActiveLogic("ads_show", "game_over");
				else
				{
					DoGlobalEvent("on_helpers_hide");
					DoGlobalEvent("on_ready_show", "s-player");
				}
			}

			if ((args[0] as string) == "wait_before_opening")
			{
				DoGlobalEvent("on_curtain_field", 0.6f, 0.8f);
				for (int i = 0; i < Manager.Players.Count; ++i)
					DoGlobalEvent("on_player", "open", i, Manager.Players[i].Collection, Manager.Players[i].ScoreBones);
				ShowMessageDomino();
			}

			base.Mod(args);
		}

		protected override void OnClickAnew()
		{
			DoGlobalEvent("on_curtain_field", 0f, 0.8f);
			DoGlobalEvent("on_curtain_fore", 1.0f, 0.4f, "end_curtain_anew");
			DoGlobalEvent("on_ready_hide");
		}

		protected void ShowMessageDomino()
		{
			// Fish takes precedence over Win; with neither flag set, the text stays 'GAME OVER!'.
			string message = "GAME OVER!";
			if ((Manager.Result & PlayResult.Fish) == PlayResult.Fish)
				message = "BLOCKED!";
			else if ((Manager.Result & PlayResult.Win) == PlayResult.Win)
				message = "DOMINO!";
			DoGlobalEvent("on_coints", "message", message);
		}
	}
}
