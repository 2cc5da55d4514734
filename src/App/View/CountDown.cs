using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App.View
{
	/// <summary>
	/// カウントダウン
	/// </summary>
	public class CountDown : MonoBehaviour
	{
		/// <summary>起動時処理</summary>
		private void Awake()
		{
			Text text = gameObject.GetText();

			var countBass = base.GetComponent<IObservablePropFloat>();
			if (countBass == null)
				return;

			countBass.OnStreamPropFloat()
				.Subscribe(v =>
				{
					// Negative values show as 0.00. Two decimals are shown, so 3.456 becomes
					// "3.46".
					text.text = string.Format("{0:f2}", Mathf.Max(v, 0f));
				});
		}
	}
}
