/*
 * Keeps the first awakened component of type T as the static instance, and destroys the GameObject
 * of any later duplicate.
 */
using UnityEngine;

namespace ZalteVo
{
	/// <summary>
	/// UnityEngine.MonoBehaviour의 클래스의 Singleton Pattern 구현체
	/// </summary>
	public abstract class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance;
		
		public static T instance
		{
			get
			{
				return s_Instance;
			}
		}
		
		/// <summary>
		/// Subclasses that override Awake must call base.Awake for this registration to happen.
		/// </summary>
		protected virtual void Awake()
		{
			if (SingletonBehaviour<T>.instance != null && SingletonBehaviour<T>.instance != this)
			{
				Destroy (gameObject);
				return;
			}

			s_Instance = this as T;

			//자신을 파괴를 방지
			DontDestroyOnLoad (transform.root.gameObject);
		}
	}
}
