using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The shop, the quick top-up screen and the ads.
    /// </summary>
    public static partial class DominoScene
    {
        static void BuildShop()
        {
        }
    }
}
