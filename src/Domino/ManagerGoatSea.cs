/*
 * Scores the sea goat variant, which is played in teams when there are four players. After the
 * first round, the previous round's winner opens. The winner and any partner each receive the
 * opponents' hand total. Until some player's running total reaches 25, these awards are only held
 * in ScoreMemory and the game scores stay at 0; on the round that crosses 25, the running totals
 * move into ScoreGame. Playing a value-0 bone, or a value-12 bone while the opponents hold more
 * than 25, ends the game at once with that player as winner.
 */
namespace Domino
{
    public class ManagerGoatSea : Manager
    {
        /// <summary>
        /// Stays -1 until the first Scoring; after that it holds the last round's winner, who also
        /// opens the next round.
        /// </summary>
        private int indexPlayerStart;
        /// <summary>
        /// Set by CheckGameOver when a special bone ends the game, so SearchWinner can skip the
        /// score comparison.
        /// </summary>
        private int indexWinSpecial;
        /// <summary>
        /// Flipped to true by SetScorePlayer once any running total reaches 25, and never reset
        /// within this class.
        /// </summary>
        private bool startScoreRecord;
        /// <summary>
        /// Running award total per player, indexed by Player.Id.
        /// </summary>
        private int[] scores;

        public ManagerGoatSea(int countPlayer, string[] names)
        {
            countBones = 7;
            startScoreRecord = false;
            indexPlayerStart = -1;
            indexWinSpecial = -1;
            gameCode = "00";
            gameName = "sea_goat";
            scoreForGameOver = 125;
            countTailsField = 2;
            isCloseDouble = false;
            isMultipleMove = true;
            isDoublesGame = (countPlayer == 4);
            scores = Utils.CreateArray(countPlayer, 0);

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            field = new Field(countTailsField);
            algorithm = new Algorithm(this, true, new int[] { 0, 1, 2, 3, 4, 5, 6 });
        }

        public override System.Collections.Generic.List<Bone> GetFirstPlayer()
        {
            // After the first round, the stored winner opens, playing the bone the algorithm rates
            // best from their own hand.
            if (indexPlayerStart > -1)
            {
                players.Index = indexPlayerStart;
                Bone bone = algorithm.GetMostSuitableFirstMove(players.Current.Collection);
                return Utils.CreateList(bone);
            }
            else
            {
                return base.GetFirstPlayer();
            }
        }

        public override void Scoring()
        {
            int opponentsScore, indexPair;
            {//определяем счет выигравшего и пару выигравшего
                for (int i = 0; i < players.Count; i++)
                {
                    var currPlayer = players[i];
                    // GetPlayerScore can give special values of 25, 50 or 75 instead of the plain
                    // pip sum.
                    int score = GetPlayerScore(players[i]);
                    players[i].ScoreTemp = score;
                    currPlayer.ScoreBones = score;
                }

                if ((result & PlayResult.Fish) == PlayResult.Fish)
                {
                    // On a fish, the player with the lowest hand value is treated as the winner.
                    indexPlayerStart = players.GetScoreTempMin();
                }
                else
                {
                    indexPlayerStart = lastAction.IndexPlayer;
                }

                // In team play, the partner sits opposite, at seats 0-2 or 1-3; otherwise there is
                // no partner and the index is -1.
                indexPair = (isDoublesGame) ? GetPairPlayer(indexPlayerStart) : -1;
            }

            // The opponents' score is the hand value of everyone except the winner and the
            // winner's partner.
            opponentsScore = 0;
            foreach (var item in players.GetEnumerable())
            {
                if (item.Id != indexPlayerStart && item.Id != indexPair)
                {
                    opponentsScore += item.ScoreTemp;
                }
            }

            // Whether recording had already started is saved first, so the code can tell the round
            // in which recording begins.
            var wasScoreRecord = startScoreRecord;
            if (indexPlayerStart > -1)
            {//начисляем очки выигравшему
                SetScorePlayer(players[indexPlayerStart], opponentsScore);
            }

            if (indexPair > -1)
            {//начисляем очки паре выигравшему
                SetScorePlayer(players[indexPair], opponentsScore);
            }

            // Before recording starts, each award is kept only in ScoreMemory, and the round and
            // game scores are reset to 0.
            if (!startScoreRecord)
            {
                for (int i = 0; i < players.Count; i++)
                {
                    players[i].ScoreMemory = scores[i];
                    players[i].ScoreGame = 0;
                    players[i].ScoreRound = 0;
                }
            }
            else if (!wasScoreRecord)
            {
                for (int i = 0; i < players.Count; i++)
                {
                    players[i].ScoreMemory = 0;
                    players[i].ScoreGame = scores[i];
                }
            }
        }

        protected override void SearchWinner()
        {
            if (indexWinSpecial > -1)
            {
                SetPlayersWin(indexWinSpecial);
            }
            else
            {
                int playerWinIndex = players.GetScoreGameMax();

                if (isDoublesGame)
                {
                    playerWin.Add(playerWinIndex);
                    playerWin.Add(GetPairPlayer(playerWinIndex));
                }
                else
                {
                    SetPlayersWin(playerWinIndex);
                }
            }
        }

        protected override PlayResult CheckGameOver()
        {
            // A value-0 bone always ends the game. A value-12 bone ends it only if GetScoreRound
            // for the mover exceeds 25.
            if (lastAction.BoneMove.GetValue() == 0 || (lastAction.BoneMove.GetValue() == 12 && GetScoreRound(lastAction.IndexPlayer) > 25))
            {
                indexWinSpecial = lastAction.IndexPlayer;
                return PlayResult.GameOver;
            }

            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].ScoreGame >= scoreForGameOver)
                {
                    return PlayResult.GameOver;
                }
            }

            return PlayResult.None;
        }

        /// <summary>
        /// Sums ScoreTemp over every player except indexPlayer and the partner of indexPlayerStart.
        /// </summary>
        private int GetScoreRound(int indexPlayer)
        {
            int score = 0;
            int indexPair = -1;
            if (isDoublesGame)
            {
                indexPair = GetPairPlayer(indexPlayerStart);
            }

            for (int i = 0; i < players.Count; i++)
            {
                if (indexPair != i && indexPlayer != i)
                {
                    score += players[i].ScoreTemp;
                }
            }

            return score;
        }

        /// <summary>
        /// A last bone of value 0 scores 25 and a last bone of value 12 scores 50. Two bones score
        /// 75 only when one is worth 0 and the other 12; every other hand falls back to the plain
        /// pip sum.
        /// </summary>
        private int GetPlayerScore(Player player)
        {
            if (player.Collection.Count == 1)
            {
                if (player.Collection[0].GetValue() == 0)
                {
                    return 25;
                }
                else if (player.Collection[0].GetValue() == 12)
                {
                    return 50;
                }
            }
            else if (player.Collection.Count == 2)
            {
                int score = 0;
                for (int i = 0; i < 2; i++)
                {
                    int tempScore = player.Collection[i].GetValue();
                    score += (tempScore == 0) ? 25 : ((tempScore == 12) ? 50 : 0);
                }

                if (score == 75)
                {
                    return score;
                }
            }

            int result = 0;
            foreach (var item in player.Collection)
            {
                result += item.GetValue();
            }

            return result;
        }

        private void SetScorePlayer(Player player, int countScore)
        {
            player.ScoreMemory = 0;
            player.ScoreRound = countScore;
            player.ScoreGame += player.ScoreRound;
            // The running total is increased by the updated game score, and reaching 25 switches
            // recording on.
            if ((scores[player.Id] += player.ScoreGame) >= 25)
            {
                startScoreRecord = true;
            }
        }

        /// <summary>
        /// Maps each of seats 0 to 3 to the seat opposite; any other index yields -1.
        /// </summary>
        private int GetPairPlayer(int indexPlayer)
        {
            switch (indexPlayer)
            {
                case 0: return 2;
                case 1: return 3;
                case 2: return 0;
                case 3: return 1;
                default: return -1;
            }
        }
    }
}
