/*
 * Scripts a play session against the game code without a running engine, and prints what the
 * player would see after each step. It builds the scene, advances frames through PlayerLoop, fires
 * pointer events by hand on the box, panel, upgrade and background buttons, then prints every
 * view, the coins, diamonds, last panel and box. The steps depend on one another because they
 * share state through TSingleton and TMonoSingleton. For example, the box tap has to happen before
 * the panel's confirm action can be read. It ends by driving three boost timers directly through
 * ITimeObserver.
 */
using System;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SydaTia.Example
{
    /// <summary>
    /// Plays Unity's part: builds the scene, runs frames, delivers taps and prints what a player
    /// would see.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The frame length in seconds that is passed to every PlayerLoop call.
        /// </summary>
        private const float FRAME = 0.02f;

        public static void Main()
        {
            Scene scene = new Scene();
            PlayerLoop.Step(FRAME);
            Print(scene, "Start: the buttons are built and the box flies");

            PlayerLoop.Run(3f, FRAME);
            Print(scene, "3 s later");

            scene.BoxButton.OnPointerClick(new PointerEventData());
            Print(scene, "The box is tapped and the rewarded ad is watched");

            // The box tap must already have opened a panel through UIMgr.OpenTopPanel with a
            // ConfirmPanelData as its first argument; otherwise LastPanelArgs is null or the cast
            // throws.
            ConfirmPanelData panel = (ConfirmPanelData)TMonoSingleton<UIMgr>.S.LastPanelArgs[0];
            panel.confirmAction();
            Print(scene, "The panel's button is pressed");

            // The coins go straight into the player data, and the Step lets MainGamePanel.Update
            // run RefreshBtnBg so the button sprites match the new total before printing.
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(1000);
            PlayerLoop.Step(FRAME);
            Print(scene, "The rest of the game pays 1000 coins for cut food");

            // GetComponent finds a ButtonClickStay because Scene.Create adds one to each object it
            // builds for a field named m_Button.
            ButtonClickStay hold = scene.Views[0].Button.GetComponent<ButtonClickStay>();
            hold.OnPointerDown(new PointerEventData());
            // Holding past REPEAT_DELAY clicks again every REPEAT_INTERVAL, so 0.8 s of frames
            // gives the press click plus repeats at 0.5, 0.6, 0.7 s and, if the float sum reaches
            // it, 0.8 s.
            PlayerLoop.Run(0.8f, FRAME);
            hold.OnPointerUp(new PointerEventData());
            Print(scene, "The food value button is held for 0.8 s");

            PlayerLoop.Run(1f, FRAME);
            Print(scene, "1 s later");

            scene.Views[1].BgButton.OnPointerClick(new PointerEventData());
            PlayerLoop.Step(FRAME);
            Print(scene, "The knife speed button's background is clicked");

            BoostCriticTimerObserver critic = new BoostCriticTimerObserver(3);
            RunTimer("Critic boost", critic, critic.SetOnFinishAction);
            BoostSpeedTimerObserver speed = new BoostSpeedTimerObserver(4);
            RunTimer("Speed boost", speed, speed.SetOnFinishAction);
            BoostValueTimerObserver value = new BoostValueTimerObserver(5);
            RunTimer("Value boost", value, value.SetOnFinishAction);
        }

        // Drives a boost timer as Qarth's timer would: a tick a second up to its total.
        private static void RunTimer(string name, ITimeObserver timer, Action<Action> setOnFinishAction)
        {
            // The finish action is set before OnStart so that OnFinished, called last, can print
            // the final count; a total of 3 gives OnTick(1), OnTick(2), OnTick(3).
            setOnFinishAction(() =>
            {
                Console.WriteLine("{0} finished, tick count now {1}", name, timer.GetTickCount());
            });
            timer.OnStart();
            for (int i = 1; i <= timer.GetTotalSeconds(); i++)
            {
                timer.OnTick(i);
            }
            Console.WriteLine("{0}: {1} of {2} ticks", name, timer.GetTickCount(), timer.GetTotalSeconds());
            timer.OnFinished();
        }

        private static void Print(Scene scene, string step)
        {
            PlayerInfoData player = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            Console.WriteLine("== " + step);
            foreach (MainGameButtonView view in scene.Views)
            {
                Sprite sprite = view.BtnImage.sprite;
                Console.WriteLine("  {0,-20} | level {1,-2} | cost {2,-5} | progress {3:0.00} | {4}{5}{6}",
                    view.ValueText.text, view.LevelText.text, view.UpgradeCostText.text, view.ProgressBar.fillAmount,
                    sprite == null ? "-" : sprite.name,
                    view.BuffRoot.localScale.x > 0 ? " | buff: " + view.BuffText.text : "",
                    view.BigUpdateEffect.gameObject.activeSelf ? " | milestone effect" : "");
            }
            // MinifyFormat shortens the coin count, so 1000 coins print as 1K.
            Console.WriteLine("  coins {0}, diamonds {1}", StringHelper.MinifyFormat(player.GetCoinNum()), player.GetDiamondNum());
            // LastPanelArgs stays null until a panel opens and then keeps that panel's arguments,
            // so the panel line repeats in every later print.
            object[] args = TMonoSingleton<UIMgr>.S.LastPanelArgs;
            if (args != null)
            {
                ConfirmPanelData panel = (ConfirmPanelData)args[0];
                Console.WriteLine("  panel: {0}: {1}", panel.title, panel.detail);
            }
            Console.WriteLine("  box {0}", scene.Box == null ? "destroyed" : "at " + scene.Box.transform.localPosition);
        }
    }
}
