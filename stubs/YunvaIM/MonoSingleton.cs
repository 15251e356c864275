// Stands in for the YunvaIM voice-chat SDK: its MonoBehaviour singleton base. The first use of
// `instance` makes a game object (kept across scenes) that carries the component.
using UnityEngine;

namespace YunvaIM
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
	{
		private static T m_instance;

		public static T instance
		{
			get
			{
				if (m_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					Object.DontDestroyOnLoad(go);
					m_instance = go.AddComponent<T>();
				}
				return m_instance;
			}
		}
	}
}
