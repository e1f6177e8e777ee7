/// <summary>
/// Lazily creates one shared T through its parameterless constructor on first Instance access.
/// </summary>
public class Singleton<T> where T : class, new() {
	protected static T instance;
	
	public static T Instance
	{
		get
		{
			// instance is protected, so subclasses can also assign or clear it.
			if (instance == null) {
					instance = new T();
			}

			return instance;
		}
	}
	
	public Singleton()
	{
	}
}
