namespace Data
{
    /// <summary>
    /// The daily levels of one month, one level per day; name is the month, "yyyy-MM".
    /// </summary>
    public class DailyPack
    {
        public class Record
        {
        }

        public string name;
        public Level[] levels;
        public Record record = new Record();

        string key;

        internal void LoadContext(string key)
        {
            this.key = key;
            Record stored = Prefs.Read<Record>(key);
            if (stored != null)
            {
                record = stored;
            }
        }

        public void SaveContext()
        {
            Prefs.Write(key, record);
        }
    }
}
