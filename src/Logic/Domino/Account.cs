/*
 * Lobby state for the account screen. Button names in args[1] trigger sign-in with one of three
 * social networks, start a logout or return to the main lobby. Sign-in results from End, server
 * init results from Response and timeouts from Mod are all turned into localized lobby messages
 * through ShowMessage. waitResponse is set after a successful sign-in or an unbind and is cleared
 * by any Response. As a result, a later 'wait_response_fail' timeout shows its message only while
 * no answer has arrived.
 */
namespace Logic.Domino
{
	public class Account : LobbyBaseLogic
	{
		private ILogic callback;
		private bool waitResponse;

		public override void OnEnter(params object[] args)
		{
			DoGlobalEvent("on_lobby_show", "account");
			DoGlobalEvent("on_account");
			waitResponse = false;
		}

		/// <summary>
		/// args[1] holds the button name; unlisted names are ignored.
		/// </summary>
		public override void Button(params object[] args)
		{
			switch ((string)args[1])
			{
				case "vkontakte": DoGlobalEvent("on_auth_vk"); break;
				case "facebook": DoGlobalEvent("on_auth_fb"); break;
				case "google": DoGlobalEvent("on_auth_g+"); break;
				case "logout": Logout(); break;
				case "escape": SetMainLobby(); break;
				case "message_ok": DoGlobalEvent("on_lobby_message_hide"); break;
			}
		}

		/// <summary>
		/// 'wait_response_fail' is the tag of the 4-second pause started in AuthorizationOk;
		/// 'controller' hands navigation to SendLobbyController, which reads the target screen from
		/// args[1].
		/// </summary>
		public override void Mod(params object[] args)
		{
			if ((args[0] as string) == "wait_response_fail")
			{
				if (waitResponse)
					ShowMessage("wait_response_fail");
			}

			if ((args[0] as string) == "controller")
				SendLobbyController(args);
		}

		public override void End(params object[] args)
		{
			// args[1] carries the event's own parameters; the as cast gives null when it is
			// missing or not an object array.
			object[] paramsArgs = args[1] as object[];

			switch ((string)args[0])
			{
				case "end_auth_ok": AuthorizationOk(paramsArgs); break;
				case "end_data_fail": ShowMessage("end_data_fail"); break;
				case "end_auth_fail": ShowMessage("end_auth_fail"); break;
				case "end_message_close": DoGlobalEvent("on_lobby_message_hide"); break;
			}
		}

		public override void Response(params object[] args)
		{
			// Any response ends the wait, so a pending 'wait_response_fail' pause no longer shows
			// its message.
			waitResponse = false;
			DoGlobalEvent("on_lobby", "message_hide");

			switch (args[1] as string)
			{
				case "init_ok":
					DoGlobalEvent("on_profile_show");
					DoGlobalEvent("on_account");
					// After init, an account type of None means the user is signed out, so the
					// logout text is shown instead of the success text.
					if(EnvironmentDomino.UserAccountType == AuthType.None)
					{
						ShowMessage("logout");
						EnvironmentDomino.SelectEnterInGame = true;
					}
					else
						ShowMessage("auth_ok");
					break;
				case "init_fail": ShowMessage("init_fail"); break;
				// Unbind restarts the init RPC and marks that a response is awaited again.
				case "unbind":
					EnvironmentDomino.SelectEnterInGame = true;
					waitResponse = true;
					DoGlobalEvent("on_rpc_init"); 
					DoGlobalEvent("on_profile_show"); 
					DoGlobalEvent("on_account"); 
					break;
			}
		}

		public override void OnExit(params object[] args)
		{
			DoGlobalEvent("on_lobby", "message_hide");
		}

		private void Logout()
		{
			DoGlobalEvent("on_auth_logout"); 
			DoGlobalEvent("on_lobby", "message_show", TextManager.GetString("waitForLogout"));
			DoGlobalEvent("on_rpc_logout");
		}

		/// <summary>
		/// Shows the success message at once, then starts a 4-second pause whose tag
		/// 'wait_response_fail' comes back through Mod.
		/// </summary>
		private void AuthorizationOk(object[] paramsArgs)
		{
			DoGlobalEvent("on_rpc_init"); 
			ShowMessage("auth_ok");
			waitResponse = true;
			DoGlobalEvent("on_wait_pause", 4.0f, "wait_response_fail");
		}

		/// <summary>
		/// Known keys are replaced by localized text; any other string is shown unchanged.
		/// end_auth_fail and end_data_fail share one text.
		/// </summary>
		private void ShowMessage(string message)
		{
			switch (message)
			{
				case "no_internet": message = TextManager.GetString("Connection error, try again later!"); break;
				case "init_fail": message = TextManager.GetString("Something wrong.\n Please try again later"); break;
				case "wait_response_fail": message = TextManager.GetString("messageAuthWaitRespFail"); break;
				case "end_auth_fail":
				case "end_data_fail": message = TextManager.GetString("messageAuthFail"); break;
				case "auth_ok": message = TextManager.GetString("messageAuthOk"); break;
				case "logout": message = TextManager.GetString("messageLogout"); break;
			}

			DoGlobalEvent("on_lobby_message_show", string.Empty, message);
		}
	}
}
