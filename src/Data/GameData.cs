/*
 * Holds the player-wide record: one saved-game slot, counters and flags for the tutorial, item
 * use, rating and star achievements, and the settings.
 */
namespace Data
{
    /// <summary>
    /// Player-wide record: the saved game, item use, achievements and settings.
    /// </summary>
    public class GameData : Saved<GameData.Record>
    {
        public class Record
        {
            // The saved game; savedLevel is null when there is none.
            public Level savedLevel;
            public int savedPackIndex;
            public int savedPlayTime;
            public int savedStarCount;
            public bool isSaveGameDaily;

            public bool isTutorialClear;
            public int usedHintCount;
            public int usedShuffleCount;
            public bool isUsedHintTenTimes;
            public bool isUsedShuffleTenTimes;
            public bool isRated;
            public string rateDate;
            public bool isNoInputAchieved;

            public bool isCollect100Stars;
            public bool isCollect500Stars;
            public bool isCollect1000Stars;
            public bool isCollect2000Stars;
            public bool isCollect3000Stars;
            public bool isCollect4000Stars;
            public bool isCollect5000Stars;

            /// <summary>
            /// setting starts as a new Setting, so a fresh record never has it null.
            /// </summary>
            public Setting setting = new Setting();
        }

        /// <summary>
        /// Resets every saved-game field to its default (null level, zero pack, time and stars, not
        /// daily) and then calls SaveContext. A later check of savedLevel then finds no saved game,
        /// and the record's other fields stay as they were.
        /// </summary>
        public void DeleteSavedGame()
        {
            record.savedLevel = null;
            record.savedPackIndex = 0;
            record.savedPlayTime = 0;
            record.savedStarCount = 0;
            record.isSaveGameDaily = false;

            SaveContext();
        }
    }
}
