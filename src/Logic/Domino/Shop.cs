/*
 * Shows the market page of the lobby and routes its buttons. Restore and buy go to private
 * handlers, with the buy index arriving as a boxed int. Escape returns to the main lobby, and
 * controller events and responses use the shared lobby handling.
 */
using Logic.Domino;

namespace Logic.Domino
{
    public class Shop : LobbyBaseLogic
    {
        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_lobby_show", "market");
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
			switch(args[1] as string)
			{
				case "restore":
					OnClickRestore();
					break;
				case "buy":
					OnClickBuy((int)args[2]);
					break;
				case "escape":
					SetMainLobby();
					break;
			}
		}

		private void OnClickRestore()
		{
			
		}

		private void OnClickBuy(int index)
		{
			
		}

		public override void Response(params object[] args)
		{
			base.Response(args);
		}
    }
}
