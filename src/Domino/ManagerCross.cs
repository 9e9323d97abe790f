/*
 * Sets up the cross variant with four open ends and 7 bones for two players or 5 otherwise. It
 * reuses ManagerDraw's Scoring by way of ManagerDraw's parameterless internal constructor, which
 * leaves every field for this constructor to set.
 */
namespace Domino
{
    public class ManagerCross : ManagerDraw
    {
        public ManagerCross(int countPlayer, string[] names)
        {
            countBones = (countPlayer == 2) ? 7 : 5;
            gameCode = "00";
            gameName = "cross";
            scoreForGameOver = 101;
            countTailsField = 4;
            isCloseDouble = false;
            isMultipleMove = false;
            isDoublesGame = false;

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            field = new Field(countTailsField);
            algorithm = new Algorithm(this, true, new int[] { 6, 5, 4, 3, 2, 1, 0 });
        }

        protected override void SearchWinner()
        {
            // Unlike ManagerDraw, the top game score is passed to SetPlayersWin instead of being
            // added to playerWin directly.
            SetPlayersWin(players.GetScoreGameMax());
        }
    }
}
