using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UniRx.Triggers;
using UniRx;

namespace UnityGame.Utility
{
	/// <summary>
	/// テキスト補正
	/// </summary>
	public class TextAdjuster : MonoBehaviour
	{
		/// <summary>幅制限</summary>
		[SerializeField] private bool _IsLimitWidth = false;
		/// <summary>制限幅</summary>
		[SerializeField] private float _LimitWidth = 0f;

		/// <summary>開始時処理</summary>
		private void Start()
		{
			var rect = gameObject.GetRectTransform();
			var text = gameObject.GetText();

			// フォントサイズ
			int fontSize = text.fontSize;

			// Empty, so a text already there at start is limited on the first frame too.
			string lastText = string.Empty;

			// テキストの横幅 = コンポーネントの幅
			gameObject.LateUpdateAsObservable()
				.Subscribe(_ =>
				{
					// Every LateUpdate the rect width follows the text's preferred width, so the
					// box tracks the current font size.
					Vector2 delta = rect.sizeDelta;
					delta.x = text.preferredWidth;
					rect.sizeDelta = delta;
				}
			);

			// 幅制限
			gameObject.UpdateAsObservable()
				.Where(_ => _IsLimitWidth)
				.Where(x => !lastText.Equals(text.text))
				.Subscribe(_ =>
				{
					// This runs when the text differs from the last one seen. The size restarts
					// from the original font size, then shrinks one step at a time until the width
					// is under the limit or the size reaches 0.
					lastText = text.text;

					// フォントサイズは戻す
					text.fontSize = fontSize;

					for (int size = fontSize - 1; 0 <= size && _LimitWidth <= text.preferredWidth; size--)
					{
						text.fontSize = size;
					}
				});
		}
	}
}
