namespace Data
{
    /// <summary>
    /// A pack of levels; display is its short name as shown and reported to analytics.
    /// </summary>
    public class Package : Saved<Package.Record>
    {
        public class Record
        {
            public bool isOpened;
            public bool isCleared;
            public int lastLevelIndex;
        }

        public string name;
        public string display;
        public Level[] levels;

        /// <summary>
        /// Levels cleared at least once.
        /// </summary>
        public int ClearedLevelCount
        {
            get
            {
                int count = 0;
                foreach (Level level in levels)
                {
                    if (level.record.clearCount > 0)
                    {
                        count++;
                    }
                }
                return count;
            }
        }
    }
}
