/*
 * Fires a special shell that is stretched to fill the play area and runs the weapon gauge down
 * while it lives. Shot takes a pooled object, hands every parameter receiver the same shell data
 * and activates it at the world origin. When the shell finishes it goes back to the pool before
 * the caller's callback runs. The shell's first child is tweened to the area size in two steps.
 * The installed update drains the gauge, scrolls the sprite texture and, once the tweens are done,
 * keeps the child scaled to the current area.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
	/// <summary>
	/// 特殊武器3
	/// </summary>
	public class UnitWeaponSp3 : UnitWeaponSpBase
	{
		private const float _FadeAlpha = 0.7f;
		/// <summary>
		/// Only these two durations are used below: they lengthen the gauge's run beyond the shell
		/// life.
		/// </summary>
		private const float _FadeInSec = 0.7f;
		private const float _FadeOutSec = 0.2f;

		/// <summary>セットアップ</summary>
		protected override void Setup()
		{
			base.Setup();

			// ゲームオーバー時処理
			_ActionGameOver = () => SetNothing();
		}

		/// <summary>
		/// 発射
		/// </summary>
		/// <param name="cbFinished">完了時コールバック</param>
		protected override void Shot(UnityAction cbFinished)
		{
			Material mat = null;
			GameObject body = null;
			bool isScale = false;

			// 画面サイズに合わせたスケール取得
			Func<Vector2> getTargetScale = () =>
			{
				// Takes 2 units off the max corner and doubles it, giving a span centred on the
				// origin with a 2-unit margin per side; for example, a max of (5, 9) gives (6,
				// 14).
				Vector2 area = (ActionBase._WorldMaxPos.Value - Vector2.one * 2f) * 2f;
				// body is captured, not passed, so this must not be called before body is assigned
				// below.
				Vector2 size = body.GetComponent<BoxCollider2D>().size;
				Vector2 scale = area;
				// Divides by the collider size so the collider covers the area; for example, (6,
				// 14) over a size of (2, 2) gives a scale of (3, 7).
				scale.x /= size.x;
				scale.y /= size.y;
				return scale;
			};

			// 弾生成
			GameObject go = _Pooleres.Get(false);
			ShellParameter param = new ShellParameter()
			{
				Damage = _WeaponParam.SpDamage,
				Data = _WeaponParam.SpShell,
				Direction = Vector3.zero
			};
			// Every receiver gets the same parameter object.
			go.GetComponents<IDeliveryShellParameter>().ToList().ForEach(x => x.SetDelivaryShellParameter(param));
			go.transform.position = Vector3.zero;
			// The object is freed first, then the caller is told the shot is over.
			go.GetComponent<IPooler>().Activation(() =>
			{
				_Pooleres.Free(go);
				cbFinished?.Invoke();
			});

			// 本体スケール
			body = go.transform.GetChild(0).gameObject;
			// Resetting here makes the tween start from unit scale whatever scale the reused
			// object had.
			body.transform.localScale = Vector3.one;
			Vector2 targetScale = getTargetScale();
			// The first step scales uniformly to the width factor in 0.05 s, then stretches to the
			// full target in 0.08 s.
			LeanTween.scale(body, Vector3.one * targetScale.x, 0.05f).setOnComplete(() =>
			{
				LeanTween.scale(body, targetScale, 0.08f).setOnComplete(() =>
				{
					// From here the update may overwrite the scale; before this it would fight the
					// tweens.
					isScale = true;
				});
			});

			mat = body.GetComponentInChildren<SpriteRenderer>().material;

			// For example, a life of 3 s gives 3.9 s, so the gauge goes from 1 to 0 over 3.9 s and
			// stays clamped at 0.
			float maxTime = _WeaponParam.SpShell.Life + _FadeInSec + _FadeOutSec;
			float timer = maxTime;

			// 更新処理
			_Update = () =>
			{
				// ゲージ更新
				timer = Mathf.Max(timer - Time.deltaTime, 0f);
				Singleton<GameController>.Instance.WeaponGauge = timer / maxTime;

				// UVスクロール
				if (mat != null)
				{
					Vector2 offset = mat.mainTextureOffset;
					// Scrolls 5 units per second downward, wrapped into [0, 1).
					offset.y = Mathf.Repeat(offset.y + Time.deltaTime * -5f, 1f);
					mat.mainTextureOffset = offset;
				}

				// 画面サイズ追従
				if (isScale)
				{
					// Recomputed every frame so the body follows any change in the world bounds.
					body.transform.localScale = getTargetScale();
				}
			};
		}
	}
}
