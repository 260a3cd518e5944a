/*
 * Checks the six skill upgrade buttons of the main game. It covers what each shows from the tables
 * and player levels, and how its sprite and pulse follow the coins. It also covers pressing,
 * holding and clicking to upgrade while coins last, the redraw and milestone effect after a
 * level-up, progress between milestones, and where the daily buff shows. Views are indexed as food
 * value, knife speed, auto knife, offline time, critic rate and critic value. Levels and coins are
 * written straight into the shared player data, and costs are divided by Discount so the checks
 * hold whatever buff the day has.
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Example;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace SydaTia.Tests
{
    public class MainGameButtonTests : SceneTest
    {
        /// <summary>
        /// Prestige goes back to 1 on each call, so a test needing another value sets it
        /// afterwards.
        /// </summary>
        private static void SetLevels(int food, int speed, int endurance, int offline, int critic, int criticValue)
        {
            Player.foodValuelLevel = food;
            Player.knifeSpeedLevel = speed;
            Player.knifeEnduranceLevel = endurance;
            Player.offlineTimeLevel = offline;
            Player.knifeCriticLevel = critic;
            Player.criticValueLevel = criticValue;
            Player.prestigeLevel = 1;
        }

        /// <summary>
        /// Each level-up event appends its skill type (args[0]) in the order sent, so the list
        /// fills as the scene reacts.
        /// </summary>
        private static List<SkillType> RecordLevelUps()
        {
            List<SkillType> levelUps = new List<SkillType>();
            TSingleton<EventSystem>.S.Register(EventID.OnSkillLevelUp, (int key, object[] args) =>
            {
                levelUps.Add((SkillType)args[0]);
            });
            return levelUps;
        }

        [Fact]
        public void ButtonsShowTheirSkillFromTheTables()
        {
            SetLevels(3, 4, 2, 6, 7, 5);
            Player.prestigeLevel = 2;
            Scene scene = StartScene();

            // The food value is the prestige factor times the cut value, any food value buff divided out.
            string[] values = { "Food Value: 6", "Knife Speed: 0.94s", "Auto Knife: 10.5s", "Offline Time: 4.5h", "Critic Rate: 8%", "Critic Value: 190%" };
            string[] levels = { "3", "4", "2", "6", "7", "5" };
            double[] costs = { 16, 29, 25, 76, 114, 98 };
            // Progress runs from level 1 to the first milestone at 5 in 4 steps and by fives
            // after: level 3 gives (3 - 1) / 4 = 0.5, level 7 gives (7 - 5) / 5 = 0.4, level 5
            // gives 1.
            float[] progress = { 0.5f, 0.75f, 0.25f, 0.2f, 0.4f, 1f };
            for (int i = 0; i < 6; i++)
            {
                MainGameButtonView view = scene.Views[i];
                // For the food button, 6 is the cut value 3 at food level 3 times the factor 2 at
                // prestige 2.
                Assert.Equal(values[i], view.ValueText.text);
                Assert.Equal(levels[i], view.LevelText.text);
                // Costs go through the discount and MinifyFormat, so the check holds on a cost
                // discount day too.
                Assert.Equal(StringHelper.MinifyFormat(costs[i] / Discount()), view.UpgradeCostText.text);
                Assert.Equal(progress[i], view.ProgressBar.fillAmount, 3);
            }
        }

        [Fact]
        public void ButtonSpriteFollowsAffordabilityAndPulsesWhenAffordable()
        {
            SetCoins(0);
            Scene scene = StartScene();
            MainGameButtonView view = scene.Views[0];
            // With no coins the first button shows the unable sprite from its first frame.
            Assert.Equal("main_unable_button", view.BtnImage.sprite.name);

            SetCoins(1e9);
            // Coins change behind the scene's back; within 0.2 s the button notices, switches
            // sprite and is mid-pulse at scale 1.1.
            PlayerLoop.Run(0.2f, FRAME);
            Assert.Equal("main_btn", view.BtnImage.sprite.name);
            Assert.Equal(1.1f, view.transform.localScale.x, 2);
            // The third pulse peaks at 1.0 s and all three are over by 1.2 s.
            PlayerLoop.Run(0.8f, FRAME);
            Assert.Equal(1.1f, view.transform.localScale.x, 2);
            PlayerLoop.Run(0.4f, FRAME);
            // After 1.4 s in all the pulses are over and the scale is back to 1 within 3 places.
            Assert.Equal(1f, view.transform.localScale.x, 3);
        }

        [Fact]
        public void HoldingOrClickingUpgradesWhileCoinsCoverTheCost()
        {
            SetLevels(1, 1, 1, 1, 1, 1);
            SetCoins(1e9);
            Scene scene = StartScene();
            List<SkillType> levelUps = RecordLevelUps();
            // The hold handler sits on the same object as the view's Button.
            ButtonClickStay hold = scene.Views[0].Button.GetComponent<ButtonClickStay>();

            // A press upgrades once and spends the cost.
            hold.OnPointerDown(new PointerEventData());
            Assert.Equal(2, Player.foodValuelLevel);
            // The food upgrade at level 1 costs 10 before any discount.
            Assert.Equal(1e9 - 10 / Discount(), Player.GetCoinNum(), 6);
            Assert.Equal(new List<SkillType> { SkillType.FoodValue }, levelUps);
            Assert.Equal("2", scene.Views[0].LevelText.text);
            // Holding past the delay repeats; releasing stops.
            PlayerLoop.Run(0.4f, FRAME);
            // 0.4 s after the press is not yet past the hold delay; 0.22 s (11 frames) more gives
            // two repeats, reaching level 4.
            Assert.Equal(2, Player.foodValuelLevel);
            PlayerLoop.Run(0.22f, FRAME);
            Assert.Equal(4, Player.foodValuelLevel);
            hold.OnPointerUp(new PointerEventData());
            PlayerLoop.Run(1f, FRAME);
            // After release, a full second of frames adds no level.
            Assert.Equal(4, Player.foodValuelLevel);

            // The background button upgrades once.
            scene.Views[1].BgButton.OnPointerClick(new PointerEventData());
            // The background click upgrades knife speed from 1 to 2, and its level-up event is the
            // last one sent.
            Assert.Equal(2, Player.knifeSpeedLevel);
            Assert.Equal(SkillType.KnifeSpeed, levelUps[levelUps.Count - 1]);

            // Too few coins change nothing.
            SetCoins(1);
            int sent = levelUps.Count;
            scene.Views[2].BgButton.OnPointerClick(new PointerEventData());
            // With 1 coin the endurance upgrade fails, so its level, the coins and the event list
            // all stay as they were.
            Assert.Equal(1, Player.knifeEnduranceLevel);
            Assert.Equal(1d, Player.GetCoinNum());
            Assert.Equal(sent, levelUps.Count);
        }

        [Fact]
        public void LevelUpRedrawsItsButtonAndPlaysTheMilestoneEffect()
        {
            SetLevels(4, 1, 1, 1, 1, 1);
            // Enough for the food value upgrade and then the critic value upgrade at level 1 only.
            SetCoins((20 + 41) / Discount());
            Scene scene = StartScene();
            MainGameButtonView food = scene.Views[0];
            MainGameButtonView criticValue = scene.Views[5];
            // Raised after the buttons were built and without an event, so the critic value button
            // keeps showing level 1.
            Player.criticValueLevel = 3;

            food.BgButton.OnPointerClick(new PointerEventData());
            Assert.Equal("5", food.LevelText.text);
            Assert.Equal("Food Value: 5", food.ValueText.text);
            // The star's x is 140 times the progress: 140 at milestone level 5, and 28 at level 6
            // where progress is 0.2.
            Assert.Equal(140f, food.ProgressStar.anchoredPosition.x, 3);
            // The milestone effect is shown and plays "animation" on track 0; it is still on at
            // 0.9 s and off by 1.1 s.
            Assert.True(food.BigUpdateEffect.gameObject.activeSelf);
            Assert.Equal("animation", food.BigUpdateEffect.AnimationState.GetCurrent(0));
            PlayerLoop.Run(0.9f, FRAME);
            Assert.True(food.BigUpdateEffect.gameObject.activeSelf);
            PlayerLoop.Run(0.2f, FRAME);
            Assert.False(food.BigUpdateEffect.gameObject.activeSelf);

            // The other button re-read its level, so its cost is now level 3's, but kept its texts.
            Assert.Equal("main_unable_button", criticValue.BtnImage.sprite.name);
            Assert.Equal("1", criticValue.LevelText.text);

            // Enough coins for one more food upgrade, to level 6.
            SetCoins(1e9);
            food.BgButton.OnPointerClick(new PointerEventData());
            Assert.Equal(140f * 0.2f, food.ProgressStar.anchoredPosition.x, 3);
        }

        [Fact]
        public void ProgressRunsBetweenMilestones()
        {
            // Milestones lie every 5 levels: at one progress is 1, just past it counting restarts.
            int[] levels = { 1, 7, 10, 11 };
            float[] expected = { 0f, 0.4f, 1f, 0.2f };
            for (int i = 0; i < levels.Length; i++)
            {
                int level = levels[i];
                SetLevels(level, level, level, level, level, level);
                // Each data class reads its own level; all six are set alike, so each must give
                // the same progress.
                MainGameButtonData[] data = { new MainGameButtonFoodValueData(), new MainGameButtonKnifeSpeedData(), new MainGameButtonKnifeEnduranceData(), new MainGameButtonOfflineTimeData(), new MainGameButtonKnifeCriticData(), new MainGameButtonKnifeCriticValueData() };
                foreach (MainGameButtonData item in data)
                {
                    // Level 1 gives 0, level 7 gives (7 - 5) / 5 = 0.4, level 10 gives 1 and level
                    // 11 gives (11 - 10) / 5 = 0.2.
                    Assert.Equal(expected[i], item.GetBigUpgradeProgress(), 3);
                }
            }
        }

        [Fact]
        public void DailyBuffShowsWhereItActs()
        {
            SetLevels(3, 1, 1, 1, 1, 1);
            DailyBuffMgr buffMgr = TSingleton<DailyBuffMgr>.S;
            bool wasActive = buffMgr.IsBuffActive();
            int sent = 0;
            TSingleton<EventSystem>.S.Register(EventID.OnBuffActive, (int key, object[] args) =>
            {
                ++sent;
            });
            // Without a box type the panel runs and flies a box, whose tap is used below.
            Scene scene = StartScene(null);
            // An earlier test may already have activated the day's buff through a box; then the
            // activation checks are skipped.
            if (!wasActive)
            {
                // A hidden buff marker has scale x 0, a shown one 1.
                Assert.All(scene.Views, (MainGameButtonView view) => Assert.Equal(0f, view.BuffRoot.localScale.x));
                // A rewarded ad from the box activates the day's buff.
                scene.BoxButton.OnPointerClick(new PointerEventData());
                Assert.Equal(1, sent);
            }
            Assert.True(buffMgr.IsBuffActive());

            BuffEnum buff = buffMgr.GetBuffEnum;
            // Auto knife, offline time and critic value have no buff of their own; a cost discount
            // buff shows on every button.
            BuffEnum[] buttonBuffs = { BuffEnum.FoodValueBuff, BuffEnum.KnifeSpeedBuff, BuffEnum.None, BuffEnum.None, BuffEnum.KnifeCriticBuff, BuffEnum.None };
            for (int i = 0; i < 6; i++)
            {
                bool shown = buff == BuffEnum.CostDiscountBuff || buff == buttonBuffs[i];
                Assert.Equal(shown ? 1f : 0f, scene.Views[i].BuffRoot.localScale.x);
                if (shown)
                {
                    // The buff's value is 1.5.
                    Assert.EndsWith("1.5", scene.Views[i].BuffText.text);
                }
            }
            // At food level 3 the food value buff multiplies the cut value 3 by 1.5 to 4.5, and
            // the cost discount divides the cost 16 by 1.5 to about 10.67.
            Assert.Equal(buff == BuffEnum.FoodValueBuff ? 4.5 : 3, TDFoodValueTable.GetCutValue(3), 6);
            Assert.Equal(buff == BuffEnum.CostDiscountBuff ? 16 / 1.5 : 16, TDFoodValueTable.GetUpgradeCost(3), 3);
            // A button built while the buff is active shows it at once.
            Scene later = StartScene(null);
            // Only the critic rate button is checked here, for its own buff or the cost discount.
            Assert.Equal(buff == BuffEnum.KnifeCriticBuff || buff == BuffEnum.CostDiscountBuff ? 1f : 0f, later.Views[4].BuffRoot.localScale.x);
            // The food value is shown without the food value buff.
            Assert.Equal("Food Value: 3", later.Views[0].ValueText.text);
        }
    }
}
