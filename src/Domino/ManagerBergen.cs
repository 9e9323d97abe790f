/*
 * Sets up the Bergen variant and scores it. Players get 5 bones each with four players and 6
 * otherwise, and play to 15 points with two players or 10 with more. After each move, SetAction
 * adds run points from GetPointsRun to the mover's round score. It flags GameOver as soon as any
 * player's round plus game score reaches the target. At round end, Scoring gives a flat 2 points
 * to the player who went out, or on a fish to a player chosen by double-based rules, and then
 * folds ScoreTemp into the round and game totals.
 */
namespace Domino
{
    public class ManagerBergen : Manager
    {
        public ManagerBergen(int countPlayer, string[] names)
        {
            // Four players get 5 bones each; any other count gets 6.
            countBones = (countPlayer == 4) ? 5 : 6;
            gameCode = "06";
            gameName = "bergen";
            // Two players play to 15 and any other count to 10.
            scoreForGameOver = (countPlayer == 2) ? 15 : 10;
            quoteForAddingBone = 1;
            countTailsField = 2;
            isCloseDouble = false;
            isMultipleMove = false;
            isDoublesGame = false;

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            heap.Limit = 2;
            field = new Field(countTailsField);
            algorithm = new Algorithm(this, true, new int[] { 0, 1, 2, 3, 4, 5, 6 });
        }

        public override PlayResult SetAction(PlayerAction action)
        {
            // The base applies the move first, so GetPointsRun below sees the field with the new
            // bone already on it.
            PlayResult result = base.SetAction(action);

            // The chained assignment puts the run value in AdditionalPoints and also adds it to
            // the mover's round score. For example, two open ends showing the same free value with
            // no double among them add 2.
            players.Current.ScoreRound += AdditionalPoints = GetPointsRun();

            // Round and game scores are summed so the game can end in the middle of a round. The
            // break stops at the first player found, because the flag is the same whichever player
            // reached the target.
            for (int i = 0; i < players.Count; i++)
            {
                if ((players[i].ScoreRound + players[i].ScoreGame) >= scoreForGameOver)
                {
                    result |= PlayResult.GameOver;
                    break;
                }
            }

            return result;
        }

        public override void RoundInit()
        {
            // ScoreTemp holds the 2-point award from the previous Scoring, so it is cleared before
            // the base initialisation to keep it from being counted again.
            for (int i = 0; i < players.Count; i++)
            {
                players[i].ScoreTemp = 0;
            }

            base.RoundInit();
        }

        /// <summary>
        /// Returns the index of the player holding the lowest double, or -1 if nobody holds one.
        /// The strict comparison keeps the lower-indexed player when two doubles have the same
        /// value.
        /// </summary>
        private int FindMinDouble()
        {
            // Starting at CountValuesBone puts minValue above any side value, so the first double found
            // always replaces it.
            int id = -1, minValue = Bone.CountValuesBone;
            for (int i = 0; i < players.Count; i++)
            {
                for (int k = 0; k < players[i].Collection.Count; k++)
                {
                    if (players[i].Collection[k].IsDouble)
                    {
                        int value = players[i].Collection[k].SideA;
                        if (value < minValue)
                        {
                            minValue = value;
                            id = i;
                        }
                    }
                }
            }

            return id;
        }

        public override void Scoring()
        {
            // On a fish, the award depends on whether no player, every player, or only some
            // players still hold a double.
            if ((result & PlayResult.Fish) == PlayResult.Fish)
            {
                int countPlayerHasDouble = GetPlayersWithDouble();

                if (countPlayerHasDouble == 0)
                {
                    DebugF.Log("Если дублей нет ни у кого, 2 очка достаются игроку, у кого на руках наименьшая сумма очков.");
                    int index = GetPlayerMinScore();
                    players[index].ScoreTemp = 2;
                }
                else if (countPlayerHasDouble == players.Count)
                {
                    DebugF.Log("Если дубли есть у всех, 2 очка получает владелец наименьшего дубля.");
                    int index = FindMinDouble();
                    players[index].ScoreTemp = 2;
                }
                else
                {
                    DebugF.Log("Игрок, у которого на руках не осталось дублей, получит 2 очка.");
                    int index = GetPlayerWithoutDoubleMinScore();
                    players[index].ScoreTemp = 2;
                }
            }
            else
            {
                // Without a fish, the player who made the last move went out and takes the 2
                // points.
                players[lastAction.IndexPlayer].ScoreTemp = 2;
            }

            // ScoreRound already carries the run points gathered during play. The award is added
            // to it, and the combined value is then moved into ScoreGame, while ScoreBones reports
            // just the award or 0.
            for (int j = 0; j < players.Count; j++)
            {
                players[j].ScoreBones = players[j].ScoreTemp;
                players[j].ScoreRound += players[j].ScoreTemp;
                players[j].ScoreGame += players[j].ScoreRound;
            }
        }

        /// <summary>
        /// Sums the hand of each player who still has bones, but a player holding any double gets
        /// int.MaxValue and so never beats the int.MaxValue starting minimum. If no eligible player
        /// remains, the result stays 0, and ties keep the lower index.
        /// </summary>
        private int GetPlayerWithoutDoubleMinScore()
        {
            int minScore = int.MaxValue, id = 0;
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].Collection.Count > 0)
                {
                    int score = 0;
                    for (int k = 0; k < players[i].Collection.Count; k++)
                    {
                        if (players[i].Collection[k].IsDouble)
                        {
                            //у игрока есть дубли не считаем его
                            score = int.MaxValue;
                            break;
                        }

                        score += players[i].Collection[k].GetValue();
                    }

                    if (minScore > score)
                    {
                        minScore = score;
                        id = i;
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// Picks the lowest hand total among players who still hold bones. Players with empty hands
        /// are skipped, ties keep the lower index, and 0 is returned if every hand is empty.
        /// </summary>
        private int GetPlayerMinScore()
        {
            int minScore = int.MaxValue, id = 0;
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].Collection.Count > 0)
                {
                    int score = 0;
                    for (int k = 0; k < players[i].Collection.Count; k++)
                    {
                        score += players[i].Collection[k].GetValue();
                    }

                    if (minScore > score)
                    {
                        minScore = score;
                        id = i;
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// Scoring compares this count with players.Count to tell the all-doubles case from the
        /// mixed case.
        /// </summary>
        private int GetPlayersWithDouble()
        {
            int count = 0;
            for (int i = 0; i < players.Count; i++)
            {
                if (CheckHasDouble(players[i].Collection))
                {
                    count++;
                }
            }

            return count;
        }

        private bool CheckHasDouble(System.Collections.Generic.List<Bone> collection)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].IsDouble)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A lone double on the field scores 2. Otherwise only the first two available ends are
        /// compared: equal free values score 3 if either end bone is a double and 2 if neither is,
        /// and anything else scores 0.
        /// </summary>
        private int GetPointsRun()
        {
            if (field.Collection.Count == 1 && field.Collection[0].IsDouble)
            {
                return 2;
            }

            var available = field.GetAvailable();
            if (available.Count > 1)
            {
                var endA = available[0];
                var endB = available[1];

                if (endA.GetFreeValue() == endB.GetFreeValue())
                {
                    return (endA.IsDouble || endB.IsDouble) ? 3 : 2;
                }
            }

            return 0;
        }

        /// <summary>
        /// The player with the highest game score is recorded as the winner.
        /// </summary>
        protected override void SearchWinner()
        {
            playerWin.Add(players.GetScoreGameMax());
        }
    }
}
