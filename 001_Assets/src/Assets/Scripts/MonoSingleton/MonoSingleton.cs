using UnityEngine;

// The game's manager singletons: the first use of instance finds the component in the scene or creates its object,
// which lives across scenes.
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_Instance = null;

	public static T instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = GameObject.FindObjectOfType(typeof(T)) as T;
				if (m_Instance == null)
				{
					m_Instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
				}
				DontDestroyOnLoad(m_Instance.gameObject);
				if (!m_Instance.initialized)
				{
					m_Instance.initialized = true;
					m_Instance.Init();
				}
			}
			return m_Instance;
		}
	}

	// The same singleton under the other spelling that some callers use.
	public static T Instance
	{
		get { return instance; }
	}

	private bool initialized;

	private void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this as T;
			DontDestroyOnLoad(gameObject);
			initialized = true;
			m_Instance.Init();
		}
	}

	public virtual void Init() { }
}
