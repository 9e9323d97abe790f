/*
 * Shows the end of a multiplayer round and waits for the players to get ready for the next one.
 * Entry records statistics, reveals each hand and, after a pause, shows the ready button. Socket
 * responses update the per-player ready flags, store the next round's init message or record a
 * game-over outcome. Clicking ready sends the ready request once, or goes to "mp_game_over" once
 * an outcome is known, and an outcome that arrives after the click repeats that check. An init
 * response starts a pause whose end launches "mp_r" with that message.
 */
using System;
using System.Text;
using UnityEngine;
using Domino;

namespace Logic.Domino
{
	public class MpRoundOver : DominoUnityLogicAdvanced
	{
		/// <summary>
		/// One ready flag per player, indexed by real player id and recreated on each entry.
		/// </summary>
		bool[] readyState;
	    private string responseInit = string.Empty;
	    private string responseOver = string.Empty;
	    private bool statisticShowed;

	    private bool readyClicked;
	    private bool readySent;

	    public MpRoundOver()
	        : base()
		{
        }

        //ILogic

        public override void OnEnter(params object[] args)
		{
		    responseOver = string.Empty;
            readyClicked = false;
            readySent = false;
            readyState = new bool[Manager.Players.Count];

		    DoGlobalEvent("on_timer", "reset");
		    DoGlobalEvent("on_gameplay", "end_round");

		    DoGlobalEvent("on_statistics", "add", Manager.Players);
		    DoGlobalEvent("on_player", "set_score", Manager.Players.GetAllScoreGame());

		    DoGlobalEvent("on_player_info", -1, null);

		    DoGlobalEvent("on_curtain_field", 0.6f, 0.8f);
		    DoGlobalEvent("on_wait_pause", 1.0f, "call_button_continue");

            for (int i = 0; i < Manager.Players.Count; i++)
			{
                DoGlobalEvent("on_player", "open", i, Manager.Players[i].Collection, MManager.DataTournament.sumBones[i]);
            }

		    // Passes false here; MpInitResponse passes true when the next round's init arrives.
		    DoGlobalEvent("on_socket_queue", false);
		    ShowMessageDomino();
        }

        public override void Button(params object[] args)
        {
            if (args[1] as string == "bone")
            {
                DoGlobalEvent("on_fm", "reverse");
            }

            if (args[1] as string == "continue")
            {
                OnClickReady();
                DoGlobalEvent("on_ready", "disable");
            }

            base.Button(args);
        }

        public override void Mod(params object[] args)
        {
            if (args[0] as string == "call_button_continue")
            {
                DoGlobalEvent("on_ready_show", "m-player");
                DoGlobalEvent("on_avatar", "ready", readyState);
            }

            base.Mod(args);
        }

        public override void End(params object[] args)
        {
            if (args[0] as string == "end_wait_start")
            {
                SetActiveLogic("mp_r", "initialization", responseInit);
            }
        }

        public override void Socket(params object[] args)
        {
			switch (args[1] as string)
			{
                case "response": SocketResponse(args[2] as string); break;
                case "disconnect": break;
                case "connected": break;
                case "connecting": break;
                default: break;
            }
        }

        public override void OnExit(params object[] args)
        {
			DoGlobalEvent("on_ready_hide");
            DoGlobalEvent("on_curtain_field", 0.0f, 0.8f);
        }

        private void OnClickReady()
	    {
	        readyClicked = true;

		    DebugF.LogError("Press on ready: " + responseOver);
			// A known outcome takes precedence over sending ready.
			if (responseOver == "win" || responseOver == "end" || responseOver == "lose")
			{
                SetActiveLogic("mp_game_over", responseOver);
                return;
            }

			// readySent stops repeated clicks from sending "18" more than once.
			if (!readySent)
				DoGlobalEvent("on_socket", "send", "18");
			readySent = true;
		}

		private void SetReady(string[] args)
		{
		    // A "18" response sets only slot 0 from field 1; otherwise field 3 holds one character
		    // per player, and position i is mapped through GetRealId, so "101" marks the ids for
		    // positions 0 and 2 as ready.
		    if( args[0] == "18" )
			{
				readyState[0] = args[1] == "1";
			}
		    else
			{
				string ready = args[3];
				for (int i = 0; i < readyState.Length; i++)
				{
				    readyState[MManager.GetRealId(i)] = ready[i] == '1';
				}
			}

			DoGlobalEvent("on_avatar", "ready", readyState);
		}

	    private void SocketResponse(string response)
		{
		    // Responses are split on '|' with the code first; any code that is not listed is
		    // ignored.
		    String[] args = response.Split('|');
			switch (args[0])
			{
				case "4": ResponseReconnect(args); break;
				case "18":
				case "48": SetReady(args); break;
				case "30": MpInitResponse(response); break;
				case "51": GameOverWin(response); break;
				case "internet_error":
				// A connection error is handled the same as a "74" loss.
				case "74": GameOverLose(); break;
				case "50": GameOver(response); break;
				default: break;
			}
		}

		private void ResponseReconnect(String[] args)
		{
			if (args[1] == "0")
				SetActiveLogic("mp_disconnect", TextManager.GetString("messageRoomNotExist"));
		}

		private void MpInitResponse(string response)
		{
		    responseInit = response;
		    DoGlobalEvent("on_socket_queue", true);
		    DoGlobalEvent("on_wait_pause", 1.0f, "end_wait_start");
		}

		private void GameOverWin(string response)
		{
			MManager.Response(response);
			responseOver = "win";
		    // If ready was already clicked, the outcome is acted on at once; otherwise it waits
		    // for the click.
		    if (readyClicked) OnClickReady();
        }

		private void GameOverLose()
		{
		    responseOver = "lose";
            if (readyClicked) OnClickReady();
        }

		private void GameOver(string response)
		{
			MManager.Response(response);
			responseOver = "end";
            if (readyClicked) OnClickReady();
        }

        protected void ShowMessageDomino()
		{
			string message = "GAME OVER!";

			// Fish takes priority over Win when both flags are set; with neither flag set, "GAME
			// OVER!" stays.
			if ((Manager.Result & PlayResult.Fish) == PlayResult.Fish) message = "BLOCKED!";
			else if ((Manager.Result & PlayResult.Win) == PlayResult.Win)  message = "DOMINO!";
			DoGlobalEvent("on_coints", "message", message);
		}
	}
}
