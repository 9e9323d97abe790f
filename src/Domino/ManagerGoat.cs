/*
 * Sets up the goat variant with two ends, play to 125 and a heap limit of 1. Hands worth more than
 * 12 are banked into the game together with earlier held-back points, and smaller hands are kept
 * in ScoreMemory. The player who went out loses any points held back.
 */
namespace Domino
{
    public class ManagerGoat : Manager
    {
        public ManagerGoat(int countPlayer, string[] names)
        {
            countBones = 7;
            gameCode = "00";
            gameName = "goat";
            scoreForGameOver = 125;
            countTailsField = 2;
            isCloseDouble = false;
            isMultipleMove = false;
            isDoublesGame = false;

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            field = new Field(countTailsField);
            algorithm = new Algorithm(this, true, new int[] { 1, 0, 2, 3, 4, 5, 6 });
            heap.Limit = 1;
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
                // For example, a hand of 9 is only held back, while a hand of 14 with 9 held back
                // books 23 to the round and the game.
                if (score > 12)
                {//игрок закрыл игру - получпет зарезервированные очки и все очки которые есть у него на руках
                    players[i].ScoreRound = players[i].ScoreMemory + score;
                    players[i].ScoreMemory = 0;
                    players[i].ScoreGame += players[i].ScoreRound;
                }
                else//в ином случае сохраняем очки на руках
                {
                    players[i].ScoreMemory += score;
                    players[i].ScoreRound = 0;
                }
            }

            if ((result & PlayResult.Fish) == 0)
            {//обнуляем очки тому, кто закрыл игру
                players[lastAction.IndexPlayer].ScoreMemory = 0;
            }
        }

        protected override PlayResult CheckRoundOver(System.Collections.Generic.List<Bone> fieldAvailable)
        {
            // This override only forwards to the base, so the round ends by Manager's rule.
            return base.CheckRoundOver(fieldAvailable);
        }
    }
}
