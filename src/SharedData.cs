/// <summary>
/// Every member forwards to SharedDataAndroid with no checks or conversion, so key rules,
/// missing-key results and null handling all come from that class.
/// </summary>
public static class SharedData {
	public static void Sync()
	{
		BMCommon.SharedDataAndroid.Sync();
		return;
	}
	
	public static int GetInt(string key)
	{
		int num = BMCommon.SharedDataAndroid.GetInt(key);
		return num;
	}
	
	public static void SetInt(string key, int value)
	{
		BMCommon.SharedDataAndroid.SetInt(key, value);
		return;
	}
	
	public static string GetString(string key)
	{
		var obj2 = BMCommon.SharedDataAndroid.GetString(key);
		return obj2;
	}
	
	public static void SetString(string key, string value)
	{
		BMCommon.SharedDataAndroid.SetString(key, value);
		return;
	}
	
	public static float GetFloat(string key)
	{
		float num = BMCommon.SharedDataAndroid.GetFloat(key);
		return num;
	}
	
	public static void SetFloat(string key, float value)
	{
		BMCommon.SharedDataAndroid.SetFloat(key, value);
		return;
	}
	
	public static bool HasKey(string key)
	{
		bool flag = BMCommon.SharedDataAndroid.HasKey(key);
		return flag;
	}
	
	/// <summary>
	/// Setters alone are not said here to persist; call Save after a batch of changes.
	/// </summary>
	public static void Save()
	{
		BMCommon.SharedDataAndroid.Save();
		return;
	}
	
	public static void DeleteKey(string key)
	{
		BMCommon.SharedDataAndroid.DeleteKey(key);
		return;
	}
	
	public static void DeleteAll()
	{
		BMCommon.SharedDataAndroid.DeleteAll();
		return;
	}
}
