/*
 * Starts a multiplayer turn. When the local player is active, it shows their bones and enters
 * "mp_player_run" with the bones allowed as a first move. Otherwise it shows the rival's empty
 * hand, starts that rival's wait timer and goes back to "mp_r" to wait for the server.
 */
using Domino;
using System.Collections.Generic;

namespace Logic.Domino
{
    public class Mp30 : DominoUnityLogicAdvanced, ILogic, IUnityLogic
    {
        public Mp30()
        {

        }

        public override void OnEnter(params object[] args)
        {
            if (MManager.Data.IsMyActive)
            {
                RunMainPlayer();
            }
            else
            {
                RunRivalPlayer();
            }
        }

        private void RunMainPlayer()
        {
            DoGlobalEvent("on_player_info", 0, MManager.Data.Bones);

            // In muggins the whole hand is offered; in other games only the one bone the algorithm
            // picks as the most suitable first move.
            if (Controller.NameGame == "muggins")
            {
                SetActiveLogic("mp_player_run", 0, new Queue<Bone>(), MManager.Data.Bones);
            }
            else
            {
                List<Bone> list = new List<Bone>() { Manager.Algorithm.GetMostSuitableFirstMove(MManager.Data.Bones) };

                SetActiveLogic("mp_player_run", 0, new Queue<Bone>(), list);
            }
        }

        private void RunRivalPlayer()
        {
            // GetRealId turns the server's seat index into the local player id used by the view.
            int idPlayer = MManager.GetRealId(MManager.Data.IndexActive);

            DoGlobalEvent("on_player_info", idPlayer, new List<Bone>());
            DoGlobalEvent("on_timer", "play", idPlayer, ViewSetting.MultiplayerWaitPlayer);

            SetActiveLogic("mp_r");
        }
    }
}
