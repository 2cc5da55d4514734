/*
 * Base for a banner ad shown through the IronSource agent, with one registered instance per
 * subclass set through GetInstance and SetInstance. Start runs Setup. Setup requests a banner with
 * the subclass size and position, hides it and calls CreateTexture. ShowBase displays the banner,
 * and HideBase hides it after requesting a new one.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace UnityGame.Ad
{
	/// <summary>
	/// 広告
	/// </summary>
	public abstract class AdBase : MonoBehaviour
	{
		int _ErrorCount = 0;
		bool _IsSetup = false;
		protected bool _IsShow = false;

		public bool IsShow => _IsShow;

		//-----------------------------
		// 抽象メソッド
		//-----------------------------
		/// <summary>
		/// 自信のインスタンスを返す
		/// </summary>
		/// <returns></returns>
		protected abstract AdBase GetInstance();

		/// <summary>
		/// 自信のインスタンスを設定する
		/// </summary>
		/// <param name="instance"></param>
		protected abstract void SetInstance(AdBase instance);

		protected abstract IronSourceBannerSize GetSize();
		protected abstract IronSourceBannerPosition GetPosition();
		/// <summary>
		/// Setup内でテクスチャを作成する
		/// </summary>
		protected abstract void CreateTexture();

		void Awake()
		{
			if (null == GetInstance())
			{
				SetInstance(this);
				DontDestroyOnLoad(gameObject);
			}
			else Destroy(this);
		}

		void Start()
		{
			Setup();
		}

		protected virtual void Setup()
		{
			// Setup runs only once. ShowBase also calls it, so showing before Start does not
			// request a second banner when Start runs.
			if (_IsSetup) return;

			_IsSetup = true;
			_IsShow = false;
			//バナーをリクエスト
			Load();
			IronSource.Agent.hideBanner();
			CreateTexture();
		}

		protected void Load()
		{
			IronSource.Agent.loadBanner(GetSize(), GetPosition());
		}

		Coroutine _CoShow = null;
		public void ShowBase()
		{
			Setup();
			_ErrorCount = 0;
			_IsShow = true;
			IronSource.Agent.displayBanner();
		}

		public void HideBase()
		{
			_IsShow = false;
			// A new banner is requested on every hide, while ShowBase only displays whatever is
			// already loaded.
			Load();
			IronSource.Agent.hideBanner();
		}

		protected void CreateTexture(int width, int height, System.Func<int, int> offset = null)
		{
		}

		void CreateTexture(int x, int y, int width, int height)
		{
		}
		public void OnGUI()
		{
		}
	}
}
