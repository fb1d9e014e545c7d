using UnityEngine;

// The game's manager singletons: the first use of instance finds the component in the scene or creates its object.
// A created one lives across scenes, and so does one whose Awake is this one's; a scene's own (BattleMgr, UI_Manager,
// which have their own Awake) goes with its scene and is found anew in the next.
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
					DontDestroyOnLoad(m_Instance.gameObject);
				}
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
		if (m_Instance == null || m_Instance == this)
		{
			m_Instance = this as T;
			DontDestroyOnLoad(gameObject);
			if (!initialized)
			{
				initialized = true;
				m_Instance.Init();
			}
		}
	}

	public virtual void Init() { }
}
