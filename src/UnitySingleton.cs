/*
 * Gives each MonoBehaviour type T one shared instance. Instance returns the cached instance if
 * there is one, else finds one in the scene, else creates a GameObject named after T plus
 * "Container" and adds T to it.
 */
using UnityEngine;

public class UnitySingleton<T> : MonoBehaviour 
	where T : UnityEngine.MonoBehaviour
{
	private static T _instance;
	
	public static T Instance 
	{
		get 
		{
			if (_instance == null) 
			{
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) 
				{
					GameObject _container = new GameObject();
					_container.name = typeof(T) + "Container";
					_instance = _container.AddComponent(typeof(T)) as T;
				}
			}
			return _instance;
		}
	}
}
