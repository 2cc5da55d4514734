/*
 * Moves a shell in a straight line and bounces it inside a box 2 units in from each side of the
 * world area. It also removes the shell when a SpecialAttack game event arrives while it is
 * active.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityGame.App;
using UnityGame.Core;
using UnityGame.Utility;
using UniRx;

namespace UnityGame.App.Action.Shell
{
	/// <summary>
	/// 反射運動
	/// </summary>
	public class ShellActionReflection : ShellActionBase
	{
		private void Start()
		{
			// スペシャル攻撃が発動したら消える
			GameController.Instance.StreamEvent
				.Where(_ => gameObject.activeSelf)
				.Where(x => x == GameEvent.SpecialAttack)
				.Subscribe(_ =>
				{
					Dead();
				})
				.AddTo(gameObject);
		}

		/// <summary>
		/// 開始時の挙動
		/// </summary>
		protected override void StartAction()
		{
			base.StartAction();

			// Vector3 is a struct, so bounces change this captured copy and leave
			// _ShellParam.Direction as it was.
			var dir = _ShellParam.Direction;
			var radius = GetComponentInChildren<CircleCollider2D>().radius;
			_Update = () =>
			{	// バウンド移動
				transform.position += dir * _ShellParam.Data.Speed * Time.deltaTime;
				// 画面の縁
				Vector2 minPos = _WorldMinPos.Value + new Vector2(2f, 2f);
				Vector2 maxPos = _WorldMaxPos.Value + new Vector2(-2f, -2f);
				// A component is flipped only while it still points outward, so a shell that
				// overlaps the edge on the next frame is not flipped back.
				if (maxPos.x <= transform.position.x + radius && 0 < dir.x || transform.position.x - radius <= minPos.x && dir.x < 0)
				{
					dir.x = -dir.x;
				}
				if (maxPos.y <= transform.position.y + radius && 0 < dir.y || transform.position.y - radius <= minPos.y && dir.y < 0)
				{
					dir.y = -dir.y;
				}
			};
		}
	}
}
