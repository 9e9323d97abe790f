/*
 * Parses end-of-game and end-of-round messages and writes their results into the Manager: result
 * flags, per-player scores and the hands revealed at the round's end. Every per-seat list in a
 * message comes in server order and is placed by GetRealId. GetRealId reads Data, so Data must be
 * set before either parser runs. A private PlayersController keeps each player's previous game
 * score, so a round's score can be derived from the new total.
 */
using System;
using System.Collections.Generic;

namespace Domino
{
    public class MultiplayerTournaments
    {
        public int CauseGameOver;
        private int CountPlayers;
        public int commandId;

        public List<int> winnersPlayers;
        public List<int> losersPlayers;
        public int[] scores;
        public int[] sumBones;
        public int[] pointsPerGame;
        public int[] placeInTable;
        public int[] placeOffset;
        public PlayResult Result;

        private PlayersController players;
        public MultiplayerData Data;

        private Manager manager;

        public MultiplayerTournaments(Manager manager)
        {
            this.manager = manager;
            players = new PlayersController(manager.Players.Count, manager.Players.StartBones, new string[] { string.Empty, string.Empty, string.Empty, string.Empty });
            CountPlayers = manager.Players.Count;
            winnersPlayers = new List<int>();
            losersPlayers = new List<int>();
        }

        public bool IsGameOverNormal { get { return CauseGameOver == 0; } }

        public void SetGameOver(string[] args)
        {
            // Adds the game-over flag to whatever result is already set. Each call appends the
            // winner's seat, so the list grows across calls.
            manager.Result |= PlayResult.GameOver;
            winnersPlayers.Add(GetRealId(int.Parse(args[3])));

            // 0-Game over, 1-Equal bone, 2-Equal points.
            CauseGameOver = int.Parse(args[5]);

            // Score of each player.
            scores = new int[CountPlayers];
            for (int i = 0; i < CountPlayers; i++)
                scores[GetRealId(i)] = int.Parse(args[6].Substring(i * 3, 3));

            // Point-round for each player.
            pointsPerGame = ArrayParse(args[7].Split(','));
            // The place of each player in the table.
            placeInTable = ArrayParse(args[8].Split(','));
            // The place offset of each player in the table.
            placeOffset = ArrayParse(args[9].Split(','));
        }

        public void SetRoundOver(string[] args)
        {
            // Replaces the previous result rather than adding to it. The game-over flag is added
            // afterwards when args[7] is not "0".
            manager.Result = int.Parse(args[4]) > 0 ? PlayResult.EndRound : PlayResult.EndMove;
            Result = manager.Result;

            for (int i = 0; i < players.Count; i++)
                SetStatistic(players[GetRealId(i)], args[3].Substring(i * 3, 3));

            // Write in the model.
            for (int i = 0; i < players.Count; i++)
            {
                manager.Players[i].ScoreGame = players[i].ScoreGame;
                manager.Players[i].ScoreRound = players[i].ScoreRound;
            }

            // Hands.
            Heap heap = new Heap(Bone.CountValuesBone);
            string[] hands = args[5].Split(',');
            for (int i = 0; i < hands.Length; i++)
            {
                int realId = GetRealId(i);

                manager.Players[realId].Collection.Clear();
                for (int j = 0; j < hands[i].Length; j += 2)
                {
                    Bone bone = heap.GetBone(int.Parse(hands[i].Substring(j, 2)));
                    manager.Players[realId].Collection.Add(bone);
                }
            }

            // Sum of the bones left in each hand.
            sumBones = ArrayParse(args[6].Split(','));

            if (args[7] != "0") manager.Result |= PlayResult.GameOver;

            commandId = int.Parse(args[args.Length - 1]);
        }

        public int GetRealId(int indexFind)
        {
            int index = indexFind - Data.IndexPlayer;
            if (index < 0) index += CountPlayers;

            return index;
        }

        private void SetStatistic(Player player, string scoreValue)
        {
            int scoreGamePrev = player.ScoreGame;
            player.ScoreGame = int.Parse(scoreValue);
            // The round score is the growth of the game score: 30 before and 45 now give 15.
            player.ScoreRound = player.ScoreGame - scoreGamePrev;
        }

        private int[] ArrayParse(string[] values)
        {
            int[] array = new int[values.Length];
            // Rotated as in GetRealId; values are expected to hold one entry per player.
            for (int i = 0; i < array.Length; i++)
                array[GetRealId(i)] = int.Parse(values[i]);
            return array;
        }

        public override string ToString()
        {
            return string.Format("[MultiplayerTournaments: CountPlayers={0}]", CountPlayers);
        }
    }
}
