/*
 * Drives the account panel opened over another logic. On entry it keeps the caller passed as the
 * first argument, shows the panel and curtains, and warns at once when there is no internet. A
 * successful sign-in arrives through End as end_auth_ok; its parameters are copied into
 * EnvironmentDomino before an init request is sent and a four-second wait starts. waitResponse
 * stays true until init_ok, so wait_response_fail reports a timeout only if no answer came.
 * Closing fades the curtain with a curtain_back tag, and that Mod call hides the panel and hands
 * control back to the stored caller.
 */
using System.Text;

using Logic.Domino;
using UnityEngine;

namespace Logic.Domino
{
    public class DominoAccount : DominoUnityLogicAdvanced
    {
        private ILogic callback;

        private bool waitResponse = false;

        public override void OnEnter(params object[] args)
        {
			// Kept so the curtain_back step can return control to whoever opened the panel; an
			// argument that is not an ILogic leaves this null.
			callback = args[0] as ILogic;

			DoGlobalEvent("on_account_show");
			DoGlobalEvent("on_curtain_back", 0.4f, 0.4f);
			DoGlobalEvent("on_curtain_fore", 0.0f, 0.8f);

			if(!MainSettings.internetConnectionActive)
			{
				ShowMessage("no_internet");
				DoGlobalEvent("on_btn_enable", new string[] {"OkAccountMessBtn"});
			}

			waitResponse = false;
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
				case "google":
					DoGlobalEvent("on_auth_g+");
					break;
				case "twitter":
					DoGlobalEvent("on_auth_fb");
					break;
				case "logout":
					Logout();
					break;
				case "btn_OkAccountMessBtn":
				case "escape":
				case "close_account":
					Close();
					break;
				case "btn_CreateAccountBtn":
					break;
				case "message":
					DoGlobalEvent("on_message_hide");
					break;
			}
        }

		public override void Mod(params object[] args)
		{
			if((args[0] as string) == "curtain_back")
			{
				DoGlobalEvent("on_account_hide");
				ParentAdvanced.SetActiveLogic(callback, "account");
			}
			else if((args[0] as string) == "wait_response_fail")
			{
				if(waitResponse)
				{
					ShowMessage("wait_response_fail");
				}
			}
		}

		public override void End(params object[] args)
		{
			// args[1] is read for every end event but only used by end_auth_ok.
			object[] parseParams = args[1] as object[];
			switch(args[0] as string)
			{
				case "end_auth_ok":
					AuthorizationOk(parseParams);
					break;
				case "end_data_fail":
					ShowMessage("end_data_fail");
					break;
				case "end_auth_fail":
					ShowMessage("end_auth_fail");
					break;
				case "end_message_close":
					DoGlobalEvent("on_message_hide");
					break;
			}
		}

		public override void Response(params object[] args)
		{
			switch(args[1] as string)
			{
				case "init_ok":
					waitResponse = false;
					Close();
					break;
				case "init_fail":
					ShowMessage("init_fail");
					break;
			}
		}

		private void Logout()
		{
			if(EnvironmentDomino.UserAccountType == AuthType.FB)
			{
			}
		}

		private void AuthorizationOk(params object[] paramsArgs)
		{
			Debug.LogError(Utils.ToString(paramsArgs));
			// Expects id, name, provider and avatar URL in that order; the provider must arrive as
			// a boxed AuthType or int, or the cast throws.
			EnvironmentDomino.UserAccountId		= paramsArgs[0] as string;
			EnvironmentDomino.UserName			= paramsArgs[1] as string;
			EnvironmentDomino.UserAccountType	= (AuthType)paramsArgs[2];
			EnvironmentDomino.UserAvatarURL		= paramsArgs[3] as string;

			DoGlobalEvent("on_rpc_init");
			ShowMessage("auth_ok");
			waitResponse = true;

			DoGlobalEvent("on_wait_pause", 4f, "wait_response_fail");
		}

		/// <summary>
		/// Maps a message key to its localized text; a key not listed is shown exactly as given.
		/// </summary>
		private void ShowMessage(string message)
		{
			switch(message)
			{
				case "no_internet":
					message = TextManager.GetString("Connection error, try again later!");
					break;
				case "init_fail":
					message = TextManager.GetString("Something wrong.\n Please try again later");
					break;
				case "wait_response_fail":
					message = TextManager.GetString("messageAuthWaitRespFail");
					break;
				case "end_auth_fail":
				case "end_data_fail":
					message = TextManager.GetString("messageAuthFail");
					break;
				case "auth_ok":
					message = TextManager.GetString("messageAuthOk");
					break;
			}

			DoGlobalEvent("on_message_show", new MessageData(message));
		}

		private void Close()
		{
			DoGlobalEvent("on_message_hide");
			DoGlobalEvent("on_curtain_fore", 1.0f, 0.4f, "curtain_back");
			DoGlobalEvent("on_curtain_fore", 1.0f, 0.4f);
		}
    }
}
