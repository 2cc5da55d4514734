/*
 * Keeps an IronSource interstitial requested. Start subscribes to the close event and loads, and
 * every close triggers another load. Show displays the ad only when the agent reports ready;
 * otherwise it just requests a load and shows nothing on that call.
 */
using UnityEngine;

namespace UnityGame.Ad
{
	public class AdInterstitialIronSource : MonoBehaviour
	{
		static AdInterstitialIronSource _Instance = null;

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
			IronSourceEvents.onInterstitialAdClosedEvent += OnAdClosed;
			Load();
		}

		static void OnAdClosed()
		{
			Load();
		}

		/// <summary>
		/// リクエスト
		/// </summary>
		public static void Load()
		{
			IronSource.Agent.loadInterstitial();
		}

		/// <summary>
		/// 表示
		/// </summary>
		public static void Show()
		{
			if (null == _Instance) return;

			if (IronSource.Agent.isInterstitialReady())
				IronSource.Agent.showInterstitial();
			else Load();
		}
	}
}
