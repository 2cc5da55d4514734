namespace UnityGame.Ad
{
	/// <summary>
	/// IronSource用レクタングル広告 (the menu rectangle; AdRectanglePopup is the modal one)
	/// </summary>
	public class AdRectangle : AdBase
	{
		#region Private Field

		/// <summary>
		/// 自分自身
		/// </summary>
		private static AdBase _Instance = null;
		#endregion

		#region Public Method

		/// <summary>
		/// 表示中 (false without an instance)
		/// </summary>
		public new static bool IsShow
		{
			get
			{
				return _Instance != null && _Instance.IsShow;
			}
		}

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
			return IronSourceBannerSize.RECTANGLE_BANNER;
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
		/// テクスチャ生成 (centred)
		/// </summary>
		protected override void CreateTexture()
		{
			CreateTexture(AdSize.MediumRectangle.Width, AdSize.MediumRectangle.Height);
		}
		#endregion
	}
}
