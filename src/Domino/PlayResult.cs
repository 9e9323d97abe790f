using System;

namespace Domino
{
    /// <summary>
    /// The outcome bits of a move or a round. The number is kept in save strings, so the values
    /// must not change.
    /// </summary>
    [Flags]
    public enum PlayResult
    {
        None = 0,
        Win = 1,
        Fish = 2,
        GameOver = 4,
        EndMove = 8,
        EndRound = 16
    }
}
