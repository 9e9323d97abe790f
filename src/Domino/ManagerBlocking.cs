/*
 * Sets up the blocking variant, with 7 bones per player, play to 50, and a blocking-specific
 * algorithm that ranks values from 6 down to 1. The opening player is found by letting each player
 * nominate a best first bone and then choosing among the nominations. Scoring counts the pips left
 * in every hand and gives the whole total to the player who went out, or on a fish to the lightest
 * hand.
 */
namespace Domino
{
    public class ManagerBlocking : Manager
    {
        public ManagerBlocking(int countPlayer, string[] names)
        {
            countBones = 7;
            gameCode = "10";
            gameName = "block";
            scoreForGameOver = 50;
            countTailsField = 2;
            isCloseDouble = false;
            isMultipleMove = false;
            isDoublesGame = false;

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            // The heap limit is set to the heap's full bone count at construction.
            heap.Limit = heap.Collection.Count;
            field = new Field(countTailsField);
            algorithm = new AlgorithmBlocking(this, true, new int[] { 6, 5, 4, 3, 2, 1 });
        }

        /// <summary>
        /// Each player nominates exactly one bone, in index order, so the chosen bone's position in
        /// the nomination list is also the index of the player who opens.
        /// </summary>
        public override System.Collections.Generic.List<Bone> GetFirstPlayer()
        {
            System.Collections.Generic.List<Bone> collection = new System.Collections.Generic.List<Bone>();

            for (int i = 0; i < players.Count; i++)
            {
                collection.Add(algorithm.GetMostSuitableFirstMove(players[i].Collection));
            }

            Bone bone = algorithm.GetMostSuitableFirstMove(collection);
            players.Index = BonesCollection.FindBone(collection, bone);

            return Utils.CreateList(bone);
        }

        public override void Scoring()
        {
            int total = 0;
            // score is declared in the loop header and reset at the end of each pass, so each
            // player's hand is summed on its own.
            for (int i = 0, score = 0; i < players.Count; i++)
            {
                for (int n = 0; n < players[i].Collection.Count; n++)
                {
                    score += players[i].Collection[n].GetValue();
                }

                players[i].ScoreBones = score;
                players[i].ScoreRound += score;
                // total sums ScoreRound after the hand is added, so it includes anything already
                // stored in the round score.
                total += players[i].ScoreRound;

                score = 0;
            }

            if ((result & PlayResult.Fish) == PlayResult.Fish)
            {
                int minBonesScorePlayer = players.GetScoreRoundMin();
                // The lightest hand receives total minus twice its own, which equals the other
                // players' sum minus its own. For example, round scores of 10, 15 and 20 give 45 -
                // 20 = 25.
                players[minBonesScorePlayer].ScoreRound = total - players[minBonesScorePlayer].ScoreRound * 2;
                players[minBonesScorePlayer].ScoreGame += players[minBonesScorePlayer].ScoreRound;

                for (int i = 0; i < players.Count; i++)
                {
                    if (minBonesScorePlayer != i)
                    {
                        players[i].ScoreRound = 0;
                    }
                }
            }
            else
            {
                for (int i = 0; i < players.Count; i++)
                {
                    players[i].ScoreRound = 0;
                }

                // Everyone else is zeroed first, and the last mover then collects the full total,
                // including the pips in its own hand.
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
