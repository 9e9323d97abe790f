/*
 * Sets up the donkey variant with four ends, closing doubles, multiple moves and team play with
 * four players. Scoring sums each hand and banks the points into the game only once a hand exceeds
 * 12. Smaller hands are carried forward in ScoreMemory. SearchWinner marks the player with the
 * highest game score as the loser.
 */
namespace Domino
{
    public class ManagerDonkey : Manager
    {
        public ManagerDonkey(int countPlayer, string[] names)
        {
            countBones = (countPlayer == 2) ? 7 : 5;
            gameCode = "00";
            gameName = "donkey";
            scoreForGameOver = 101;
            countTailsField = 4;
            isCloseDouble = true;
            isMultipleMove = true;
            isDoublesGame = (countPlayer == 4);

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            heap.Limit = 1;
            field = new Field(countTailsField);
            algorithm = new Algorithm(this, true, new int[] { 1, 0, 2, 3, 4, 5, 6 });
        }

        public override void Scoring()
        {
            int score;
            for (int i = 0; i < players.Count; i++)
            {
                score = 0;
                for (int n = 0; n < players[i].Collection.Count; n++)
                {
                    score += players[i].Collection[n].GetValue();
                }

                players[i].ScoreBones = score;
                // A hand worth 12 or less is held back. For example, a hand of 10 adds 10 to
                // ScoreMemory, and a later hand of 15 then books 25 into the round and game
                // scores.
                if (score > 12)
                {//игрок закрыл игру - получпет зарезервированные очки и все очки которые есть у него на руках
                    players[i].ScoreRound = players[i].ScoreMemory + score;
                    players[i].ScoreMemory = 0;
                    players[i].ScoreGame += players[i].ScoreRound;
                }
                else //в ином случае сохраняем очки на руках
                {
                    players[i].ScoreMemory += score;
                    players[i].ScoreRound = 0;
                }
            }

            // Only when the round ended without a fish does the player who went out lose any
            // held-back points.
            if ((result & PlayResult.Fish) == 0)
            {//обнуляем очки тому, кто закрыл игру
                players[lastAction.IndexPlayer].ScoreMemory = 0;
            }
        }

        protected override void SearchWinner()
        {
            SetPlayersLose(players.GetScoreGameMax());
        }

        /// <summary>
        /// Gives both indexed players their combined round score; for example, round scores of 5
        /// and 8 both become 13.
        /// </summary>
        private void CheckPlayerIndex(int index, int indexA, int indexB)
        {
            int sum = Players[indexA].ScoreRound + Players[indexB].ScoreRound;
            Players[indexA].ScoreRound = sum;
            Players[indexB].ScoreRound = sum;
        }
    }
}
