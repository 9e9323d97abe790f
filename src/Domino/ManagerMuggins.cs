/*
 * Runs muggins, in which points are scored during play. After each move, the open ends are summed,
 * and a multiple of five is added to the mover's round score. SetAction replaces the base move
 * handling entirely. Reaching 100 round plus game points ends the game from inside CheckRoundOver.
 * At round end, the winner takes the other hands minus twice its own, rounded to five. The end
 * values are packed 6 bits apiece into the general data string.
 */
namespace Domino
{
    public class ManagerMuggins : Manager
    {
        private int startNextRound;

        public ManagerMuggins(int countPlayer, string[] names)
        {
            startNextRound = -1;
            countBones = (countPlayer == 2) ? 7 : 5;
            gameCode = "11";
            gameName = "muggins";
            scoreForGameOver = 100;
            countTailsField = 4;
            isCloseDouble = false;
            isMultipleMove = false;
            isDoublesGame = false;

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            field = new Field(countTailsField);
            algorithm = new AlgorithmMuggins(this, true, new int[] { 6, 5, 4, 3, 2, 1, 0 });
        }

        public override System.Collections.Generic.List<Bone> GetFirstPlayer()
        {
            if (startNextRound > -1)
            {
                players.Index = startNextRound;
            }
            else
            {
                // Without a stored starter, a random player opens, and their whole hand is offered
                // as the opening choice.
                players.Index = random.Next() % players.Count;
            }

            return players.Current.Collection;
        }

        public override PlayResult SetAction(PlayerAction action)
        {
            // Both a null action and a PutAside of -1 are rejected with an exception.
            if (action == null || action.PutAside == -1)
            {
                throw new System.Exception("Error: incorrect data to perform stroke: " + (action == null ? "null" : action.ToString()));
            }

            field.Run(action);
            lastAction = action;
            // The mover's index is taken from players.Index at the moment of the move.
            lastAction.IndexPlayer = players.Index;
            players.Current.Pull(action.BoneMove);

            // Scoring the move before the round-over check lets these points count toward 100 in
            // CheckRoundOver.
            CalculateScoreInGame(action);

            result = CheckRoundOver(field.GetAvailable());
            // In single mode the round is scored and the game checked at once; otherwise only the
            // result is returned.
            if (isSingleMode && result != PlayResult.None)
            {
                Scoring();
                players.Scoring(lastAction.IndexPlayer, result);
                result |= CheckGameOver();

                if ((result & PlayResult.GameOver) == PlayResult.GameOver)
                {
                    SearchWinner();
                }
            }

            return result;
        }

        public void CalculateScoreInGame(PlayerAction action)
        {
            Bone bone;
            int sum = 0;
            // Index 0 holds the sum, and indexes 1 to CountTails hold each end's value.
            int[] endValues = Utils.CreateArray(field.CountTails + 1, 0);
            // With one bone on the field, its whole value counts.
            if (field.Collection.Count == 1)
            {
                bone = field.Collection[0];
                sum = bone.GetValue();
            }
            else
            {
                for (int i = 0; i < field.CountTails; i++)
                {
                    // The first two tails always count, and the others count only once they hold
                    // more than one bone.
                    if (i < 2 || field[i].Count > 1)
                    {
                        bone = field[i][field[i].Count - 1];
                        // A double at an end counts both halves, and any other bone counts only
                        // its free side. endValues[i + 1] keeps each arm's value for GetGeneralData.
                        sum += (endValues[i + 1] = (bone.IsDouble) ? bone.GetValue() : bone.GetFreeValue());
                    }
                }
            }

            // For example, ends worth 4 and 6 sum to 10 and score 10, while a sum of 13 scores
            // nothing.
            if ((sum % 5) == 0)
            {
                AdditionalPoints = sum;
            }
            else
            {
                AdditionalPoints = 0;
            }

            endValues[0] = sum;
            helperArguments = endValues;
            // AdditionalPoints is overwritten on every move, so it always reflects the latest move
            // only.
            players.Current.ScoreRound += AdditionalPoints;
        }

        protected override PlayResult CheckRoundOver(System.Collections.Generic.List<Bone> fieldAvailable)
        {
            for (int i = 0; i < players.Count; i++)
            {
                // Checked before the base rule, so reaching the limit in mid-round ends the game.
                if ((players[i].ScoreRound + players[i].ScoreGame) >= scoreForGameOver)
                {
                    return PlayResult.GameOver;
                }
            }

            return base.CheckRoundOver(fieldAvailable);
        }

        public override void Scoring()
        {
            int total = 0;
            for (int i = 0, score = 0; i < players.Count; i++)
            {
                for (int n = 0; n < players[i].Collection.Count; n++)
                {
                    score += players[i].Collection[n].GetValue();
                }

                total += score;
                players[i].ScoreBones = players[i].ScoreTemp = score;

                score = 0;
            }

            int minBonesScorePlayer = players.GetScoreTempMin();
            // When the round was won outright, the last mover takes the award even if another hand
            // is lighter.
            if ((result & PlayResult.Win) == PlayResult.Win)
            {
                minBonesScorePlayer = lastAction.IndexPlayer;
            }

            // For example, with the winner holding 0 and the others holding 12 and 9, the raw
            // award is 21, which rounds to 20; a negative result is dropped to 0.
            int award = RoundToFive(total - players[minBonesScorePlayer].ScoreTemp * 2);
            players[minBonesScorePlayer].ScoreRound += (award > 0) ? award : 0;

            for (int i = 0; i < players.Count; i++)
            {
                // Every player's round score, including points scored during play, is folded into
                // the game.
                players[i].ScoreGame += players[i].ScoreRound;
            }
        }

        protected override string GetGeneralData()
        {
            int[] array = helperArguments as int[];
            int packed = 0;
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    // Each value takes 6 bits, first element highest, so every value must lie
                    // between 0 and 63, and five values fill 30 bits of the int.
                    packed <<= 6;
                    packed += array[i];
                }
            }

            return base.GetGeneralData() + '|' + packed.ToString();
        }

        protected override void SetGeneralData(string[] args)
        {
            base.SetGeneralData(args);
            // Five values are unpacked from args[3], matching the four tails plus sum that
            // CalculateScoreInGame stores.
            int packed = int.Parse(args[3]);
            int[] array = new int[5];
            for (int i = array.Length - 1; i >= 0; i--)
            {
                array[i] = packed & 63;
                packed >>= 6;
            }

            helperArguments = array;
        }

        private int RoundToFive(int score)
        {
            // Divides by five, rounds, and multiplies back, so 22 becomes 20 and 23 becomes 25.
            return (int)System.Math.Round(score / 5d) * 5;
        }

        protected override PlayResult CheckGameOver()
        {
            // This override only forwards to the base.
            return base.CheckGameOver();
        }

        protected override void SearchWinner()
        {
            // The highest game score wins.
            SetPlayersWin(players.GetScoreGameMax());
        }
    }
}
