/*
 * Handles the lobby's filter panel, opened either to create a room or to select a filter. Escape
 * and applying a filter both return to mp_lobby with "filter", which makes the main lobby request
 * the room list again. Creating a room stores it and goes on to mp_lobby_room, or to the quick
 * purchase when the bet is not covered.
 */
namespace Logic.Domino
{
    public class MpLobbyFilter : DominoUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
            // With no arguments the panel is left as it is.
            if (args.Length <= 0) return;
            switch (args[0] as string)
            {
                case "create":
                    DoGlobalEvent("on_mp_lobby", "create_room");
                    break;
                case "select":
                    DoGlobalEvent("on_mp_lobby", "select_filter");
                    break;
            }
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "escape":
                    SetActiveLogic("mp_lobby", "filter");
                    break;
                case "filter_apply":
                    OnFilterApply();
                    break;
                case "filter_create":
                    OnFilterCreate(args);
                    break;
                case "free_coins":
                    DoGlobalEvent("on_show_adcolony");
                    break;
            }
        }

        private void OnFilterCreate(object[] args)
        {
            // Example: a bet of 500 with a balance of 300 leads to appfastbuy, while a bet of 200
            // leads to room creation.
            Controller.Room = args[2] as RoomData;
            // A bet above the balance sends the player to the quick purchase with the bet and a
            // return to this state; the chosen room stays stored.
            if (Controller.Room.Bet > Controller.Balance) SetActiveLogic("appfastbuy", Controller.Room.Bet, "mp_lobby_filter");
            else SetActiveLogic("mp_lobby_room", "create");
        }

        private void OnFilterApply()
        {
            DoGlobalEvent("on_mp_lobby", "main_screen");
            DoGlobalEvent("on_mp_lobby", "room_clear");
            SetActiveLogic("mp_lobby", "filter");
        }
    }
}
