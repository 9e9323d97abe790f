using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The first scene: the loading screen with its tips, which loads the Domino scene.
    /// </summary>
    public static class LoadingScene
    {
        public static void Build()
        {
            GameObject texts = Node("Texts", null);
            texts.Add<GameTextManager>();

            GameObject canvas = UiNode("LoadingCanvas", null);
            canvas.Add<Canvas>();
            LoadSceneController loading = canvas.Add<LoadSceneController>(c => c.waitTime = 3);
            Fill(loading, "textTipsHeader", "textTipsMessage", "textLoading", "curtain");
            Serialize(canvas);
        }
    }
}
