/*
 * Shakes this RectTransform each time GameEvent.Death is emitted, using the serialized amount,
 * duration and loop count.
 */
using UnityGame.Core;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.App.View
{
	/// <summary>
	/// ダメージ振動.
	/// </summary>
	public class DamageShake : MonoBehaviour
	{
		/// <summary>
		/// 振動の大きさ.
		/// </summary>
		[SerializeField]
		private Vector2 _Amout = Vector2.zero;

		/// <summary>
		/// 時間.
		/// </summary>
		[SerializeField]
		private float _Sec = 0f;

		[SerializeField]
		private int _Loop = 1;

		private void Start()
		{
			RectTransform rect = gameObject.GetRectTransform();
			// The resting position is taken once at Start, so every shake aims at the same offset
			// from it.
			Vector2 pos = rect.anchoredPosition;

			GameController.Instance.StreamEvent
				.Where(s => s == GameEvent.Death)
				.Subscribe(_ =>
				{
					// Stopping any running tween on this rect first means a second death does not
					// leave two tweens moving it at once.
					LeanTween.cancel(rect);
					LeanTween.move(rect, pos + _Amout, _Sec).setLoopCount(_Loop).setEaseShake();
				});
		}
	}
}
