/*
 * Sets up the variant named chchv, with four ends, closing doubles and multiple moves, and 6 bones
 * each for four players or 7 otherwise. Points here count against a player. The last mover opens
 * the next round. A last bone of value 12 gives every other player 50 points; otherwise the
 * highest hand, or hands tied for highest, also absorb the other players' points. Holding a
 * value-0 bone at scoring, reaching 101, or closing with a value-0 bone ends the game, and
 * SearchWinner chooses the losers from the same conditions.
 */
namespace Domino
{
    public class ManagerHHW : Manager
    {
        /// <summary>
        /// Holds the Id of a player found holding a value-0 bone during scoring, or -1. If several
        /// players hold one, the last one enumerated is kept.
        /// </summary>
        private int lostOnTheDoubleEmpty;
        /// <summary>
        /// Holds the index of the player who moved last, who opens the next round; it is -1 before
        /// the first Scoring.
        /// </summary>
        private int startNextRound;

        public ManagerHHW(int countPlayer, string[] names)
        {
            lostOnTheDoubleEmpty = -1;
            startNextRound = -1;
            countBones = (countPlayer == 4) ? 6 : 7;
            gameCode = "00";
            gameName = "chchv";
            scoreForGameOver = 101;
            countTailsField = 4;
            isCloseDouble = true;
            isMultipleMove = true;
            isDoublesGame = false;

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            field = new Field(countTailsField);
            algorithm = new Algorithm(this, true, new int[] { 1, 2, 3, 4, 5, 6, 0 });
        }

        public override System.Collections.Generic.List<Bone> GetFirstPlayer()
        {
            if (startNextRound > -1)
            {
                players.Index = startNextRound;
                // The whole hand is returned as the set of allowed opening bones, so the starter
                // may open with any bone.
                return players.Current.Collection;
            }
            else
            {
                return base.GetFirstPlayer();
            }
        }

        protected override PlayResult CheckRoundOver(System.Collections.Generic.List<Bone> fieldAvailable)
        {
            // This override only forwards to the base.
            return base.CheckRoundOver(fieldAvailable);
        }

        public override void Scoring()
        {
            // The last mover is recorded before scoring so they open the next round.
            startNextRound = lastAction.IndexPlayer;
            if (lastAction.BoneMove.GetValue() == 12)
            {
                for (int i = 0; i < players.Count; i++)
                {
                    if (lastAction.IndexPlayer != i)
                    {
                        // When the last bone is worth 12, every other player takes 50 points, both
                        // for the round and for the game.
                        players[i].ScoreRound = 50;
                        players[i].ScoreGame += 50;
                    }
                }
            }
            else
            {
                CalculateScoreByPlayers();

                // GetScoreRoundMax finds one highest hand, and the loop below counts every hand
                // tied with it.
                int playerMaxId = players.GetScoreRoundMax();
                if (players[playerMaxId].ScoreRound == 0)
                {
                    for (int i = 1; i < players.Count; i++)
                    {
                        players[i].ScoreGame += players[i].ScoreRound;
                    }
                }
                else
                {
                    int tiedCount = 0;
                    for (int i = 0; i < players.Count; i++)
                    {
                        if (players[i].ScoreRound == players[playerMaxId].ScoreRound)
                        {
                            tiedCount++;
                        }
                    }

                    // The share is the sum of every round score except playerMaxId's, split evenly
                    // over the tied players with integer division. For example, 20, 20 and 5 give
                    // (20 + 5) / 2 = 12, so both tied players end on 32.
                    int share = 0;
                    for (int i = 0; i < players.Count; i++)
                    {
                        if (i != playerMaxId)
                        {
                            share += players[i].ScoreRound;
                        }
                    }

                    share = share / tiedCount;
                    for (int i = 0; i < players.Count; i++)
                    {
                        if (players[i].ScoreRound == players[playerMaxId].ScoreRound)
                        {
                            players[i].ScoreRound += share;
                            players[i].ScoreGame += players[i].ScoreRound;
                        }
                        else
                        {
                            // Players who are not tied for highest score nothing this round.
                            players[i].ScoreRound = 0;
                        }
                    }
                }
            }
        }

        private void CalculateScoreByPlayers()
        {
            foreach (var item in players.GetEnumerable())
            {
                for (int i = 0; i < item.Collection.Count; i++)
                {
                    if (item.Collection[i].GetValue() == 0)
                    {
                        lostOnTheDoubleEmpty = item.Id;
                    }
                }

                // A lone remaining bone of value 12 counts as 50 instead of its pips.
                if (item.Collection.Count == 1 && item.Collection[0].GetValue() == 12)
                {
                    // Points are added to ScoreRound without resetting it, so they build on
                    // whatever it already holds.
                    item.ScoreRound += 50;
                }
                else
                {
                    for (int i = 0; i < item.Collection.Count; i++)
                    {
                        item.ScoreRound += item.Collection[i].GetValue();
                    }
                }

                item.ScoreBones = item.ScoreRound;
            }
        }

        protected override PlayResult CheckGameOver()
        {
            // The checks run in order: a recorded value-0 holder, then a closing value-0 bone,
            // then the score limit or a hand holding only a value-0 bone.
            if (lostOnTheDoubleEmpty > -1)
            {
                return PlayResult.GameOver;
            }
            else if (lastAction.BoneMove.GetValue() == 0)
            {
                return PlayResult.GameOver;
            }
            else
            {
                for (int i = 0; i < players.Count; i++)
                {
                    if (players[i].ScoreGame >= scoreForGameOver || (players[i].Collection.Count == 1 && players[i].Collection[0].GetValue() == 0))
                    {
                        return PlayResult.GameOver;
                    }
                }

                return PlayResult.None;
            }
        }

        protected override void SearchWinner()
        {
            if (lostOnTheDoubleEmpty > -1)
            {
                // The player caught holding a value-0 bone is the only loser.
                SetPlayersLose(lostOnTheDoubleEmpty);
                return;
            }

            // Closing with a value-0 bone makes every other player a loser.
            if (lastAction.BoneMove.GetValue() == 0)
            {
                for (int i = 0; i < players.Count; i++)
                {
                    if (i != lastAction.IndexPlayer)
                    {
                        playerLose.Add(i);
                    }
                }

                return;
            }

            // Otherwise every player who reached the limit loses.
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].ScoreGame >= scoreForGameOver)
                {
                    playerLose.Add(i);
                }
            }
        }
    }
}
