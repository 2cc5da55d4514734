/*
 * Shows a rectangle-sized banner ad anchored to the bottom, and supplies the pieces that AdBase
 * asks for: the instance, the size, the position and the texture placement. Show and Hide are
 * static and act on the one instance held in a static field, which SetInstance stores.
 * CreateTexture passes a callback that turns the texture height into a vertical position, raised
 * above the bottom by a margin scaled to the screen.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityGame.Core;

namespace UnityGame.Ad
{
	/// <summary>
	/// IronSource用モーダルなバナー広告
	/// </summary>
	public class AdRectanglePopup : AdBase
	{
		#region Constant Field

		/// <summary>
		/// ローポリボタンの高さの余白(px)
		/// これは、画面分割部分があって自然に見えるように表示したい場合に必要
		/// </summary>
		private const int Offset = 540;
		#endregion

		#region Private Field

		/// <summary>
		/// 自分自身
		/// </summary>
		private static AdBase _Instance = null;
		#endregion

		#region Public Method

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AdRectanglePopup()
		{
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
			// Show and Hide do nothing until SetInstance has stored an instance, so early calls
			// are silently dropped.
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
		/// テクスチャ生成
		/// 中央ではなく、下側に寄せてあるので特殊
		/// </summary>
		protected override void CreateTexture()
		{
			// サイズ指定
			CreateTexture(AdSize.MediumRectangle.Width, AdSize.MediumRectangle.Height, (h) =>
			{
				// The margin depends on the screen shape, so tall screens and other screens get
				// different values.
				var offset = 0;
				if (AdUtility.IsVerticallyLong())
				{
                    // Tall screens scale the 540 margin by width and then add the fixed footer
                    // margin (102).
                    offset = AdUtility.ScalingWidth(Offset) + (int)AdUtility.SafeAreaMarginFooter;
                }
				else
                {
                    // Other screens scale the same 540 margin by height instead, and add no footer
                    // margin.
                    offset = AdUtility.ScalingHeight(Offset);
                }

				// For example, with a screen height of 2000, h of 250 and an offset of 600, the
				// result is 2000 - 250 - 600 = 1150.
				return Screen.height - h - offset;
			});
		}
		#endregion
	}
}
