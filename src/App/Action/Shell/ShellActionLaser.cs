/*
 * Grows sprite lasers out from the shell along its firing direction each frame until each reaches
 * the edge of the world area, then holds it at that length. Awake records the child sprite and its
 * starting height. StartAction resets each sprite to that height, starts a looping width pulse,
 * aims it, and installs an update delegate that lengthens it. FinishAction clears the delegate and
 * cancels the pulse. Wall distances come from DistansPointToPlane.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGame.App;
using UnityGame.Utility;

namespace UnityGame.App.Action.Shell
{
	/// <summary>
	/// レーザー挙動
	/// 壁に当たったら停止する
	/// </summary>
	public class ShellActionLaser : ShellActionBase
	{
		/// <summary>
		/// レーザー一本
		/// </summary>
		protected class LaserData
		{
			/// <summary>レーザーの表示</summary>
			public SpriteRenderer Render { get; set; }
			/// <summary> レーザー表示の初期高さ</summary>
			public float InitHeight { get; set; }
			/// <summary> レーザー表示の角度</summary>
			public float AddAngle { get; set; }
		}

		/// <summary>
		/// レーザーのデータ
		/// </summary>
		protected List<LaserData> _LaserData = new List<LaserData>();

		/// <summary>
		/// The pulse target widens the sprite by 5% and leaves height and depth alone; ScaleSec is
		/// the length of each half of the ping-pong.
		/// </summary>
		readonly private Vector3 ScaleSize = new Vector3(1.05f, 1.0f, 1.0f);
		private const float ScaleSec = 0.05f;


		/// <summary>
		/// 初期化
		/// </summary>
		protected virtual void Awake()
		{
			// レーザーのデータを登録
			LaserData param = new LaserData();
			param.Render = GetComponentInChildren<SpriteRenderer>();
			// Kept so every StartAction can reset the height, because the update delegate
			// stretches size.y in place.
			param.InitHeight = param.Render.size.y;
			_LaserData.Add(param);
		}

		/// <summary>
		/// 開始時の挙動
		/// </summary>
		protected override void StartAction()
		{
			base.StartAction();

			// サイズを整える
			_LaserData.ForEach(laser =>
			{
				laser.Render.size = new Vector2(laser.Render.size.x, laser.InitHeight);
				laser.Render.transform.localScale = Vector3.one;

				// 拡縮を繰り返す
				LeanTween.scale(laser.Render.gameObject, ScaleSize, ScaleSec).setLoopPingPong();

				// 向き
				var rot = Quaternion.Euler(0, 0, Mathf.Atan2(_ShellParam.Direction.y, _ShellParam.Direction.x) * Mathf.Rad2Deg - 90 + laser.AddAngle);
				// With a ShellParentRotation component present, the rotation goes onto the shell's
				// own transform instead of the sprite.
				if (GetComponent<ShellParentRotation>() == null)
				{
					laser.Render.transform.localRotation = rot;
				}
				else
				{ // 強制的に向きを代入
					transform.localRotation = rot;
				}
			});

			// レーザーの表示を伸ばす
			_Update = () =>
			{
				_LaserData.ForEach(laser =>
				{
					// 壁との距離
					float minimumDistansX = float.MaxValue;
					float minimumDistansY = float.MaxValue;
					// 向き
					var rotDir = laser.Render.transform.rotation * new Vector2(0, 1);
					// The sign of the sprite's world up vector picks which vertical edge (max or
					// min x) lies ahead; the y test below picks the horizontal edge the same way.
					if (0 <= rotDir.x)
					{
						minimumDistansX = DistansPointToPlane(laser.Render.transform.position, Vector2.left, new Vector2(_WorldMaxPos.Value.x, 0));
					}
					else
					{
						minimumDistansX = DistansPointToPlane(laser.Render.transform.position, Vector2.left, new Vector2(_WorldMinPos.Value.x, 0));
					}

					if (0 <= rotDir.y)
					{
						minimumDistansY = DistansPointToPlane(laser.Render.transform.position, Vector2.down, new Vector2(0, _WorldMaxPos.Value.y));
					}
					else
					{
						minimumDistansY = DistansPointToPlane(laser.Render.transform.position, Vector2.up, new Vector2(0, _WorldMinPos.Value.y));
					}

					// 壁までの距離まで伸ばす
					float d = Mathf.Min(minimumDistansX, minimumDistansY);
					var size = laser.Render.size;
					// Grows by Speed per second until it reaches or passes the wall, then snaps to
					// it; e.g. d 5, size 4.95, speed 10, frame 0.016 gives 5.11, and the next
					// frame sets 5.
					if (size.y < d)
					{
						size.y += _ShellParam.Data.Speed * Time.deltaTime;
					}
					else
					{
						size.y = d;
					}
					laser.Render.size = size;
				});
			};
		}

		/// <summary>
		/// 終了時の挙動
		/// </summary>
		protected override void FinishAction()
		{
			base.FinishAction();

			// 挙動を止める
			SetNothing();

			// 終了
			_LaserData.ForEach(laser =>
			{
				LeanTween.cancel(laser.Render.gameObject);
			});
		}


		/// <summary>
		/// Returns how far pos travels along _ShellParam.Direction, not along the sprite's
		/// rotation, to reach the line n·p = n·planePos. Flipping planeDir flips both numerator and
		/// divisor, so its sign does not matter. A direction parallel to the line makes the divisor
		/// zero, which gives an infinite distance when pos is off the line, so the other wall wins
		/// in Mathf.Min.
		/// </summary>
		private float DistansPointToPlane(Vector2 pos, Vector2 planeDir, Vector2 planePos)
		{
			var lDir = (Vector2)_ShellParam.Direction;
			var d = Vector2.Dot(planeDir, planePos);
			var intersectPoint = pos + ((d - Vector2.Dot(planeDir, pos)) / Vector2.Dot(planeDir, lDir)) * lDir;
			return Vector2.Distance(intersectPoint, pos);
		}
	}
}
