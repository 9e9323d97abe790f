/*
 * Shows the friends page of the lobby, forwards controller mod events to the shared lobby handler,
 * and returns to the main lobby on escape.
 */
using Logic.Domino;

namespace Logic.Domino
{
    public class Friends : LobbyBaseLogic
    {
        public override void OnEnter(params object[] args)
        {
			DoGlobalEvent("on_lobby_show", "friends");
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
    }
}
