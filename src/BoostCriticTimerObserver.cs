/*
 * Counts ticks for a timed run whose length in seconds is set in the constructor or by
 * SetTotalSec. When the run finishes, it zeroes the count and invokes an optional callback. The
 * driving timer reads the total, the interval of 1 and the count through the getters, and the
 * start, pause and resume hooks do nothing.
 */
using Qarth;
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class BoostCriticTimerObserver : ITimeObserver
    {
        private int m_TickCount;
        private int m_TotalSecs;

        private Action m_OnTimeReach;
        public BoostCriticTimerObserver(int total)
        {
            m_TotalSecs = total;
        }

        public int GetTickCount()
        {
            return m_TickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTotalSeconds()
        {
            return m_TotalSecs;
        }

        public void OnFinished()
        {
            // The count is cleared before the callback runs, so the callback already reads zero
            // from GetTickCount.
            m_TickCount = 0;
            if (m_OnTimeReach != null)
            {
                m_OnTimeReach();
            }
        }

        public void OnPause()
        {
        }

        public void OnResume()
        {
        }

        public void OnStart()
        {
        }

        public void OnTick(int count)
        {
            // The count argument is ignored: every call adds exactly one.
            ++m_TickCount;
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return true;
        }

        public void SetOnFinishAction(Action ac)
        {
            m_OnTimeReach = ac;
        }

        public void SetTotalSec(int total)
        {
            m_TotalSecs = total;
        }
    }
}
