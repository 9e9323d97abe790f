using System;
using UnityEngine;
using Xunit;
using static Host.SceneBuilder;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Screen parts that the start's scenes don't reach in these ways, built on the engine stand-in
    /// as a scene holds them and run frame by frame on the game clock.
    /// </summary>
    public class ScreenPartsTests
    {
        public ScreenPartsTests()
        {
            Engine.Reset();
        }

        static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / Engine.FrameTime); n > 0; n--) Engine.Frame();
        }

        static AnchorPosition Anchor(string name, float x)
        {
            return Node(name, null).Add<AnchorPosition>(a =>
            {
                a.anchorHorizontal = AnchorPosition.AnchorHorizontal.Left;
                a.anchor = new Vector3(x, 0, 0);
            });
        }

        static BackgroundScaleController Background(string name)
        {
            GameObject go = Node(name, null);
            return go.Add<BackgroundScaleController>(b => b.sprite = Child<MeshRenderer>(go.transform, "sprite"));
        }

        /// <summary>
        /// Anchors and backgrounds follow a new screen size after one of them is destroyed, and
        /// after another one is made once the scene has started.
        /// </summary>
        [Fact]
        public void AnchorsAndBackgroundsFollowTheScreenWhenOneGoesOrComesLater()
        {
            AnchorPosition anchor = null, goneAnchor = null, lateAnchor = null;
            BackgroundScaleController background = null, goneBackground = null, lateBackground = null;
            Engine.Build(() =>
            {
                Node("Camera", null).Add<Camera>();
                anchor = Anchor("anchor", 10);
                goneAnchor = Anchor("goneAnchor", 20);
                background = Background("background");
                goneBackground = Background("goneBackground");
            });
            Run(0.1f);
            Assert.Equal(-1270f, anchor.transform.position.x);
            Assert.Equal(2560f, background.sprite.transform.localScale.x);

            Object.Destroy(goneAnchor.gameObject);
            Object.Destroy(goneBackground.gameObject);
            Run(0.1f);
            Screen.SetResolution(1920, 1080, true);
            Run(0.1f);
            Assert.Equal(-1910f, anchor.transform.position.x);
            Assert.Equal(3840f, background.sprite.transform.localScale.x);

            Engine.Build(() =>
            {
                lateAnchor = Anchor("lateAnchor", 30);
                lateBackground = Background("lateBackground");
            });
            Run(0.1f);
            Assert.Equal(-1890f, lateAnchor.transform.position.x);
            Assert.Equal(3840f, lateBackground.sprite.transform.localScale.x);
            Screen.SetResolution(1280, 720, true);
            Run(0.1f);
            Assert.Equal(-1270f, anchor.transform.position.x);
            Assert.Equal(-1250f, lateAnchor.transform.position.x);
            Assert.Equal(2560f, background.sprite.transform.localScale.x);
            Assert.Equal(2560f, lateBackground.sprite.transform.localScale.x);
        }

        /// <summary>A lobby screen asked to show while it fades out fades back in and stays.</summary>
        [Fact]
        public void LobbyScreenShownDuringItsHideStaysShown()
        {
            LobbyUIBaseController screen = null;
            Engine.Build(() =>
            {
                screen = UiNode("Screen", null).Add<LobbyUIBaseController>(s => s.timeCurtain = 0.3f);
                Fill(screen, "canvas", "curtain");
            });
            Run(0.1f);
            screen.Hide();
            Run(1);
            screen.Show();
            Run(1);
            Assert.False(screen.curtain.enabled);

            screen.Hide();
            Run(0.1f);
            screen.Show();
            Run(1);
            Assert.True(screen.canvas.activeSelf);
            Assert.False(screen.curtain.enabled);
        }

        sealed class Receiver : MonoBehaviour
        {
            public int presses;

            void OnPressed()
            {
                presses++;
            }
        }

        /// <summary>A 2D Toolkit button sends its target its message when released on it, not when released elsewhere.</summary>
        [Fact]
        public void SimpleButtonSendsItsMessageOnlyWhenReleasedOnIt()
        {
            Receiver target = null;
            tk2dSimpleButton button = null;
            Engine.Build(() =>
            {
                target = Node("Target", null).Add<Receiver>();
                button = Node("Button", null).Add<tk2dSimpleButton>(b =>
                {
                    b.targetObject = target.gameObject;
                    b.messageName = "OnPressed";
                });
            });
            button.ClickDown();
            button.ClickUp(false);
            Assert.Equal(0, target.presses);
            button.SendPress();
            Assert.Equal(1, target.presses);
        }

        /// <summary>The free-coins banner shown while its object is off is in its shown place when the object comes on.</summary>
        [Fact]
        public void FreeCoinsBannerShownBeforeItsFirstActivationStaysShown()
        {
            FreeCoinsComponent banner = null;
            Engine.Build(() =>
            {
                GameObject go = UiNode("FreeCoins", null);
                go.SetActive(false);
                banner = go.Add<FreeCoinsComponent>(f => f.showingTime = 0.3f);
                banner.smooth = go.Add<SmoothMovement>();
                Fill(banner, "imageFlare", "positionLeft", "positionRight", "positionShow", "positionHide");
                banner.positionShow.localPosition = new Vector3(0, 100, 0);
                banner.positionHide.localPosition = new Vector3(0, -2000, 0);
            });
            banner.Show();
            banner.gameObject.SetActive(true);
            Run(0.5f);
            Assert.Equal(100f, banner.transform.localPosition.y);
        }

        /// <summary>The loading caption keeps its top edge while it types and while it erases.</summary>
        [Fact]
        public void LoadingCaptionStaysAtItsHeightWhileErasing()
        {
            ViewLoading view = null;
            Engine.Build(() =>
            {
                GameObject go = Node("Loading", null);
                view = go.Add<ViewLoading>(v => v.meshLoading = Child<TextMesh>(go.transform, "text"));
            });
            view.Show("Loading");
            Run(0.3f);
            float typing = view.meshLoading.transform.localPosition.y;
            Run(1.1f);
            Assert.Equal(TextAnchor.UpperRight, view.meshLoading.anchor);
            Assert.Equal(typing, view.meshLoading.transform.localPosition.y);
        }

        /// <summary>A balance set while its object is off shows the new value.</summary>
        [Fact]
        public void BalanceSetWhileHiddenShowsTheValue()
        {
            SmoothConvertTextUI balance = null;
            Engine.Build(() =>
            {
                GameObject go = UiNode("Balance", null);
                balance = go.Add<SmoothConvertTextUI>(b => b.targetText = Label(go.transform, "text"));
            });
            balance.gameObject.SetActive(false);
            balance.Set(500);
            Assert.Equal("500", balance.targetText.text);
        }
    }
}
