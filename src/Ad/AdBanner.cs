namespace UnityGame.Ad
{
	/// <summary>
	/// IronSource用バナー広告
	/// </summary>
	public class AdBanner : AdBase
	{
		#region Private Field

		/// <summary>
		/// 自分自身
		/// </summary>
		private static AdBase _Instance = null;
		#endregion

		#region Public Method

		/// <summary>
		/// インスタンス取得
		/// </summary>
		protected override AdBase GetInstance()
		{
			return _Instance;
		}

		/// <summary>
		/// インスタンス設定
		/// </summary>
		protected override void SetInstance(AdBase instance)
		{
			_Instance = instance;
		}

		/// <summary>
		/// サイズ取得
		/// </summary>
		protected override IronSourceBannerSize GetSize()
		{
			return IronSourceBannerSize.BANNER;
		}

		/// <summary>
		/// ポジション種別取得
		/// </summary>
		protected override IronSourceBannerPosition GetPosition()
		{
			return IronSourceBannerPosition.BOTTOM;
		}

		/// <summary>
		/// 広告を表示する
		/// </summary>
		public static void Show()
		{
			// Show and Hide do nothing until SetInstance has stored an instance.
			if (_Instance == null)
			{
				return;
			}

			_Instance.ShowBase();
		}

		/// <summary>
		/// 広告を非表示にする
		/// </summary>
		public static void Hide()
		{
			if (_Instance == null)
			{
				return;
			}

			_Instance.HideBase();
		}

		/// <summary>
		/// テクスチャ生成 (IronSource BANNER is 320x50)
		/// </summary>
		protected override void CreateTexture()
		{
			CreateTexture(320, 50);
		}
		#endregion
	}
}
