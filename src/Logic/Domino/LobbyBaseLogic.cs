/*
 * Base class for the lobby screens. SendLobbyController maps the name in args[1] to a lobby state,
 * or maps 'quit' to the quit events; unknown names do nothing. Response switches to 'daily'
 * whenever EnvironmentDomino.DailyBonus is set, unless a subclass overrides it as Account does.
 */
namespace Logic.Domino
{
	public class LobbyBaseLogic : DominoUnityLogicAdvanced
	{
		protected void SendLobbyController(object[] args)
		{
			switch (args[1] as string)
			{
				case "main": SetActiveLogic("lobby"); break;
				case "shop": SetActiveLogic("shop"); break;
				case "score": SetActiveLogic("score"); break;
				case "account": SetActiveLogic("account"); break;
				case "settings": SetActiveLogic("settings"); break;
				case "friends": SetActiveLogic("friends"); break;
                case "quit": Quit(); break;
                default: break;
			}
		}

		public override void Response(params object[] args)
		{
            if (EnvironmentDomino.DailyBonus)
                SetActiveLogic("daily");
		}

		protected void SetMainLobby()
		{
			SetActiveLogic("lobby");
		}

		private void Quit()
		{
			DoGlobalEvent("on_lobby_show", "quit");
			DoGlobalEvent("Quit application");
		}
	}
}
