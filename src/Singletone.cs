using UnityEngine;

public class Singletone<T> where T : MonoBehaviour
{
	static T _instance;

	// The one T there is. Where there is none, one is made on a new GameObject that is kept
	// across scene loads.
	public static T instance
	{
		get {
			if (!_instance) {
				GameObject holder = new GameObject (typeof(T).Name);
				Object.DontDestroyOnLoad (holder);
				_instance = holder.AddComponent<T> ();
			}
			return _instance;
		}
	}
}
