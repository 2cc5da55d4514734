/*
 * Clamps this object's position each update into the main camera's viewport rectangle in world
 * space. The rectangle is inset by the radius of a CircleCollider2D, if one is present. The bounds
 * are static and shared by every instance. They are computed once, and again whenever the
 * MainCamera-tagged object's float stream emits.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;
using UnityGame.App;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.Utility
{
	/// <summary>
	/// 内部補正
	/// </summary>
	public class InnerAdjuster : ActionBase
	{
		/// <summary>
		/// Static, so the first instance to start computes them for all.
		/// </summary>
		private static Vector2? _MinPos = null;
		private static Vector2? _MaxPos = null;

		/// <summary>スタート時処理</summary>
		private void Start()
		{
			// 座標設定
			UnityAction SetupPos = () =>
			{
				_MinPos = Camera.main.ViewportToWorldPoint(Vector2.zero);
				_MaxPos = Camera.main.ViewportToWorldPoint(Vector2.one);
			};

			if (_MinPos == null || _MaxPos == null)
			{
				SetupPos();
			}

			// Tied to this object's lifetime; with no tagged camera or stream, the bounds stay as
			// first computed.
			var cameraZoom = GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<IObservablePropFloat>();
			cameraZoom?.OnStreamPropFloat()
				.Subscribe(_ => SetupPos())
				.AddTo(gameObject);

			Vector2 offset = Vector2.zero;
			var circle = GetComponent<CircleCollider2D>();
			if (circle)
			{
				// For example, with bounds from -3 to 3 and a radius of 0.5, the centre stays
				// between -2.5 and 2.5.
				offset.x = offset.y = circle.radius;
			}

			// 更新処理
			_Update = delegate
			{
				transform.SetPositionX(Mathf.Clamp(transform.position.x, _MinPos.Value.x + offset.x, _MaxPos.Value.x - offset.x));
				transform.SetPositionY(Mathf.Clamp(transform.position.y, _MinPos.Value.y + offset.y, _MaxPos.Value.y - offset.y));
			};
		}
	}
}
