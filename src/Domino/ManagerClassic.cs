/*
 * Sets up the classic variant with 7 bones, play to 101, two open ends and an ascending algorithm
 * order, and inherits all rules and scoring from Manager.
 */
namespace Domino
{
    public class ManagerClassic : Manager
    {
        public ManagerClassic(int countPlayer, string[] names)
        {
            countBones = 7;
            gameCode = "06";
            gameName = "classic";
            scoreForGameOver = 101;
            countTailsField = 2;
            isCloseDouble = false;
            isMultipleMove = false;
            isDoublesGame = false;

            players = new PlayersController(countPlayer, countBones, GetRandomNames(countPlayer, names));
            heap = new Heap(7);
            field = new Field(countTailsField);
            algorithm = new Algorithm(this, true, new int[] { 0, 1, 2, 3, 4, 5, 6 });
        }
    }
}
