/*
 * Sets up a single-player game from the name and player count given on entry. It stores both on
 * Controller, clears MManager, fires the UI events for menus, ads, statistics, players, avatars
 * and curtains, and builds the Manager subclass that matches the name. On the first update it
 * either resumes a saved game through "single_sync", or counts the new game as a loss in advance,
 * creates its save and moves to "game_start".
 */
using Logic;
using System;
using System.Text;
using Domino;

namespace Logic.Domino
{
	public class GameInit : DominoUnityLogicAdvanced
	{
		private String nameGame;
		private int countPlayer;

		public GameInit()
			: base()
		{ 
        }

		public override void OnEnter(params object[] args)
		{
			nameGame = args[0] as string;
			// args[1] must be a boxed int; any other value makes this cast throw.
			countPlayer = (int)args[1];

			Controller.NameGame = nameGame;
			Controller.PlayerCount = countPlayer;
			Controller.MManager = null;


			DoGlobalEvent("on_menu", "single_game");
			DoGlobalEvent("on_admob_load");
			DoGlobalEvent("on_game_menu_singleplayer");
            DoGlobalEvent("on_statistics", "reset");
			DoGlobalEvent("on_gameplay", "start", Controller.NameGame);

			DoGlobalEvent("on_players_show", countPlayer);

			SetAvatars(countPlayer);

			DoGlobalEvent("on_curtain_back", 0.0f, 0.8f);
			DoGlobalEvent("on_curtain_fore", 0.0f, 0.8f);

		    // Each supported name maps to one Manager type built with the same player count and
		    // names; an unknown name throws and leaves Controller.Manager unassigned by this call.
		    switch (nameGame)
			{
			    case "special" : Controller.Manager = new Manager(countPlayer, GameTextManager.PlayerNames); break;
			    case "classic" : Controller.Manager = new ManagerClassic(countPlayer, GameTextManager.PlayerNames); break;
			    case "goat" : Controller.Manager = new ManagerGoat(countPlayer, GameTextManager.PlayerNames); break;
			    case "sea_goat" : Controller.Manager = new ManagerGoatSea(countPlayer, GameTextManager.PlayerNames); break;
			    case "cross" : Controller.Manager = new ManagerCross(countPlayer, GameTextManager.PlayerNames); break;
			    case "donkey" : Controller.Manager = new ManagerDonkey(countPlayer, GameTextManager.PlayerNames); break;
			    case "chchv" : Controller.Manager = new ManagerHHW(countPlayer, GameTextManager.PlayerNames); break;
			    case "muggins" : Controller.Manager = new ManagerMuggins(countPlayer, GameTextManager.PlayerNames); break;
			    case "bergen" : Controller.Manager = new ManagerBergen(countPlayer, GameTextManager.PlayerNames); break;
			    case "block" : Controller.Manager = new ManagerBlocking(countPlayer, GameTextManager.PlayerNames); break;
			    case "draw" : Controller.Manager = new ManagerDraw(countPlayer, GameTextManager.PlayerNames); break;
                case "mexican" : Controller.Manager = new ManagerMexican(countPlayer, GameTextManager.PlayerNames); break;
                default : throw new Exception("Unknown game: " + nameGame);
            }
            //Analytic
            EnvironmentDomino.Analitic.LogScreen("Singleplayer: " + nameGame);
	        // Falls back to the localized "you" text when the user name is empty.
	        Controller.Manager.SetMyName(EnvironmentDomino.UserName.Length > 0 ? EnvironmentDomino.UserName : TextManager.GetString("you"));
		}

	    private void SetAvatars(int countPlayer)
	    {
		    // Only the local slot gets an avatar URL and every other slot stays empty; for
		    // example, 4 players with MY_INDEX 0 give (url, "", "", "").
		    string[] avatars = Utils.CreateArray(countPlayer, string.Empty);
            avatars[Manager.MY_INDEX] = EnvironmentDomino.UserAvatarURL;

		    DoGlobalEvent("on_avatar_show", countPlayer);
		    DoGlobalEvent("on_avatar", "load", avatars);
	    }

        public override void OnUpdate(float deltaTime, params object[] args)
		{
			if (SaveData.CheckSaveGame(nameGame))
			{
			    SetActiveLogic("single_sync");
			}
			else
			{
				// The loss counter is raised as soon as a new game starts, and GameOver lowers it
				// again on a win, so a game that is left unfinished stays counted as a loss.
				string save_key = "scoreboard_" + nameGame + "_lose";
			    int lose = SaveData.Get(save_key, 0);
				UnityEngine.PlayerPrefs.SetInt(save_key, ++lose);
				SaveData.CreateGame(countPlayer, nameGame);
				SetActiveLogic("game_start");
			}
		}
	}
}
