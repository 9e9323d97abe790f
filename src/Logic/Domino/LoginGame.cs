/*
 * Shows the sign-in screen offered before entering the game, with the lobby buttons and background
 * hidden until exit restores them. A successful sign-in sends a server init, stamps the init time
 * and starts a four-second wait. The screen closes on the init reply, on the wait's timeout, on a
 * sign-in failure, or when the player picks guest or escape. Closing clears SelectEnterInGame,
 * shows the profile and opens the lobby.
 */
using UnityEngine;

using Logic.Domino;

namespace Logic.Domino
{
    public class LoginGame : DominoUnityLogicAdvanced
    {
        private bool waitResponse;

        public override void OnEnter(params object[] args)
        {
			waitResponse = false;

			DoGlobalEvent("on_lobby_show", "login");
			DoGlobalEvent("on_lobby", "bg_content", false);
			DoGlobalEvent("on_lobby", "fast_show");
			DoGlobalEvent("on_lobby", "button_hide");

			DoGlobalEvent("on_profile_hide");
        }

		public override void Button(params object[] args)
		{
			switch(args[1] as string)
			{
				case "vkontakte":
					DoGlobalEvent("on_auth_vk");
					break;
				case "facebook":
					DoGlobalEvent("on_auth_fb");
					break;
				case "guest":
				case "escape":
					Close();
					break;
			}
		}

		public override void Mod(params object[] args)
		{
			switch(args[0] as string)
			{
				case "wait_response_fail":
					Close();
					break;
			}
		}

		public override void End(params object[] args)
		{
			// parseParams is never read. A sign-in first sends the new account to the server; the
			// failures just close the screen.
			object[] parseParams = args[1] as object[];
			switch(args[0] as string)
			{
				case "end_auth_ok":
					AuthorizationOk(parseParams);
					break;
				case "end_data_fail":
				case "end_auth_fail":
					Close();
					break;
			}
		}

		private void Close()
		{
			EnvironmentDomino.SelectEnterInGame = false;

			DoGlobalEvent("on_profile_show");

			SetActiveLogic("lobby");
		}

		public override void Response(params object[] args)
		{
			// Init replies are ignored until a sign-in has started one, so a reply to an earlier
			// init does not close the screen.
			if(waitResponse)
			{
				switch(args[1] as string)
				{
					case "init_ok":
					case "init_fail":
						Close();
						break;
				}
			}
		}

        public override void OnExit(params object[] args)
        {
			DoGlobalEvent("on_lobby", "bg_content", true);
			DoGlobalEvent("on_lobby", "button_show");
        }

		private void AuthorizationOk(params object[] paramsArgs)
		{
			waitResponse = true;

			DoGlobalEvent("on_rpc_init");

			Controller.InitResponseTime = Time.time;
			DoGlobalEvent("on_wait_pause", 4f, "wait_response_fail");
		}
    }
}
