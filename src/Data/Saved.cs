namespace Data
{
    /// <summary>
    /// An owner of a record that is kept in PlayerPrefs under the owner's key.
    /// </summary>
    public abstract class Saved<TRecord> where TRecord : class, new()
    {
        public TRecord record = new TRecord();

        // PlayerPrefs key of the record; null for an owner not stored on its own (a saved game's level).
        string key;

        internal void LoadContext(string key)
        {
            this.key = key;
            TRecord stored = Prefs.Read<TRecord>(key);
            if (stored != null)
            {
                record = stored;
            }
        }

        public void SaveContext()
        {
            if (key != null)
            {
                Prefs.Write(key, record);
            }
        }
    }
}
