using Qarth;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// Rewarded ads count toward the day's buff. Once enough are watched the buff chosen by the
    /// date becomes active and OnBuffActive is sent.
    /// </summary>
    public class DailyBuffMgr
    {
        private const int NEED_AD_COUNT = 1;
        private const double BUFF_VALUE = 1.5;

        private int m_AdCount;
        private bool m_IsBuffActive;
        private BuffEnum m_BuffEnum = BuffEnum.None;

        public void AddAdCount(int count)
        {
            m_AdCount += count;
            if (!m_IsBuffActive && m_AdCount >= NEED_AD_COUNT)
            {
                m_IsBuffActive = true;
                // The date picks one of the four buffs.
                m_BuffEnum = (BuffEnum)(DateTime.Today.DayOfYear % 4 + 1);
                TSingleton<EventSystem>.S.Send(EventID.OnBuffActive);
            }
        }

        public bool IsBuffActive()
        {
            return m_IsBuffActive;
        }

        public BuffEnum GetBuffEnum
        {
            get
            {
                return m_BuffEnum;
            }
        }

        public double GetBuffValue
        {
            get
            {
                return BUFF_VALUE;
            }
        }

        public string GetBuffValueStr
        {
            get
            {
                return StringHelper.MinifyFormat(GetBuffValue);
            }
        }

        public bool FoodValueBuffActive()
        {
            return m_IsBuffActive && m_BuffEnum == BuffEnum.FoodValueBuff;
        }
    }
}
