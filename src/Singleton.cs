using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// The scene's T, or a new GameObject holding one when the scene has none.
	/// </summary>
	public static T Instance {
		get {
			T instance = FindObjectOfType<T>();
			if (instance == null) {
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}
}
