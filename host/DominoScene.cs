using UnityEngine;
using UnityEngine.UI;
using com.playGenesis.VkUnityPlugin;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The Domino scene: the logic's owner (GameMainLogic), the settings and texts, an object for
    /// each assigner with its components and inspector values, and the camera. Each part of the
    /// screen is built in its own file.
    /// </summary>
    public static partial class DominoScene
    {
        /// <summary>The root of the uGUI screens; positions under it are in pixels.</summary>
        static Transform canvas;

        public static void Build()
        {
            GameObject camera = Node("Main Camera", null, 0, 0, -10);
            camera.tag = "MainCamera";
            camera.Add<Camera>(c => c.orthographicSize = 5);

            GameObject main = Node("GameMainLogic", null);
            main.Add<GameMainLogic>();
            main.Add<MainSettings>(s =>
            {
                s.productName = "Domino";
                s.bundleIdentifier = "ru.evrevex.domino";
                s.bundleVersion = "1.0";
                s.androidVersionCode = 1;
            });
            main.Add<GameTextManager>(t => t.enable = true);
            main.Add<GameUnitAssigner>();
            main.Add<AvatarLoader>();

            BuildServices();

            canvas = UiNode("Canvas", null).transform;
            canvas.gameObject.Add<Canvas>();
            BuildLobby();
            BuildShop();
            BuildMultiplayer();
            BuildGame();

            foreach (GameObject go in Engine.GameObjects)
            {
                if (go.transform.parent == null) Serialize(go);
            }
        }

        /// <summary>The web server, billing, sign-in, store, ads and analytics clients.</summary>
        static void BuildServices()
        {
            GameObject net = Node("JsonRpc", null);
            net.Add<JsonRpcAssigner>();
            AFJsonRpc rpc = net.Add<AFJsonRpc>();
            net.Add<NetController>(n => n.jsonRPC = rpc);

            GameObject unibill = Node("Unibill", null);
            unibill.Add<UnibillAssigner>();
            unibill.Add<UnibillerController>();

            Node("FbApi", null).Add<FbApi>();
            GameObject social = Node("SocialAuth", null);
            social.Add<SocialAuthAssigner>();
            VkApi vk = social.Add<VkApi>();
            Downloader downloader = social.Add<Downloader>();
            social.Add<SocialAuthController>(s =>
            {
                s.vkapi = vk;
                s.downl = downloader;
            });

            Node("GoogleAnalytics", null).Add<GoogleAnalyticsV3>();
            GameObject ads = Node("Ads", null);
            ads.Add<AdMobController>();
            ads.Add<AdColonyController>();
        }
    }
}
