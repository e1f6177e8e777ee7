namespace Data
{
    /// <summary>
    /// One level: its board (8-digit tile strings, see global Level) and the player's record of it.
    /// </summary>
    public class Level : Saved<Level.Record>
    {
        public class Record
        {
            public int clearCount;
            /// <summary>Whole seconds; 0 means no time yet.</summary>
            public int bestTime;
            public int earnedStar;
            public bool isOpened;
        }

        public int index;
        /// <summary>Time limit in seconds; 0 lets Level compute it from the tile count.</summary>
        public int time;
        public string[] tiles;
        public string author;
    }
}
