/// <summary>
/// Not thread-safe: two first reads of Instance at once can each create a T, and the last store
/// wins.
/// </summary>
public class Singleton<T> where T : class, new() {
	// Fields
	protected static T instance;
	
	// Properties
	public static T Instance
	{
		get
		{
			// Created on first read.
			if (Singleton<T>.instance == null) {
					T local0 = new T();
					Singleton<T>.instance = local0;
			}

			return Singleton<T>.instance;
		}
	}
	
	// Constructors
	public Singleton()
	{
	}
}
