using UnityEngine;

// The maker's singleton for behaviours: the scene's object registers itself in Awake.
public class BFMonobehaviorSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = this as T;
	}

	protected virtual void Start()
	{
	}
}
