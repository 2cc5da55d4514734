using UnityEngine;

namespace UnityGame.Core
{
	/// <summary>
	/// One live object per type, found on first use (so it works before the object's own Awake)
	/// and found again once that object is destroyed. Subclasses match too, e.g.
	/// Singleton&lt;SoundSystem&gt; finds a SoundManager. Null when there is none.
	/// Declares no Awake or Start: subclasses have their own.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _Instance = null;

		public static T Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = FindObjectOfType<T>();
				}
				return _Instance;
			}
		}
	}
}
