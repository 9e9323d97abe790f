/*
 * Deals the opening hands of a multiplayer game, then moves to mp_30. Entry resets the table,
 * fills the market and pulls one bone object for each starting bone of every player. When the pull
 * ends, each player is initialised with a staggered delay. Once every player has reported
 * end_player_init, a one-second pause leads on. Entering with "game_menu" leaves the current deal
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domino;

namespace Logic.Domino
{
    public class MpTournamentStart : DominoUnityLogicAdvanced
    {
        private int countInitPlayer;

        public override void OnEnter(params object[] args)
        {
            if (args.Length > 0 && (args[0] as string)=="game_menu") return;
            countInitPlayer = 0;
            DoGlobalEvent("on_button_enable");
            DoGlobalEvent("on_reset");
            DoGlobalEvent("on_market", "init", Bone.CountInCollection);
            DoGlobalEvent("on_wait_frame", 1);
            // Example: 2 players with 7 starting bones pull 14.
            DoGlobalEvent("on_market", "pull_many", Manager.Players.Count*Manager.Players.StartBones);
            CheckHelpers(Controller.NameGame);
        }


        public override void Button(params object[] args)
        {
            if (args[1] as string != "bone") return;
            DoGlobalEvent("on_fm", "reverse");
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_wait_frame":
                    EndWaitFrame();
                    break;
                case "end_market_pull_many":
                    StartPlayersInit(args[1] as List<BoneUnity>);
                    break;
                case "end_player_init":
                    SendPlayerInit();
                    break;
                case "end_wait_pause":
                    SetActiveLogic("mp_30");
                    break;
            }
        }

        private void CheckHelpers(string nameGame)
        {
            if (nameGame == "muggins")
            {
              DoGlobalEvent("on_helpers", "reset");
            }
        }

        private void EndWaitFrame()
        {
            foreach (var player in Manager.Players.GetEnumerable())
                DoGlobalEvent("on_player_name", player.Id, player.Name);
        }

        private void SendPlayerInit()
        {
            // Counts one report per player; the pause starts when the count reaches the number of
            // players.
            if (++countInitPlayer >= Manager.Players.Count) DoGlobalEvent("on_wait_pause", 1f, "end_wait_pause");
        }

        private void StartPlayersInit(List<BoneUnity> result)
        {
            // Id 0 gets MManager.Data.Bones and the first slice of pulled objects.
            DoGlobalEvent("on_player_init", 0, MManager.Data.Bones, result.GetRange(0, MManager.Data.Bones.Count), 0.2f);
            // Each slice starts at Id times the hand size, which lines up only if every hand has
            // the same size; with 7 bones, id 2 takes objects 14 to 20 with a 0.6 s delay.
            foreach (var player in Manager.Players.GetEnumerable())
                if (player.Id > 0)
                    DoGlobalEvent("on_player_init", player.Id, player.Collection,
                        result.GetRange(player.Id*player.Collection.Count, player.Collection.Count), (player.Id + 1)*0.2f);
        }
    }
}
