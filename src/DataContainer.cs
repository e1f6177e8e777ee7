/// <summary>
/// Game data that can fill itself in: level content from Resources, records from PlayerPrefs.
/// </summary>
public interface IDataContext
{
    void Load();
}

/// <summary>
/// Holds the one loaded instance of a data root; it is loaded on first use and again by Load.
/// </summary>
public static class DataContainer<T> where T : class, IDataContext, new()
{
    static T data;

    public static T Data
    {
        get
        {
            if (data == null)
            {
                Load();
            }
            return data;
        }
    }

    /// <summary>
    /// Reads everything again: level content from Resources and records from PlayerPrefs.
    /// </summary>
    public static void Load()
    {
        T loaded = new T();
        loaded.Load();
        data = loaded;
    }

    /// <summary>
    /// The data variant folder under Resources/Data/text/.
    /// </summary>
    public static string GetPostfix()
    {
        return "default";
    }
}
