/*
 * Checks the three boost timer observers alike through ITimeObserver. Ticking a timer once per
 * second up to its total counts each tick, and finishing it runs the finish action set on it.
 */
using Qarth;
using SydaTia.Game;
using Xunit;

namespace SydaTia.Tests
{
    public class BoostTimerTests
    {
        [Fact]
        public void TimersCountTicksAndResetBeforeTheirFinishAction()
        {
            BoostCriticTimerObserver critic = new BoostCriticTimerObserver(3);
            BoostSpeedTimerObserver speed = new BoostSpeedTimerObserver(3);
            BoostValueTimerObserver value = new BoostValueTimerObserver(3);
            int countInAction = -1;
            // Each finish action restarts its timer with a new total.
            critic.SetOnFinishAction(() => { countInAction = critic.GetTickCount(); critic.SetTotalSec(5); });
            speed.SetOnFinishAction(() => { countInAction = speed.GetTickCount(); speed.SetTotalSec(5); });
            value.SetOnFinishAction(() => { countInAction = value.GetTickCount(); value.SetTotalSec(5); });

            foreach (ITimeObserver timer in new ITimeObserver[] { critic, speed, value })
            {
                timer.OnStart();
                for (int i = 1; i <= timer.GetTotalSeconds(); i++)
                {
                    timer.OnTick(i);
                }
                Assert.Equal(3, timer.GetTickCount());
                countInAction = -1;
                timer.OnFinished();
                // The action sees a count of 0, so OnFinished resets the count before the action
                // runs, and the new total of 5 set inside the action is kept.
                Assert.Equal(0, countInAction);
                Assert.Equal(5, timer.GetTotalSeconds());
                // After the restart, ticks count again from zero.
                timer.OnTick(1);
                Assert.Equal(1, timer.GetTickCount());
            }
        }
    }
}
