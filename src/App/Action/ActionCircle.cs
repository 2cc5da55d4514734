/*
 * Moves the object along a sequence of ellipses from ActionCircleData. Each ellipse is a circle of
 * radius Size whose x axis is shortened by cos(Range) and then rotated by Angle. StartAction picks
 * the first circle through SetIndex and derives its centre with GetBasePos, so the path starts at
 * the current position. It then installs an _Update closure that advances a phase timer, moves to
 * the next circle after one lap, applies optional deceleration and follows a moving parent.
 * Because the closure clears _CanChangeAction each frame, IsChangeAction reports true only right
 * after StartAction and on a frame where a lap finished.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
	/// <summary>
	/// 円軌道移動
	/// </summary>
	public class ActionCircle : ActionBase
	{
		#region フィールド

		/// <summary>
		/// Index
		/// </summary>
		private int _Index = 0;
		
		/// <summary>
		/// アクション切り替え可能か
		/// </summary>
		private bool _CanChangeAction = true;

		#endregion

		#region メソッド

		protected override void StartAction(ActionDataBase dataBase)
		{
			// キャスト
			var data = dataBase as ActionCircleData;

			// 設定処理
			SetIndex(data, true);

			// 基礎データ
			var circleData = data.CircleDataList[_Index];
			var startPos = transform.position;
			var basePos = GetBasePos(data, startPos);
			var quat = Quaternion.Euler(0.0f, 0.0f, circleData.Angle);
			var rad = circleData.Range * Mathf.Deg2Rad;

			// タイマー設定
			var secDeceleration = circleData.Speed.UntilDecelerationSec + circleData.Speed.DecelerationSpeedSec;
			// The timer grows by speed * deltaTime, and a lap ends when it reaches Size (floored
			// at 0.01). For example, Size 2 with speed 4 gives a half-second lap.
			var timer = 0.0f;
			var timerSpeed = 0.0f;

			// スピード設定
			var speed = circleData.Speed.Speed;

			// 親情報
			var parentPos = Vector3.zero;

			// 親がいる場合は更新
			if(data.CircleDataList.Count > 0 && data.Parent)
			{
				// Parent position at start. Each frame adds the parent's displacement since then,
				// so the whole orbit follows the parent.
				parentPos = data.Parent.transform.position;
			}

			// 更新処理
			_Update = () =>
			{
				// アクション切り替え不可にする
				_CanChangeAction = false;

				// タイマー
				timer += speed * Time.deltaTime;

				// 割合
				var timeRate = timer / Mathf.Max(circleData.Size, 0.01f);

				// 一周したら次の円へ
				if(!data.IsGeneratorCircle && timeRate >= 1.0f)
				{
					// Index更新
					SetIndex(data);

					// 設定更新
					circleData = data.CircleDataList[_Index];
					// This is recomputed from the original startPos rather than the current
					// position. Each new circle is placed so that its StartPos point sits where
					// the action began.
					basePos = GetBasePos(data, startPos);
					quat = Quaternion.Euler(0.0f, 0.0f, circleData.Angle);
					rad = circleData.Range * Mathf.Deg2Rad;
					secDeceleration = circleData.Speed.UntilDecelerationSec + circleData.Speed.DecelerationSpeedSec;
					speed = circleData.Speed.Speed;

					// 更新処理
					timer = 0.0f;

					// アクション切り替え可能にする
					_CanChangeAction = true;
				}

				// 時計回りであれば0から1になるので、1から0にして逆回転にする
				timeRate = circleData.IsReverse ? 1.0f - timeRate : timeRate;

				// 開始位置を考慮した割合
				timeRate = Mathf.Repeat(timeRate, 1.0f) + circleData.StartPos;

				// 割合
				var deg = 360.0f * timeRate * Mathf.Deg2Rad;

				// Z軸のブレ
				Vector3 move = new Vector3(
					circleData.Size * Mathf.Cos(deg) * Mathf.Cos(rad),
					circleData.Size * Mathf.Sin(deg),
					0.0f);

				// 座標更新
				transform.position = basePos + (quat * move);

				// 親がいる場合は座標更新
				if(data.CircleDataList.Count > 0 && data.Parent)
				{
					transform.position += data.Parent.transform.position - parentPos;
				}

				// スピード調整
				timerSpeed += Time.deltaTime;
				// Inside the window from UntilDecelerationSec to secDeceleration, speed is lerped
				// from Speed toward MinimumSpeed. For example, with 1 s until deceleration and 2 s
				// of deceleration, speed is halfway at timerSpeed 2. timerSpeed is never reset
				// between circles.
				if(circleData.Speed.IsDeceleration &&
					 timerSpeed >= circleData.Speed.UntilDecelerationSec &&
					 timerSpeed <= secDeceleration)
				{
					timerSpeed = Mathf.Min(timerSpeed, secDeceleration);
					speed = Mathf.Lerp(circleData.Speed.Speed, circleData.Speed.MinimumSpeed,
						(timerSpeed - circleData.Speed.UntilDecelerationSec) / circleData.Speed.DecelerationSpeedSec);
				}

				// 方向転換
				if(GetComponent<ActionAdjustDir>())
				{
					transform.eulerAngles = new Vector3(0.0f, 0.0f, timeRate * 360.0f + (circleData.IsReverse ? 180 : 0) + circleData.Angle);
				}
			};
			// Runs one update immediately so the object is placed on the path on the starting
			// frame.
			_Update();

			// アクション切り替え可能にする
			_CanChangeAction = true;
		}

		/// <summary>
		/// でかい円の基準座標
		/// </summary>
		/// <returns></returns>
		private Vector3 GetBasePos(ActionCircleData data, Vector3 basePos)
		{
			// 発生円以外はでかい円の動きに合わせる
			if(!data.IsGeneratorCircle)
			{
				// Subtracts the offset that the StartPos point has on this circle, so centre plus
				// offset equals the given position. Generator circles use the position itself as
				// the centre.
				var circleData = data.CircleDataList[_Index];

				var quat = Quaternion.Euler(0.0f, 0.0f, circleData.Angle);
				var deg = Mathf.Lerp(0.0f, 360.0f, circleData.StartPos) * Mathf.Deg2Rad;
				var rad = circleData.Range * Mathf.Deg2Rad;

				Vector3 move = new Vector3(
					circleData.Size * Mathf.Cos(deg) * Mathf.Cos(rad),
					circleData.Size * Mathf.Sin(deg),
					0.0f);

				// 座標更新
				basePos -= quat * move;
			}
			return basePos;
		}

		/// <summary>
		/// Index設定
		/// </summary>
		/// <param name="data"></param>
		private void SetIndex(ActionCircleData data, bool init = false)
		{
			// 発生用の円であれば0
			if(data.IsGeneratorCircle)
			{
				_Index = 0;
			}
			else
			{
				switch(data.Order)
				{
					// Normal and Reverse wrap with Mathf.Repeat. For example, with 3 circles,
					// index 2 steps to 0, and Reverse steps from 0 to 2.
					case ActionCircleData.OrderType.Normal:
						_Index = init ? 0 :
							(int)Mathf.Repeat(_Index + 1, data.CircleDataList.Count);
						break;
					case ActionCircleData.OrderType.Reverse:
						_Index = init ? data.CircleDataList.Count - 1 :
							(int)Mathf.Repeat(_Index - 1, data.CircleDataList.Count);
						break;
					case ActionCircleData.OrderType.Random:
						// Random ignores init, so even the first circle comes from GetRandom.
						_Index = Utility.Utility.GetRandom(data.CircleDataList.Count);
						break;
				}
			}
		}

		protected override bool IsChangeAction() => _CanChangeAction;

		#endregion
	}
}
