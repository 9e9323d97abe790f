/*
 * Shows the settings page of the lobby, passes controller mod events and responses to the shared
 * lobby handling, and returns to the main lobby on escape.
 */
using Logic.Domino;

namespace Logic.Domino
{
	public class Settings : LobbyBaseLogic
	{
        public override void OnEnter(params object[] args)
        {
			DoGlobalEvent("on_lobby_show", "settings");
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
			if((args[1] as string) == "escape")
			{
				SetMainLobby();
			}
		}

		public override void Response(params object[] args)
		{
			base.Response(args);
		}
	}
}
