/*
 * Single component instance kept across scene loads. Show returns early when no instance has
 * registered.
 */
using UnityEngine;

namespace UnityGame.Ad
{
	public class AdInterstitialUnityAds : MonoBehaviour
	{
		static AdInterstitialUnityAds _Instance = null;

		void Awake()
		{
			if (null == _Instance)
			{
				_Instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else Destroy(this);
		}

		void Start()
		{
		}

		/// <summary>
		/// 表示
		/// </summary>
		public static void Show()
		{
			if (null == _Instance) return;
		}
	}
}
