/*
 * Base of a MonoBehaviour with one live instance. Instance gives that instance, found in the scene
 * or else made on a new GameObject; a second one destroys itself. With DONT_DESTROY the instance is
 * kept across scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T s_instance;

	[SerializeField] private ESingletonType m_singletonType = ESingletonType.DONT_DESTROY;

	public static T Instance {
		get {
			if (s_instance == null) {
				s_instance = FindObjectOfType<T>();
				if (s_instance == null) {
					s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return s_instance;
		}
	}

	protected virtual void Awake () {
		if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		if (m_singletonType == ESingletonType.DONT_DESTROY) {
			DontDestroyOnLoad(gameObject);
		}
	}
}
