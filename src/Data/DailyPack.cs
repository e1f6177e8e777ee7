using System;
using System.Collections.Generic;
using System.Globalization;

namespace Data
{
    /// <summary>
    /// The daily levels of one month, one level per day; name is the month, "yyyy-MM".
    /// </summary>
    public class DailyPack : Saved<DailyPack.Record>
    {
        public class Record
        {
            /// <summary>The day each level was first cleared, by level index.</summary>
            public Dictionary<int, DateTime> clearDays = new Dictionary<int, DateTime>();
        }

        public string name;
        public Level[] levels;

        /// <summary>
        /// Whether the level of that day (zero-based) was first cleared on its own day.
        /// </summary>
        public bool IsClearOnDay(int day)
        {
            DateTime cleared;
            return record.clearDays.TryGetValue(day, out cleared)
                && cleared == DateTime.ParseExact(name, "yyyy-MM", CultureInfo.InvariantCulture).AddDays(day);
        }

        /// <summary>
        /// Counts a clear of the level of that day (zero-based), cleared on <paramref name="today"/>,
        /// and saves both records.
        /// </summary>
        public void Clear(int day, DateTime today)
        {
            levels[day].record.clearCount++;
            levels[day].SaveContext();

            if (!record.clearDays.ContainsKey(day))
            {
                record.clearDays[day] = today;
                SaveContext();
            }
        }
    }
}
