/*
 * Shows the lobby score page. It asks the server for a leaderboard check, fills the local
 * scoreboard from stored win and loss counts, and passes get_around replies to the leaderboard
 * view before the shared response handling.
 */
using System.Text;

using Logic.Domino;
using Domino;

namespace Logic.Domino
{
    public class Score : LobbyBaseLogic
    {
        private string[] gameLabels;

        public override void OnEnter(params object[] args)
        {
			DoGlobalEvent("on_lobby_show", "score");

			DoGlobalEvent("on_rpc", "leaderboard_check");

			OnClickStatistic();
		}

		public override void Mod(params object[] args)
		{
			if((args[0] as string) == "controller")
			{
				SendLobbyController(args);
			}
		}

		public override void Response(params object[] args)
		{
			if((args[1] as string) == "get_around")
			{
				DoGlobalEvent("on_leaderboard_set", args[2]);
			}

			base.Response(args);
		}

		public override void Button(params object[] args)
		{
			if((args[1] as string) == "escape")
			{
				SetMainLobby();
			}
		}

		private void OnClickStatistic()
        {
            int nameGameCount = SettigsGame.nameGameKey.Length;
			// Labels are built on the first visit only and then reused; each is numbered from one,
			// so the first key becomes "1. " plus its localized name.
			if(gameLabels == null)
			{
				gameLabels = new string[nameGameCount];
				for (int i = 0; i < nameGameCount; i++)
				{
					gameLabels[i] = (i+1).ToString() +". "+TextManager.GetString(SettigsGame.nameGameKey[i]);
				}
			}

			int[] winCount = new int[nameGameCount];
			int[] lostCount = new int[nameGameCount];
			for (int i = 0; i < nameGameCount; i++)
			{
				// Counts are read fresh on every visit from keys such as scoreboard_<game>_win,
				// defaulting to zero.
				winCount[i] = UnityEngine.PlayerPrefs.GetInt("scoreboard_" + SettigsGame.nameGameKey[i] + "_win", 0);
				lostCount[i] = UnityEngine.PlayerPrefs.GetInt("scoreboard_" + SettigsGame.nameGameKey[i] + "_lose", 0);
			}

            DoGlobalEvent("on_scoreboard_set",  gameLabels, winCount, lostCount);
        }
    }
}
