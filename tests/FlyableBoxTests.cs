/*
 * Drives the flying box through scenes built by SceneTest and through frames of the stepped loop.
 * Its effects are read from shared singletons: the analytics events, the last panel the UI manager
 * opened, the played sounds and the player data. Taps go straight to the box button's
 * OnPointerClick. The tests cover the box type and animation, the waypoint path and lifetime, and
 * a rewarded tap that pays only through the confirm action of the panel it opens. They also cover
 * taps that give nothing: no ad ready, no reward, or a path already ended.
 */
using System.Collections.Generic;
using System.Reflection;
using Qarth;
using SydaTia.Example;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace SydaTia.Tests
{
    public class FlyableBoxTests : SceneTest
    {
        private static List<string> Events
        {
            get
            {
                return TMonoSingleton<DataAnalysisMgr>.S.Events;
            }
        }

        private static object[] LastPanelArgs
        {
            get
            {
                return TMonoSingleton<UIMgr>.S.LastPanelArgs;
            }
        }

        private static void Tap(Scene scene)
        {
            scene.BoxButton.OnPointerClick(new PointerEventData());
        }

        [Fact]
        public void BoxFliesItsPathThenIsDestroyed()
        {
            int destroyed = 0;
            TSingleton<EventSystem>.S.Register(EventID.OnFlyBoxDestroyed, (int key, object[] args) =>
            {
                ++destroyed;
            });
            Scene scene = StartScene();
            // A scene started without a box type lets the panel choose one; the last analytics
            // event names it, and a coin box plays "animation" on track 0 where a diamond box
            // plays "animation2".
            bool coin = Events[Events.Count - 1] == "FlyableGold";
            Assert.True(coin || Events[Events.Count - 1] == "FlyableDiamond");
            Assert.Equal(coin ? "animation" : "animation2", scene.BoxSpine.AnimationState.GetCurrent(0));

            // The path ends on the last waypoint, at the top of the screen, after 30 s.
            PlayerLoop.Run(29.9f, FRAME);
            // At 29.9 s the box still exists, within 1% of the screen height (16 units) of its
            // last waypoint at y = 800.
            Assert.True(scene.Box != null);
            Assert.Equal(Screen.height / 2f, scene.Box.transform.localPosition.y, 0.01f * Screen.height);
            Assert.Equal(0, destroyed);
            // Another 0.2 s passes the 30 s mark: the box is destroyed, so it compares equal to
            // null, and OnFlyBoxDestroyed has fired exactly once.
            PlayerLoop.Run(0.2f, FRAME);
            Assert.True(scene.Box == null);
            Assert.Equal(1, destroyed);
        }

        [Fact]
        public void WayPointsAlternateSidesGoingDownThenUp()
        {
            Scene scene = StartScene(FlyableBox.FlyBoxType.Coin);
            // GetWayPoints is non-public, so it is reached by reflection on the box instance.
            MethodInfo getWayPoints = typeof(FlyableBox).GetMethod("GetWayPoints", BindingFlags.Instance | BindingFlags.NonPublic);
            Vector3[] points = (Vector3[])getWayPoints.Invoke(scene.Box, null);

            // On the 900 x 1600 screen, 800 and 400 are half and a quarter of the height: down
            // from the top to the bottom, back through the centre and up again. Even indices lie
            // left (negative x), odd right, each 300 to 450 from the centre, width / 3 and width /
            // 2 in integer division.
            float[] heights = { 800, 400, 0, -400, -800, 0, 400, 800 };
            Assert.Equal(8, points.Length);
            for (int i = 0; i < 8; i++)
            {
                Assert.Equal(heights[i], points[i].y);
                float side = i % 2 == 0 ? -1 : 1;
                Assert.InRange(points[i].x * side, Screen.width / 3, Screen.width / 2);
            }
        }

        [Fact]
        public void RewardedTapOpensThePanelWhoseActionPays()
        {
            // Food level 3 fixes the cut value, and prestige level 2 goes with the factor 2 in the
            // payout bounds below.
            Player.foodValuelLevel = 3;
            Player.prestigeLevel = 2;
            int watched = Player.GetTotalWatchADCount();
            double coins = Player.GetCoinNum();
            double cutValue = TDFoodValueTable.GetCutValue(3);
            Scene scene = StartScene(FlyableBox.FlyBoxType.Coin);
            // One second of flight, so the box is tapped mid-path.
            PlayerLoop.Run(1f, FRAME);
            Tap(scene);

            Assert.Equal("Sound_ButtonClick", TMonoSingleton<AudioMgr>.S.PlayedSounds[TMonoSingleton<AudioMgr>.S.PlayedSounds.Count - 1]);
            Assert.Equal("c_click_ad:ADFlyBoxGold", Events[Events.Count - 1]);
            Assert.Equal(UIID.EffectActivePanel, TMonoSingleton<UIMgr>.S.LastPanelId);
            ConfirmPanelData panel = (ConfirmPanelData)LastPanelArgs[0];
            Assert.Equal("Gold Box", panel.title);
            Assert.Equal(watched + 1, Player.GetTotalWatchADCount());
            Assert.True(TSingleton<DailyBuffMgr>.S.IsBuffActive());
            Assert.True(scene.Box == null);
            // Coins come only with the panel's action: cut value x factor x 120..209 x 10.
            Assert.Equal(coins, Player.GetCoinNum());
            panel.confirmAction();
            // The int casts truncate the bounds; with a cut value of 3, for instance, the payout
            // lies between 7200 and 12540.
            Assert.InRange(Player.GetCoinNum() - coins, (int)(cutValue * 2 * 1200), (int)(cutValue * 2 * 2090));
            // The panel's detail shows the paid amount in minified form.
            Assert.Contains(StringHelper.MinifyFormat((int)(Player.GetCoinNum() - coins)), panel.detail);

            int diamonds = Player.GetDiamondNum();
            // A diamond box in a fresh scene opens a new panel; again nothing is paid before its
            // action, which adds 5 to 9 diamonds.
            Tap(StartScene(FlyableBox.FlyBoxType.Diamond));
            panel = (ConfirmPanelData)LastPanelArgs[0];
            Assert.Equal(diamonds, Player.GetDiamondNum());
            panel.confirmAction();
            Assert.InRange(Player.GetDiamondNum() - diamonds, 5, 9);
        }

        [Fact]
        public void TapWithoutRewardGivesNothing()
        {
            AdsMgrExtend ads = TSingleton<AdsMgrExtend>.S;
            int watched = Player.GetTotalWatchADCount();
            double coins = Player.GetCoinNum();
            // Kept to prove by reference that no panel is opened in this test.
            object[] panelArgs = LastPanelArgs;
            try
            {
                // No ad ready: the box goes, no ad is shown.
                ads.IsReady = false;
                Scene scene = StartScene(FlyableBox.FlyBoxType.Coin);
                Tap(scene);
                Assert.True(scene.Box == null);

                // Shown but not rewarded.
                ads.IsReady = true;
                ads.RewardSucceeds = false;
                scene = StartScene(FlyableBox.FlyBoxType.Coin);
                Tap(scene);
                Assert.True(scene.Box == null);
            }
            finally
            {
                // The ad flags are restored even when an assertion fails, since the ads singleton
                // outlives the test.
                ads.IsReady = true;
                ads.RewardSucceeds = true;
            }
            Assert.Same(panelArgs, LastPanelArgs);
            Assert.Equal(watched, Player.GetTotalWatchADCount());
            Assert.Equal(coins, Player.GetCoinNum());

            // A tap after the path ended does nothing.
            Scene ended = StartScene(FlyableBox.FlyBoxType.Coin);
            PlayerLoop.Run(30.1f, FRAME);
            int events = Events.Count;
            Tap(ended);
            Assert.Equal(events, Events.Count);
            Assert.Same(panelArgs, LastPanelArgs);
        }
    }
}
