using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The multiplayer lobby and the game server's client (PhotonController).
    /// </summary>
    public static partial class DominoScene
    {
        static void BuildMultiplayer()
        {
        }
    }
}
