/*
 * GameDataMgr owns a single PlayerInfoData, created along with it, that callers reach through
 * TSingleton<GameDataMgr>.S, so the panel and Program read and change the same object. Skill
 * levels are public fields that MainGamePanel raises by one per upgrade, while coins, diamonds and
 * the ad count change only through their Add methods.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// Holds the one player's data in memory.
    /// </summary>
    public class GameDataMgr
    {
        private PlayerInfoData m_PlayerInfoData = new PlayerInfoData();

        public PlayerInfoData GetPlayerInfoData()
        {
            return m_PlayerInfoData;
        }
    }

    /// <summary>
    /// The player's skill levels, prestige level, coins, diamonds and watched ads. Every level
    /// starts at 1.
    /// </summary>
    public class PlayerInfoData
    {
        public int foodValuelLevel = 1;
        public int knifeSpeedLevel = 1;
        public int knifeEnduranceLevel = 1;
        public int offlineTimeLevel = 1;
        public int knifeCriticLevel = 1;
        public int criticValueLevel = 1;
        public int prestigeLevel = 1;

        private double m_CoinNum;
        private int m_DiamondNum;
        private int m_TotalWatchADCount;

        public double GetCoinNum()
        {
            return m_CoinNum;
        }

        /// <summary>
        /// Spending passes a negative delta; MainGamePanel subtracts an upgrade's cost only after
        /// checking that GetCoinNum covers it.
        /// </summary>
        public void AddCoinNum(double delta)
        {
            m_CoinNum += delta;
        }

        public int GetDiamondNum()
        {
            return m_DiamondNum;
        }

        public void AddDiamondNum(int delta)
        {
            m_DiamondNum += delta;
        }

        public int GetTotalWatchADCount()
        {
            return m_TotalWatchADCount;
        }

        public void AddTotalWatchADCount(int delta)
        {
            m_TotalWatchADCount += delta;
        }
    }
}
