/*
 * Lifts this RectTransform's anchored Y by OffsetY times the device density, scaled by the ratio
 * of the design height to the real height. On tall screens it is also scaled by the width ratio
 * and gets the footer safe-area margin added. Nothing moves when IsIphone4 reports true.
 */
using UnityEngine;
using UnityGame.Ad;
using UnityGame.Core;
using UnityGame.Utility;
using Resolution = UnityGame.Utility.Resolution;

namespace UnityGame.App.View
{
	/// <summary>
	/// アンカー下方修正
	/// </summary>
	public class AnchorFooter : MonoBehaviour
	{
		[SerializeField] private float OffsetY = 250;

		/// <summary>開始時処理</summary>
		private void Start()
		{
			if (AdUtility.IsIphone4() == false)
			{
				// For example, an offset of 250 at density 1 on a 960-pixel-high screen gives 250
				// × 1920 / 960 = 500.
				float pos = AdUtility.GetDensity() * OffsetY;

				// Y位置 = 解像度スケール
				pos = Resolution.ScreenH / Resolution.DefaultHeight * pos;

				// Y位置調整
				if (AdUtility.IsVerticallyLong())
				{
					pos = Resolution.ScreenW / Resolution.DefaultWidth * pos;

					// The margin is truncated to int before scaling.
					pos += AdUtility.ScalingWidth((int)AdUtility.SafeAreaMarginFooter);
				}

				RectTransform rect = gameObject.GetRectTransform();
				rect.SetAnchoredPositionY(pos);
			}
		}
	}
}
