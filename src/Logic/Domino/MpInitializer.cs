/*
 * Sets up a multiplayer game from the room stored on the controller. OnEnter keeps the server's
 * init response, rebuilds the game name, player count, bet, Manager and MManager from the room,
 * and raises the events that switch the view to online play. It then fills in avatars and names.
 * On the next update it logs the screen, shows the muggins helpers if needed and enters "mp_r"
 * with "initialization" and the saved response. OnExit lowers both curtains.
 */
using Domino;

namespace Logic.Domino
{
    public class MpInitializer : DominoUnityLogicAdvanced, ILogic, IUnityLogic
    {
        /// <summary>
        /// Init response kept from OnEnter until OnUpdate passes it on to MpR.
        /// </summary>
        private string response;

        public MpInitializer()
        { 
        }

        public override void OnEnter(params object[] args)
        {
            RoomData room = Controller.Room;
            response = args[0] as string;

            // Must run before the events below, because they read Manager and MManager from the
            // newly built controller state.
            CreateController(room);

            DoGlobalEvent("on_menu", "online_game");
            DoGlobalEvent("on_socket_queue", true);
            DoGlobalEvent("on_admob_load");
            DoGlobalEvent("on_room_info", room);
            DoGlobalEvent("on_reset");
            DoGlobalEvent("on_statistics", "reset");
            DoGlobalEvent("on_gameplay", "start", Controller.NameGame);
            // The field mode flag is true when the field has more than two tails.
            DoGlobalEvent("on_field", "mode", Manager.Field.CountTails > 2);
            DoGlobalEvent("on_menu_main", "button_disable", new string[] { "Anew" });
            DoGlobalEvent("on_players_show", Manager.Players.Count);
            DoGlobalEvent("on_game_menu_multiplayer");

            SetAvatars(room);
            SetNames(room);
        }

        private void SetAvatars(RoomData room)
        {
            string[] avatars = new string[room.UserAvatars.Length];

            // The array has one slot per seat, and each seat's avatar goes into the slot of that
            // seat's local id, so the view sees players in local order.
            for (int i = 0; i < avatars.Length; i++)
            {
                avatars[MManager.GetRealId(i, room.MyIndex)] = room.UserAvatars[i];
            }

            DoGlobalEvent("on_avatar_show", room.RoomSize);
            DoGlobalEvent("on_avatar", "load", avatars);
        }

        /// <summary>
        /// This runs only once: it ends by switching to "mp_r", so its work is deferred to the
        /// first frame after entry.
        /// </summary>
        public override void OnUpdate(float deltaTime, params object[] args)
        {
            Controller.RoomID = string.Empty;
            EnvironmentDomino.Analitic.LogScreen(string.Format("Multiplayer. {0} for {1} players", Controller.NameGame, Controller.PlayerCount));
            SetHelpers(Controller.NameGame);

            SetActiveLogic("mp_r", "initialization", response);
        }

        public override void OnExit(params object[] args)
        {
            DoGlobalEvent("on_curtain_back", 0f, 0f);
            DoGlobalEvent("on_curtain_fore", 0f, 0.8f);
        }

        private void CreateController(RoomData room)
        {
            Controller.NameGame = RoomData.GetGameName(room.Game);
            Controller.PlayerCount = room.RoomSize;
            Controller.Bet = room.Bet;

            Controller.CreateManager(Controller.NameGame, room.RoomSize);
            // The game is marked as not single-player, and the room's limit becomes the score
            // limit.
            Controller.Manager.IsSingleMode = false;
            Controller.Manager.ScoreLimit = room.Limit;

            // ManagerMultiplayer wraps the Manager just created, so it must be built after
            // CreateManager.
            Controller.MManager = new ManagerMultiplayer(Controller.Manager);
        }

        private void SetNames(RoomData room)
        {
            for (int i = 0; i < room.UserNames.Length; i++)
            {
                int player = MManager.GetRealId(i, room.MyIndex, room.RoomSize);

                // An empty server name leaves the player's default name from the Manager in place.
                if (room.UserNames[i].Length > 0)
                {
                    Manager.Players[player].Name = room.UserNames[i];
                }
            }
        }

        private void SetHelpers(string nameGame)
        {
            if (nameGame == "muggins")
            {
                DoGlobalEvent("on_helpers_show", "Muggins");
            }
        }
    }
}
