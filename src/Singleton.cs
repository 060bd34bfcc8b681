/*
 * Generic base that gives each component type T one shared, lazily found instance. Instance
 * returns an existing T from the scene, or creates a persistent GameObject holding a new T when
 * none exists, and returns null once the application is quitting. Static fields are per T, so each
 * subclass has its own instance and its own Initialized flag.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	private static bool _initialized = false;
	private static object _lock = new object();
	private static bool applicationIsQuitting = false;

	public static bool Initialized
	{
		get { return _initialized; }
		set { _initialized = value; }
	}

	public static T Instance
	{
		get
		{
			if (applicationIsQuitting) {
				return null;
			}

			lock(_lock)
			{
				if (_instance == null)
				{
					_instance = (T) FindObjectOfType(typeof(T));

					// When several T exist, the first one found is returned and nothing new is
					// created.
					if (FindObjectsOfType(typeof(T)).Length > 1)
					{
						return _instance;
					}

					if (_instance == null)
					{
						 GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) "+ typeof(T).ToString();
						DontDestroyOnLoad(singleton);
					}
				}
				return _instance;
			}
		}
	}

	public void OnApplicationQuit() {
		applicationIsQuitting = true;
	}
	
	public virtual void Initialize()
	{
		_initialized = true;
	}

	public virtual void MarkIndestructible()
	{
		if (gameObject != null)
		{
			DontDestroyOnLoad(transform.root.gameObject);
		}
	}
}
