/*
 * Runs the Mexican train variant. Players get 12 bones each with four players or 13 otherwise, and
 * there is one train per player plus one shared. Each round opens with the double whose SideA
 * equals CountValuesBone minus countRound, so each later round opens with a double one lower, and
 * the game ends on round count rather than score. A double played onto a non-empty field is
 * tracked in openDouble; NextPlayer hands it to the field as ClosingBone, and CheckNextPlayer
 * keeps the turn with the same player until it is closed or the player skips. Leftover value-0
 * bones count 50, and the lowest game score wins.
 */
namespace Domino
{
    public class ManagerMexican : Manager
    {
        /// <summary>
        /// The same object as field, kept with its own type for ClosingBone and GetAvailableTails.
        /// </summary>
        private FieldMexican fieldMexican;
        private Bone openDouble;

        private bool skipRunFlag;

        public ManagerMexican(int countPlayer, string[] names)
        {
            countBones = (countPlayer == 4) ? 12 : 13;
            gameCode = "09";
            gameName = "mexican";
            quoteForAddingBone = 1;
            // With the limit at int.MaxValue, score never ends the game; CheckGameOver uses the
            // round count instead.
            scoreForGameOver = int.MaxValue;

            countTailsField = countPlayer + 1;
            isCloseDouble = false;
            isMultipleMove = false;
            isDoublesGame = false;

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(10);

            fieldMexican = new FieldMexican(players, countTailsField);
            field = fieldMexican;

            algorithm = new AlgorithmMexican(this, true, new int[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0 });
        }

        public override void RoundInit()
        {
            base.RoundInit();

            // Reset after the base initialisation so no open double or skip state carries into the
            // new round.
            openDouble = null;
            for (int i = 0; i < players.Count; i++)
            {
                players[i].Skip = false;
            }
        }

        public override void Scoring()
        {
            // score lives in the loop header and is reset at the end of each pass; value is reused
            // for each bone.
            for (int i = 0, score = 0, value; i < players.Count; i++)
            {
                for (int k = 0; k < players[i].Collection.Count; k++)
                {
                    value = players[i].Collection[k].GetValue();
                    // A value-0 bone left in hand counts 50 instead of 0.
                    score += (value == 0) ? 50 : value;
                }

                players[i].ScoreBones = score;
                players[i].ScoreRound += score;
                players[i].ScoreGame += players[i].ScoreRound;

                score = 0;
            }
        }

        public override PlayResult SetAction(PlayerAction action)
        {
            DebugF.LogError(action.BoneMove.Sleeve + " " + action.ToString());

            // A double that is not the first bone on the field must be closed, so it is
            // remembered.
            if (action.BoneMove.IsDouble && field.Collection.Count > 0)
            {//начало нового идет, нужно открывать дубль
                openDouble = action.BoneMove;
            }
            else
            {//пошел обычный ход, если это была закрывающая кость, очищаем
                // A move played onto the open double closes it.
                if (openDouble != null && action.BoneField.Id == openDouble.Id)
                {
                    openDouble = null;
                }

                fieldMexican.ClosingBone = null;
            }

            return base.SetAction(action);
        }

        public override void NextPlayer()
        {
            //если остается на руках у игрока закрывающая кость выставляем
            if (openDouble != null && field.CounterPoint[openDouble.SideA] < Bone.CountValuesBone + 1)
            {
                fieldMexican.ClosingBone = openDouble;
                openDouble = null;
            }

            // The skip flag applies only to the current turn.
            skipRunFlag = false;

            base.NextPlayer();
        }

        public override void SkipAction()
        {
            skipRunFlag = true;
            base.SkipAction();
        }

        /// <summary>
        /// Returning false keeps the same player moving: this happens while a closing bone is
        /// pending or right after a double, unless that player just skipped.
        /// </summary>
        public override bool CheckNextPlayer()
        {
            if (field.ClosingBone != null && !skipRunFlag)
            {
                return false;
            }

            return (lastAction.BoneMove.IsDouble && !skipRunFlag) ? false : true;
        }

        public override System.Collections.Generic.List<Bone> GetFirstPlayer()
        {
            // Returns the first matching double found in player order, or null if no hand holds
            // it.
            int sideA = Bone.CountValuesBone - countRound;
            for (int i = 0; i < players.Count; i++)
            {
                for (int k = 0; k < players[i].Collection.Count; k++)
                {
                    if (players[i].Collection[k].IsDouble && players[i].Collection[k].SideA == sideA)
                    {
                        players.Index = i;
                        return new System.Collections.Generic.List<Bone>() { players[i].Collection[k] };
                    }
                }
            }

            return null;
        }

        public override System.Collections.Generic.List<int> GetAvailableTails()
        {
            return fieldMexican.GetAvailableTails();
        }

        /// <summary>
        /// An empty hand wins the round. Once the heap is empty, the round is a fish only if every
        /// train is blocked, and any open train lets play go on.
        /// </summary>
        protected override PlayResult CheckRoundOver(System.Collections.Generic.List<Bone> fieldAvailable)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].Collection.Count == 0)
                {
                    return PlayResult.Win;
                }
            }

            if (heap.IsEmpty)
            {
                for (int i = 0; i < field.BlockedTrain.Length; i++)
                {
                    if (!field.BlockedTrain[i])
                    {
                        return PlayResult.None;
                    }
                }

                return PlayResult.Fish;
            }

            return PlayResult.None;
        }

        protected override PlayResult CheckGameOver()
        {
            // The game ends after the round count passes CountValuesBone - 1.
            if (countRound > (Bone.CountValuesBone - 1))
            {
                return PlayResult.GameOver;
            }
            return PlayResult.None;
        }

        protected override void SearchWinner()
        {
            // The lowest game score wins.
            SetPlayersWin(players.GetScoreGameMin());
        }
    }
}
