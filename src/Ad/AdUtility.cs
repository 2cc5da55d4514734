/*
 * Static helpers for ad layout. They scale reference sizes to the current screen, convert pixels
 * to native units through a density value, compare the aspect ratio with 0.5625 (9:16), and detect
 * a few exact resolutions. Density and screen scale are fetched from Plugins on first use and
 * cached in nullable fields. They are never fetched again, so later calls return the first values.
 */
using UnityEngine;
using UnityGame.Core;
using Resolution = UnityGame.Utility.Resolution;

namespace UnityGame.Ad
{
	/// <summary>
	/// 広告ヘルパー
	/// </summary>
	public class AdUtility
	{
		#region Static Field

		/// <summary>
		/// 密度キャッシュ
		/// </summary>
		private static float? _Density;

		/// <summary>
		/// スクリーンスケール
		/// </summary>
		private static float? _ScreenScale;

		/// <summary>
		/// Fixed margins. AdRectanglePopup adds the footer value straight onto its offset on tall
		/// screens.
		/// </summary>
		public const float SafeAreaMarginHeader = 132;
        public const float SafeAreaMarginFooter = 102;
        #endregion

        #region Public Method

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AdUtility()
		{
		}

		#region Static Method

		/// <summary>
		/// 幅スケーリング
		/// </summary>
		public static int ScalingWidth(int w)
		{
			// The scale is Screen.width divided by Resolution.ScreenW, and the product is
			// truncated to int. For example, a scale of 1.5 with w = 540 gives 810.
			var scale = Screen.width / Resolution.ScreenW;
			return (int)(scale * w);
		}

		/// <summary>
		/// 高さスケーリング
		/// </summary>
		public static int ScalingHeight(int h)
		{
			var scale = Screen.height / Resolution.ScreenH;
			return (int)(scale * h);
		}

		/// <summary>
		/// ネイティブ幅取得
		/// </summary>
		public static int GetNativeWidth()
		{
			// Divides the pixel size by the cached density. For example, 1080 px at density 3
			// gives 360.
			return (int)(Screen.width / GetDensity());
		}

		/// <summary>
		/// ネイティブ高さ取得
		/// </summary>
		public static int GetNativeHeight()
		{
			return (int)(Screen.height / GetDensity());
		}

		/// <summary>
		/// アスペクト調整用スケール
		/// </summary>
		public static float ScalingAspect()
		{
			// The current width/height ratio is divided by 0.5625. A 1080x1920 screen gives 1.0,
			// and 1125x2436 gives about 0.4618 / 0.5625 ≈ 0.82.
			var aspect = 0.5625f;
			var scale = (float)Screen.width / (float)Screen.height;
			return scale / aspect;
		}

		/// <summary>
		/// アスペクト調整用スケール反転
		/// </summary>
		public static float ScalingAspect2()
		{
			// Returns the reciprocal of ScalingAspect: 1.0 for 1080x1920 and about 1.22 for
			// 1125x2436.
			var aspect = 0.5625f;
			var scale = (float)Screen.width / (float)Screen.height;
			return aspect / scale;
		}

		/// <summary>
		/// ポイントから画素への変換比率取得
		/// </summary>
		public static float GetDensity()
		{
			// The first call asks Plugins and stores the value. Every later call returns it
			// unchanged.
			if (_Density == null)
			{
				_Density = Plugins.GetDensity();
			}

			return _Density.Value;
		}

		/// <summary>
		/// 画面密度の倍率取得
		/// </summary>
		public static float GetScreenScale()
		{
			if (_ScreenScale == null)
			{
				_ScreenScale = Plugins.GetScreenScale();
			}

			return _ScreenScale.Value;
		}

		/// <summary>
		/// iPhone5用
		/// </summary>
		public static bool IsIphone5()
		{
			// These checks need an exact pixel match, so any other resolution returns false.
			return Screen.width == 640 && Screen.height == 1136;
		}


		/// <summary>
		/// iPhone4用
		/// </summary>
		public static bool IsIphone4()
		{
			return Screen.width == 640 && Screen.height == 960;
		}


		/// <summary>
		/// 縦長
		/// </summary>
		public static bool IsVerticallyLong()
		{
			// True when the height is at least twice the width. 1125x2436 gives 0.46 (true), and
			// 1080x1920 gives 0.5625 (false).
			var r = (float)Screen.width / (float)Screen.height;
			return r <= 0.5f;
		}
		#endregion

		#endregion

	}
}
