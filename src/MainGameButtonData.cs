/*
 * Supplies the numbers behind each main-screen upgrade button. The base class holds a level and
 * returns neutral defaults; each subclass ties one upgrade to its localized name, player level
 * field, table cost and value, and optionally a buff and skill type. SetLevel copies the player's
 * level into m_Level, and the cost, most values and the big upgrade progress are computed from
 * that cached level, so callers re-run SetLevel after a level-up. Progress measures the distance
 * from the last level flagged bigUpdate below the current one to the next flagged level at or
 * above it.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonData
    {
        /// <summary>
        /// Stays at 1 unless an override of SetLevel replaces it.
        /// </summary>
        protected int m_Level = 1;
        public MainGameButtonData()
        {
            // This virtual call runs the subclass's SetLevel, so every subclass starts with the
            // player's current level.
            SetLevel();
        }

        /// <summary>
        /// The base version leaves the level at 1.
        /// </summary>
        public virtual void SetLevel()
        {
        }

        public virtual string GetName()
        {
            return string.Empty;
        }

        public virtual BuffEnum GetBuffEnum()
        {
            return BuffEnum.None;
        }

        public virtual SkillType GetSkillEnum()
        {
            return SkillType.None;
        }

        public virtual string GetBuffText()
        {
            return "";
        }

        public int GetLevel()
        {
            return m_Level;
        }

        public virtual double GetValue()
        {
            // A neutral 1 for the base, formatted by the controller like any other value.
            return 1d;
        }

        public virtual string GetValueStr()
        {
            return "";
        }

        public virtual double GetUpgradeCost()
        {
            return 0d;
        }

        public virtual float GetBigUpgradeProgress()
        {
            return 0f;
        }
    }

    //主游戏界面的  食物价值项目数据
    public class MainGameButtonFoodValueData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property1_name");
        }

        public override BuffEnum GetBuffEnum()
        {
            return BuffEnum.FoodValueBuff;
        }

        public override SkillType GetSkillEnum()
        {
            return SkillType.FoodValue;
        }

        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_foodvalueactive");
        }

        public override double GetValue()
        {
            // Reads the food value level straight from player data rather than from m_Level, so
            // the value is current even before SetLevel runs. It is the same product FlyableBox
            // uses as its coin base.
            return TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) * TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel);
        }

        public override string GetValueStr()
        {
            double result = GetValue();
            // While the food value buff is active, the shown figure is GetValue divided by the
            // buff value; for example, 40 with a buff value of 2 shows as 20.
            if (TSingleton<DailyBuffMgr>.S.FoodValueBuffActive())
            {
                result /= TSingleton<DailyBuffMgr>.S.GetBuffValue;
            }
            return StringHelper.MinifyFormat(result);
        }

        public override double GetUpgradeCost()
        {
            // Uses the cached level, so the cost is stale until SetLevel runs.
            return TDFoodValueTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            int lastLevel = GetLastUpgradeLevel();
            int nextLevel = GetNextUpgradeLevel();
            // With the last milestone at 10, the next at 25 and level 16, progress is 6 / 15 =
            // 0.4. At a milestone level, the next search finds the level itself, giving 1.
            return (float)(m_Level - lastLevel) / (nextLevel - lastLevel);
        }

        private int GetLastUpgradeLevel()
        {
            // Level 1 returns 1 without consulting the table.
            if (m_Level == 1)
            {
                return 1;
            }
            else
            {
                // Searches downward from one below the current level, so the current level never
                // counts as the last milestone.
                for (int i = m_Level - 1; i >= 1; --i)
                {
                    if (TDFoodValueTable.GetData(i).bigUpdate)
                    {
                        return i;
                    }
                }
            }
            return 1;
        }

        private int GetNextUpgradeLevel()
        {
            // Searches upward from the current level itself, up to level 1500, and falls back to
            // 2500 when no flagged level is found.
            for (int i = m_Level; i <= 1500; ++i)
            {
                if (TDFoodValueTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            return 2500;
        }
    }

    //主游戏界面的  暴击率 数据
    public class MainGameButtonKnifeCriticData : MainGameButtonData
    {
        public override string GetName()
        {
            // The controller appends this value with a percent sign instead of formatting it into
            // the name.
            return TDLanguageTable.Get("maingame_property5_name");
        }

        public override BuffEnum GetBuffEnum()
        {
            return BuffEnum.KnifeCriticBuff;
        }

        public override SkillType GetSkillEnum()
        {
            return SkillType.CriticRate;
        }

        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_knifecriticactive");
        }

        public override double GetValue()
        {
            // Like the food value, this reads the critic level from player data directly rather
            // than from m_Level.
            return TDKnifeCriticTable.GetCriticRate(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel);
        }
        public override double GetUpgradeCost()
        {
            return TDKnifeCriticTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            int lastLevel = GetLastUpgradeLevel();
            int nextLevel = GetNextUpgradeLevel();
            return (float)(m_Level - lastLevel) / (nextLevel - lastLevel);
        }

        /// <summary>
        /// Same downward milestone search as for the food value, over the critic table.
        /// </summary>
        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }
            else
            {
                for (int i = m_Level - 1; i >= 1; --i)
                {
                    if (TDKnifeCriticTable.GetData(i).bigUpdate)
                    {
                        return i;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Scans up to 1500 and falls back to 1500 when nothing is flagged.
        /// </summary>
        private int GetNextUpgradeLevel()
        {
            for (int i = m_Level; i <= 1500; ++i)
            {
                if (TDKnifeCriticTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            return 1500;
        }


    }

    //主游戏界面的  暴击价值 数据
    public class MainGameButtonKnifeCriticValueData : MainGameButtonData
    {

        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property6_name");
        }

        /// <summary>
        /// Reads m_Level, so the value lags until SetLevel runs; the controller multiplies it by
        /// 100 for display.
        /// </summary>
        public override double GetValue()
        {
            return TDCriticValueTable.GetCriticValue(m_Level);
        }

        /// <summary>
        /// Only the skill type is overridden here, so GetBuffEnum stays None and the buff text
        /// stays empty.
        /// </summary>
        public override SkillType GetSkillEnum()
        {
            return SkillType.CriticValue;
        }

        public override double GetUpgradeCost()
        {
            return TDCriticValueTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            int lastLevel = GetLastUpgradeLevel();
            int nextLevel = GetNextUpgradeLevel();
            return (float)(m_Level - lastLevel) / (nextLevel - lastLevel);
        }

        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }
            else
            {
                for (int i = m_Level - 1; i >= 1; --i)
                {
                    if (TDCriticValueTable.GetData(i).bigUpdate)
                    {
                        return i;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Falls back to 1500 when no flagged level exists up to 1500.
        /// </summary>
        private int GetNextUpgradeLevel()
        {
            for (int i = m_Level; i <= 1500; ++i)
            {
                if (TDCriticValueTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            return 1500;
        }
    }

    //主游戏界面的  刀耐久 数据
    public class MainGameButtonKnifeEnduranceData : MainGameButtonData
    {
        /// <summary>
        /// Neither the skill type nor the buff type is overridden, so both stay None, and a
        /// level-up event only redraws this button when it carries SkillType.None.
        /// </summary>
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property3_name");
        }

        public override double GetValue()
        {
            // Reads the endurance level from player data directly.
            return TDKnifeEnduranceTable.GetAutoTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
        }

        public override double GetUpgradeCost()
        {
            return TDKnifeEnduranceTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            int lastLevel = GetLastUpgradeLevel();
            int nextLevel = GetNextUpgradeLevel();
            return (float)(m_Level - lastLevel) / (nextLevel - lastLevel);
        }

        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }
            else
            {
                for (int i = m_Level - 1; i >= 1; --i)
                {
                    if (TDKnifeEnduranceTable.GetData(i).bigUpdate)
                    {
                        return i;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Scans up to 1500 but falls back to 2000.
        /// </summary>
        private int GetNextUpgradeLevel()
        {
            for (int i = m_Level; i <= 1500; ++i)
            {
                if (TDKnifeEnduranceTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            return 2000;
        }
    }

    //主游戏界面的  飞刀速度 数据
    public class MainGameButtonKnifeSpeedData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property2_name");
        }

        public override BuffEnum GetBuffEnum()
        {
            return BuffEnum.KnifeSpeedBuff;
        }

        public override SkillType GetSkillEnum()
        {
            return SkillType.KnifeSpeed;
        }

        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_knifespeedactive");
        }

        /// <summary>
        /// Reads m_Level; the controller shows this value doubled.
        /// </summary>
        public override double GetValue()
        {
            return TDKnifeSpeedTable.GetFallTime(m_Level);
        }

        public override double GetUpgradeCost()
        {
            return TDKnifeSpeedTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            int lastLevel = GetLastUpgradeLevel();
            int nextLevel = GetNextUpgradeLevel();
            return (float)(m_Level - lastLevel) / (nextLevel - lastLevel);
        }

        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }
            else
            {
                for (int i = m_Level - 1; i >= 1; --i)
                {
                    if (TDKnifeSpeedTable.GetData(i).bigUpdate)
                    {
                        return i;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Falls back to 50 when no flagged level is found up to 1500.
        /// </summary>
        private int GetNextUpgradeLevel()
        {
            for (int i = m_Level; i <= 1500; ++i)
            {
                if (TDKnifeSpeedTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            return 50;
        }
    }

    //主游戏界面的  离线收益时长 数据
    public class MainGameButtonOfflineTimeData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property4_name");
        }

        /// <summary>
        /// Reads m_Level, so SetLevel must have run for the value to be fresh.
        /// </summary>
        public override double GetValue()
        {
            return TDOfflineTimeTable.GetOfflineValue(m_Level);
        }

        /// <summary>
        /// Only the skill type is overridden, so the buff type stays None.
        /// </summary>
        public override SkillType GetSkillEnum()
        {
            return SkillType.OfflineTime;
        }

        public override double GetUpgradeCost()
        {
            return TDOfflineTimeTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            int lastLevel = GetLastUpgradeLevel();
            int nextLevel = GetNextUpgradeLevel();
            return (float)(m_Level - lastLevel) / (nextLevel - lastLevel);
        }

        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }
            else
            {
                for (int i = m_Level - 1; i >= 1; --i)
                {
                    if (TDOfflineTimeTable.GetData(i).bigUpdate)
                    {
                        return i;
                    }
                }
            }
            return 1;
        }

        private int GetNextUpgradeLevel()
        {
            for (int i = m_Level; i <= 1500; ++i)
            {
                if (TDOfflineTimeTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            // Fallback when no flagged level exists up to 1500.
            return 2000;
        }
    }
}
