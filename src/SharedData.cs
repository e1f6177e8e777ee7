/// <summary>
/// Static facade that passes every key-value read, write, existence check, deletion, save and sync
/// call straight to BMCommon.SharedDataAndroid. It holds no state and adds no checks of its own, so
/// null or missing keys and default values behave however that class decides.
/// </summary>
public static class SharedData {
	public static void Sync()
	{
		BMCommon.SharedDataAndroid.Sync();
	}
	
	public static int GetInt(string key)
	{
		return BMCommon.SharedDataAndroid.GetInt(key);
	}
	
	public static void SetInt(string key, int value)
	{
		BMCommon.SharedDataAndroid.SetInt(key, value);
	}
	
	public static string GetString(string key)
	{
		return BMCommon.SharedDataAndroid.GetString(key);
	}
	
	public static void SetString(string key, string value)
	{
		BMCommon.SharedDataAndroid.SetString(key, value);
	}
	
	public static float GetFloat(string key)
	{
		return BMCommon.SharedDataAndroid.GetFloat(key);
	}
	
	public static void SetFloat(string key, float value)
	{
		BMCommon.SharedDataAndroid.SetFloat(key, value);
	}
	
	public static bool HasKey(string key)
	{
		return BMCommon.SharedDataAndroid.HasKey(key);
	}
	
	/// <summary>
	/// None of the setters here call Save, so persisting writes is left to the caller.
	/// </summary>
	public static void Save()
	{
		BMCommon.SharedDataAndroid.Save();
	}
	
	public static void DeleteKey(string key)
	{
		BMCommon.SharedDataAndroid.DeleteKey(key);
	}
	
	public static void DeleteAll()
	{
		BMCommon.SharedDataAndroid.DeleteAll();
	}
}
