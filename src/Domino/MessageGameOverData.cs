/*
 * Holds the game-over table's values in public fields with no logic of its own, so whatever code
 * fills it decides what each field means and how long each array is.
 */
using System.Collections.Generic;

namespace Domino
{
    /// <summary>
    /// What the game-over table shows: the players, their points and places.
    /// </summary>
    public class MessageGameOverData
    {
        public int Count;

        public bool isRematch;
        public bool isMultiplayer;
        public bool isAdvertising;

        public string[] avatars;
        public string[] names;

        public int[] pointsPerGame;
        public int[] placeInTable;
        public int[] placeOffset;
        public int[] scores;
        public int[] lastRound;

        public List<int> winnersPlayers;
        public List<int> losersPlayers;

        public int countLose;
        public int countWin;

        /// <summary>
        /// The empty constructor leaves every field at its default: arrays and lists null, counts
        /// zero and flags false until a caller sets them.
        /// </summary>
        public MessageGameOverData()
        {
        }
    }
}
