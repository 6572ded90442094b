/*
 * Accessing instance creates one T on a new GameObject named after the type, kept across scene
 * loads.
 */
using System;
using UnityEngine;

[Serializable]
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_instance;

	public static T instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				m_instance = obj.AddComponent<T>();
			}
			return m_instance;
		}
	}
}
