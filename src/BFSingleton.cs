// The maker's plain singleton: one lazily built instance per class, reached as BFSingleton<T>.Instance
// or through the subclass (BKPlayer.Instance).
public class BFSingleton<T> where T : class, new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
}
