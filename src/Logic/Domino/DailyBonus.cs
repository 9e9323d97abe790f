/*
 * Runs the daily-bonus screen of the lobby. On entry it hides the lobby buttons and shows the
 * bonus panel with the reward table and the player's current level and reward. Pressing collect
 * sends a bonus request and starts a three-second pause. waitGetBonus stays set until the
 * get_bonus response arrives, so it blocks repeat requests, and the end of the pause reports a
 * timeout only if no answer came. A successful answer clears the pending-bonus flag in the
 * environment and shows the coins won.
 */
using System.Text;

using UnityEngine;

using Logic.Domino;
using LitJson;

namespace Logic.Domino
{
    public class DailyBonus : LobbyBaseLogic
    {
        private bool waitGetBonus = false;

        /// <summary>
        /// Reward table handed whole to the bonus panel; the amount shown after collecting comes
        /// from EnvironmentDomino.DailyReward, not from this array.
        /// </summary>
        private readonly int[] rewards = new int[] { 25, 50, 75, 100, 150, 200, 250 };

        public override void OnEnter(params object[] args)
        {
			waitGetBonus = false;

			DoGlobalEvent("on_lobby_show", "daily");
            DoGlobalEvent("on_lobby", "button_hide");
			DoGlobalEvent("on_daily", "bonus_show", rewards, EnvironmentDomino.DailyBonusLevel, EnvironmentDomino.DailyReward);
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
			if((args[1] as string) == "collect")
			{
				if(!waitGetBonus)
				{
					DoGlobalEvent("on_rpc_get_bonus");

					DoGlobalEvent("on_wait_pause", 3f, "end_pause_bonus");
					waitGetBonus = true;
				}
			}

			if((args[1] as string) == "message_ok")
			{
				SetActiveLogic("lobby");
				DoGlobalEvent("on_lobby_message_hide");
			}

			if((args[1] as string) == "lobby")
			{
				SetMainLobby();
			}
		}

		public override void Response(params object[] args)
		{
			base.Response(args);

			if((args[0] as string) == "response_error")
			{
				DoGlobalEvent("on_daily", "bonus_hide");
				DoGlobalEvent("on_lobby_message_show", "Error", TextManager.GetString("Connection error, try again later!"));
			}

			if((args[1] as string) == "get_bonus")
			{
				// Cleared before the status is checked, so the later end_pause_bonus shows no
				// timeout message once any answer has come.
				waitGetBonus = false;

				JsonData data = args[2] as JsonData;

				if((string)data["status"] == "OK")
				{
					EnvironmentDomino.DailyBonus = false;
					
					int coin = EnvironmentDomino.DailyReward;
					string message = "+ "+coin+" "+TextManager.GetString("coins")+"!";
					DoGlobalEvent("on_lobby_message_show", TextManager.GetString("Daily bonus"), message);
				}
				else
				{
					DoGlobalEvent("on_lobby_message_show", TextManager.GetString("Something wrong.\n Please try again later"));
				}
			}
		}

		public override void End(params object[] args)
		{
			if((args[0] as string) == "end_pause_bonus")
			{
				if(waitGetBonus)
				{
					DoGlobalEvent("on_lobby_message_show", "Error", TextManager.GetString("textDisconnectTimeout"));
				}
			}
		}

        public override void OnExit(params object[] args)
        {
			DoGlobalEvent("on_lobby", "button_show");
        }
    }
}
