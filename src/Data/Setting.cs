namespace Data
{
    /// <summary>
    /// The player's options; all on at first. Saved with GameData.
    /// </summary>
    public class Setting
    {
        public bool isMusicOn = true;
        public bool isSoundOn = true;
        public bool isNotificationOn = true;
        public bool isFreeTileHightlightOn = true;
        public bool isShowTimeOn = true;
        public bool isShowGoalsOn = true;
    }
}
