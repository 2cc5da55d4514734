/*
 * On tall screens, sets the sibling CanvasScaler to match width (0) instead of height. The
 * component then removes itself, since the setting is needed only once.
 */
using UnityEngine;
using UnityGame.Ad;

namespace UnityGame.App.View
{
	/// <summary>
	/// キャンバスアスペクト設定
	/// </summary>
	public class CanvasAspectSetter : MonoBehaviour
	{
		/// <summary>起動時処理</summary>
		private void Awake()
		{
			if (AdUtility.IsVerticallyLong())
			{
				UnityEngine.UI.CanvasScaler scaler = GetComponent<UnityEngine.UI.CanvasScaler>();
				scaler.matchWidthOrHeight = 0f;
			}

			// コンポーネント削除
			Destroy(this);
		}
	}
}
