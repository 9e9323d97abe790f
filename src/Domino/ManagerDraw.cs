/*
 * Sets up the draw variant with 7 bones, play to 100 and a descending algorithm order. Scoring
 * totals the pips left in all hands and gives them to the player who went out, or on a fish to the
 * lightest hand as its surplus over the others. The highest game score wins.
 */
namespace Domino
{
    public class ManagerDraw : Manager
    {
        /// <summary>
        /// Leaves every field unset, so a subclass such as ManagerCross must fill them in its own
        /// constructor.
        /// </summary>
        internal ManagerDraw() { }

        public ManagerDraw(int countPlayer, string[] names)
        {
            countBones = 7;
            gameCode = "09";
            gameName = "draw";
            scoreForGameOver = 100;
            countTailsField = 2;
            isCloseDouble = false;
            isMultipleMove = false;
            isDoublesGame = false;

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            field = new Field(countTailsField);
            algorithm = new Algorithm(this, true, new int[] { 6, 5, 4, 3, 2, 1, 0 });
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

                // ScoreTemp keeps this round's hand value so GetScoreTempMin can find the lightest
                // hand on a fish.
                players[i].ScoreTemp = score;
                players[i].ScoreBones = score;
                total += score;

                score = 0;
            }

            if ((result & PlayResult.Fish) == PlayResult.Fish)
            {
                int minBonesScorePlayer = players.GetScoreTempMin();
                // The award is the other players' sum minus the lightest hand's own value. For
                // example, hands of 8, 12 and 20 total 40, so the award is 40 - 16 = 24.
                players[minBonesScorePlayer].ScoreRound = total - players[minBonesScorePlayer].ScoreTemp * 2;
                players[minBonesScorePlayer].ScoreGame += players[minBonesScorePlayer].ScoreRound;
            }
            else
            {
                // Only the last mover's round score is written here; the other players' round
                // scores are left as they were.
                players[lastAction.IndexPlayer].ScoreRound = total;
                players[lastAction.IndexPlayer].ScoreGame += total;
            }
        }

        protected override void SearchWinner()
        {
            playerWin.Add(players.GetScoreGameMax());
        }
    }
}
