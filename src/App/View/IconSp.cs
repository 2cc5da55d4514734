/*
 * Swaps this object's Image sprite to the large icon for a SpecialType, and can fade that image
 * in.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.View
{
	/// <summary>
	/// SPアイコン切り替え.
	/// </summary>
	public class IconSp : MonoBehaviour
	{
		/// <summary>
		/// アイコンを更新.
		/// </summary>
		public void OnRefreshIcon(SpecialType type)
		{
			gameObject.GetImage().sprite = UIManager.Instance.GetSpecialSpriteBig(type);
		}

		public void SetAnimOpen()
		{
			// Alpha is set to zero at once, then raised to 1 over 0.5 s after a 0.3 s delay, so
			// the icon is fully shown about 0.8 s after the call.
			gameObject.GetImage().SetColorA(0f);
			LeanTween.alpha(gameObject.GetRectTransform(), 1f, 0.5f).setDelay(0.3f);
		}
	}
}
