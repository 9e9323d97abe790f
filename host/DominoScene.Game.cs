using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The game screen: the picker, the field, the market, the players, the in-game menu and the result tables.
    /// </summary>
    public static partial class DominoScene
    {
        static void BuildGame()
        {
        }
    }
}
