/*
 * Builds the data for the game-over message and raises it as on_message_go_show. Subclasses call
 * CallMessageGameOver with their own winner and loser lists. In multiplayer those lists are
 * ignored and the tournament data held by MManager is used instead. Single-player play uses the
 * passed lists, the win and loss counters and the per-round scores.
 */
using System;
using System.Collections.Generic;
using Domino;

namespace Logic.Domino
{
    public class GameOverBase : DominoUnityLogicAdvanced
    {
        /// <summary>
        /// Not assigned in this class; read only in the single-player branch below.
        /// </summary>
        protected int countLose;
        protected int countWin;

        protected void CallMessageGameOver(bool isRematch, List<int> winnersPlayers, List<int> losersPlayers)
        {
            var args = new MessageGameOverData();
            args.Count = Manager.Players.Count;
            args.isRematch = isRematch;
            // The assignment records the mode and branches on it: a non-null MManager means
            // multiplayer.
            if (args.isMultiplayer=MManager!=null)
            {
                args.avatars = ManagerMultiplayer.SortedInRealArray(Controller.Room.UserAvatars, Controller.Room.MyIndex, args.Count);
                args.pointsPerGame = MManager.DataTournament.pointsPerGame;
                args.placeInTable = MManager.DataTournament.placeInTable;
                args.placeOffset = MManager.DataTournament.placeOffset;
                args.scores = MManager.DataTournament.scores;
                args.winnersPlayers = MManager.DataTournament.winnersPlayers;
                args.losersPlayers = MManager.DataTournament.losersPlayers;
            }
            else
            {
                // Only the local player's slot gets an avatar; every other slot stays an empty
                // string.
                args.avatars = Utils.CreateArray(Manager.Players.Count, string.Empty);
                args.avatars[Manager.MY_INDEX] = EnvironmentDomino.UserAvatarURL;
                args.countLose = countLose;
                args.countWin = countWin;
                args.scores = Manager.Players.GetAllScoreGame();
                args.winnersPlayers = winnersPlayers;
                args.losersPlayers = losersPlayers;
                args.lastRound = GetScoreLastRound();
            }
            args.names = Manager.Players.GetNames();
            DoGlobalEvent("on_message_go_show", args);
        }

        private int[] GetScoreLastRound()
        {
            var result = new int[Manager.Players.Count];
            for (var ix = 0; ix < result.Length; ix++) result[ix] = Manager.Players[ix].ScoreRound;
            return result;
        }
    }
}
