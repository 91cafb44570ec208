using UnityEngine;

/// <summary>
/// One instance of T reached through Instance: the one registered in Awake, else the live one
/// found in the scene. With dontDestroyOnLoad set, the instance lives across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;
	public bool dontDestroyOnLoad;

	public static T Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}

	protected virtual void Awake() {
		instance = this as T;
		if (dontDestroyOnLoad) {
			DontDestroyOnLoad(gameObject);
		}
	}
}
