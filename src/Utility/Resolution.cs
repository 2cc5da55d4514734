/*
 * Records the real screen size on Awake, turns off vertical sync and caps the frame rate at 30.
 * ScreenW and ScreenH are the fixed design resolution that other code divides by the real size to
 * get scale ratios.
 */
using UnityEngine;

namespace UnityGame.Utility
{
	/// <summary>
	/// 解像度
	/// </summary>
	public class Resolution : MonoBehaviour
	{
		private const int FrateRate = 30;
		public const float ScreenW = 1080f;
		public const float ScreenH = 1920f;

		/// <summary>
		/// Filled from Screen at class initialization; Awake overwrites them with the size at that
		/// time.
		/// </summary>
		private static int defaultWidth = Screen.width;
		private static int defaultHeight = Screen.height;

		/// <summary>
		/// 実デフォルト横解像度
		/// </summary>
		public static int DefaultWidth
		{
			get { return defaultWidth; }
			set { defaultWidth = value; }
		}

		/// <summary>
		/// 実デフォルト縦解像度
		/// </summary>
		public static int DefaultHeight
		{
			get { return defaultHeight; }
			set { defaultHeight = value; }
		}

		/// <summary>起動時処理</summary>
		private void Awake()
		{
			// 実デフォルト解像度記憶
			DefaultWidth = Screen.width;
			DefaultHeight = Screen.height;

			// フレームレート
			QualitySettings.vSyncCount = 0;		// 垂直同期OFF
			// Unity honours targetFrameRate only when vSyncCount is 0, hence the line above.
			Application.targetFrameRate = FrateRate;
		}
	}
}
