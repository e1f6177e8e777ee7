using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// All game data: the packs and daily packs built from Resources/Data/text/&lt;postfix&gt;/levels,
    /// and the player's records read back from PlayerPrefs.
    /// </summary>
    public class Root : IDataContext
    {
        /// <summary>
        /// The form of the levels file: boards are stored once as layouts of hidden tiles, and
        /// levels name the layout they use.
        /// </summary>
        class Source
        {
            public Package[] packages;
            // Packages open on the first run (the packs not sold in bundles).
            public int[] openPackages;
            public string[][] layouts;
            // Layout of pack 0, level 0.
            public int tutorial;
            // Layout of level i in every pack.
            public int[] levelLayouts;
            // First month of the daily packs, "yyyy-MM", and how many months follow.
            public string dailyStart;
            public int dailyMonths;
            // Layout of day d of a month is dailyLayouts[d - 1].
            public int[] dailyLayouts;
        }

        public static Root Data
        {
            get { return DataContainer<Root>.Data; }
        }

        public Package[] packages;
        public DailyPack[] dailyPacks;
        public GameData gameData;

        /// <summary>
        /// Levels cleared at least once, over all packages.
        /// </summary>
        public int TotalClearedCount
        {
            get
            {
                int count = 0;
                foreach (Package package in packages)
                {
                    count += package.ClearedLevelCount;
                }
                return count;
            }
        }

        /// <summary>
        /// Stars earned over all packages.
        /// </summary>
        public int TotalStarCount
        {
            get
            {
                int count = 0;
                foreach (Package package in packages)
                {
                    foreach (Level level in package.levels)
                    {
                        count += level.record.earnedStar;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Records keys: "package_&lt;pack&gt;", "level_&lt;pack&gt;_&lt;index&gt;", "daily_&lt;n&gt;",
        /// "daily_&lt;n&gt;_&lt;index&gt;" and "gamedata".
        /// </summary>
        public void Load()
        {
            string path = "Data/text/" + DataContainer<Root>.GetPostfix() + "/levels";
            TextAsset asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                UnityEngine.Debug.LogError("Data.Root.Load - not found : " + path);
                return;
            }

            Source source = JsonSerializer.Deserialize<Source>(asset.text, Prefs.Options);
            List<int> openPackages = new List<int>(source.openPackages);

            packages = source.packages;
            for (int p = 0; p < packages.Length; p++)
            {
                Package package = packages[p];
                package.levels = new Level[source.levelLayouts.Length];

                for (int i = 0; i < package.levels.Length; i++)
                {
                    int layout = (p == 0 && i == 0) ? source.tutorial : source.levelLayouts[i];
                    package.levels[i] = NewLevel(i, source.layouts[layout]);
                    package.levels[i].record.isOpened = i == 0;
                    package.levels[i].LoadContext("level_" + p + "_" + i);
                }

                package.record.isOpened = openPackages.Contains(p);
                package.LoadContext("package_" + p);
            }

            DateTime month = DateTime.ParseExact(source.dailyStart, "yyyy-MM", System.Globalization.CultureInfo.InvariantCulture);
            dailyPacks = new DailyPack[source.dailyMonths];
            for (int n = 0; n < dailyPacks.Length; n++)
            {
                DailyPack pack = new DailyPack();
                pack.name = month.ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture);
                pack.levels = new Level[DateTime.DaysInMonth(month.Year, month.Month)];

                for (int i = 0; i < pack.levels.Length; i++)
                {
                    pack.levels[i] = NewLevel(i, source.layouts[source.dailyLayouts[i]]);
                    pack.levels[i].LoadContext("daily_" + n + "_" + i);
                }

                pack.LoadContext("daily_" + n);
                dailyPacks[n] = pack;
                month = month.AddMonths(1);
            }

            gameData = new GameData();
            gameData.LoadContext("gamedata");
        }

        private static Level NewLevel(int index, string[] tiles)
        {
            Level level = new Level();
            level.index = index;
            level.tiles = tiles;
            return level;
        }
    }
}
