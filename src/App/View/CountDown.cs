/*
 * Shows each value from a sibling IObservablePropFloat with two decimals, with negatives shown as
 * 0.
 */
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

			var countDown = base.GetComponent<IObservablePropFloat>();
			// Without that component the Text is left unchanged.
			if (countDown == null)
				return;

			countDown.OnStreamPropFloat()
				.Subscribe(v =>
				{
					// For example, 3.456 shows as "3.46" and -0.013 as "0.00".
					text.text = string.Format("{0:f2}", Mathf.Max(v, 0f));
				});
		}
	}
}
