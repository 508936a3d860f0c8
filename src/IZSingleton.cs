using UnityEngine;

/// <summary>
/// MonoBehaviour with one instance: Instance creates it on first use from the prefab named by the
/// class's PrefabAttribute in Resources, or as a new GameObject with the component, and keeps it
/// across level loads. The instance is registered before Init runs.
/// </summary>
public class IZSingleton<T> : MonoBehaviour where T : IZSingleton<T>
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				PrefabAttribute prefab = System.Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute)) as PrefabAttribute;
				GameObject loaded = prefab == null || string.IsNullOrEmpty(prefab.Name) ? null : Resources.Load(prefab.Name) as GameObject;
				GameObject go = loaded != null ? (GameObject)Instantiate(loaded) : new GameObject(typeof(T).Name);
				// Awake registers the instance; a new GameObject gets the component here.
				if (_instance == null)
				{
					go.AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// An instance placed in the scene registers itself the same way; a second one is removed.
	/// </summary>
	protected virtual void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = (T)this;
		DontDestroyOnLoad(gameObject);
		Init();
	}

	public virtual void Init()
	{
	}
}
