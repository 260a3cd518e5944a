/*
 * Loads level tables and texts from Resources text files into static dictionaries, each the first
 * time its class is used. TDLevelTable<T> is generic over the concrete table class, so each
 * subclass has its own rows, loaded from a file named after that class. The subclasses only give
 * GetData(level).value a name. Upgrade costs and cut values pass through TSingleton<DailyBuffMgr>,
 * so an active buff changes them when they are read, not in the stored rows.
 */
using Qarth;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// One row of a level table: the value at that level, the cost of the upgrade from it and
    /// whether the level is a milestone.
    /// </summary>
    public class TDLevelData
    {
        public int level;
        public double value;
        public double upgradeCost;
        public bool bigUpdate;
    }

    /// <summary>
    /// A level table read from Resources/T.txt, a row a line: level, value, cost, milestone (0 or
    /// 1).
    /// </summary>
    public class TDLevelTable<T>
    {
        /// <summary>
        /// Each closed generic type holds its own s_Rows, filled on first use from a file named
        /// after T, such as TDKnifeSpeedTable. An exception while loading becomes a
        /// TypeInitializationException on every later call.
        /// </summary>
        private static Dictionary<int, TDLevelData> s_Rows = Load(typeof(T).Name);

        private static Dictionary<int, TDLevelData> Load(string fileName)
        {
            Dictionary<int, TDLevelData> rows = new Dictionary<int, TDLevelData>();
            foreach (string line in Resources.Load<TextAsset>(fileName).text.Split('\n'))
            {
                // Any run of spaces, tabs or \r separates cells, so CRLF files and aligned columns
                // both parse, and lines without exactly four cells are skipped. For example, "3
                // 12.5 40 1" gives level 3, value 12.5, cost 40 and a milestone.
                string[] cells = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (cells.Length == 4)
                {
                    TDLevelData data = new TDLevelData();
                    data.level = int.Parse(cells[0]);
                    // Invariant culture reads "12.5" as twelve and a half whatever the device
                    // locale.
                    data.value = double.Parse(cells[1], CultureInfo.InvariantCulture);
                    data.upgradeCost = double.Parse(cells[2], CultureInfo.InvariantCulture);
                    // Only the exact cell "1" marks a milestone.
                    data.bigUpdate = cells[3] == "1";
                    // If a level appears twice, its last line wins.
                    rows[data.level] = data;
                }
            }
            return rows;
        }

        /// <summary>
        /// A level with no row gives null, and the getters below then throw a
        /// NullReferenceException when they read it.
        /// </summary>
        public static TDLevelData GetData(int level)
        {
            TDLevelData data;
            s_Rows.TryGetValue(level, out data);
            return data;
        }

        // An active cost discount buff divides the cost by its value.
        public static double GetUpgradeCost(int level)
        {
            double cost = GetData(level).upgradeCost;
            DailyBuffMgr buffMgr = TSingleton<DailyBuffMgr>.S;
            if (buffMgr.IsBuffActive() && buffMgr.GetBuffEnum == BuffEnum.CostDiscountBuff)
            {
                // With DailyBuffMgr's value of 1.5, a cost of 300 becomes 200.
                cost /= buffMgr.GetBuffValue;
            }
            return cost;
        }
    }

    public class TDFoodValueTable : TDLevelTable<TDFoodValueTable>
    {
        // An active food value buff multiplies the cut value.
        public static double GetCutValue(int level)
        {
            double value = GetData(level).value;
            if (TSingleton<DailyBuffMgr>.S.FoodValueBuffActive())
            {
                // With the 1.5 buff, a value of 10 becomes 15.
                value *= TSingleton<DailyBuffMgr>.S.GetBuffValue;
            }
            return value;
        }
    }

    public class TDKnifeSpeedTable : TDLevelTable<TDKnifeSpeedTable>
    {
        public static double GetFallTime(int level)
        {
            return GetData(level).value;
        }
    }

    public class TDKnifeEnduranceTable : TDLevelTable<TDKnifeEnduranceTable>
    {
        public static double GetAutoTime(int level)
        {
            return GetData(level).value;
        }
    }

    public class TDOfflineTimeTable : TDLevelTable<TDOfflineTimeTable>
    {
        public static double GetOfflineValue(int level)
        {
            return GetData(level).value;
        }
    }

    public class TDKnifeCriticTable : TDLevelTable<TDKnifeCriticTable>
    {
        public static double GetCriticRate(int level)
        {
            return GetData(level).value;
        }
    }

    public class TDCriticValueTable : TDLevelTable<TDCriticValueTable>
    {
        public static double GetCriticValue(int level)
        {
            return GetData(level).value;
        }
    }

    // The value column holds the prestige level's reward factor.
    public class TDPrestigeConfigTable : TDLevelTable<TDPrestigeConfigTable>
    {
        public static int GetFactor(int level)
        {
            // The cast truncates, so a value of 2.9 gives 2.
            return (int)GetData(level).value;
        }
    }

    /// <summary>
    /// Texts by key, read from Resources/TDLanguageTable.txt, a "key=text" a line.
    /// </summary>
    public static class TDLanguageTable
    {
        private static Dictionary<string, string> s_Texts = Load();

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (string line in Resources.Load<TextAsset>("TDLanguageTable").text.Split('\n'))
            {
                // Splitting at the first '=' lets a text contain '=' itself, so "ok=A = B" maps ok
                // to "A = B". Lines with an empty key are skipped, keys are not trimmed, and a
                // repeated key keeps its last text.
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
                }
            }
            return texts;
        }

        public static string Get(string key)
        {
            // An unknown key throws KeyNotFoundException.
            return s_Texts[key];
        }
    }
}
