using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.App.Action
{
	/// <summary>
	/// 扇状の弾の生成者
	/// Each Shot fires, for every RadialData, OneShotNum shells spread over Range degrees centred on
	/// Angle. Angles follow the enemy actions (ActionLine): degrees from the x axis, counterclockwise,
	/// in the owner's rotated frame, so 270 is straight down for an unturned shooter. Every shell
	/// waits its delay in a coroutine on the owner, so the owner's StopAllCoroutines cancels them.
	/// </summary>
	public class GeneratorRadialData
	{
		/// <summary>弾の角度による攻撃パターンリスト</summary>
		public List<RadialData> ListRadial { get; set; }

		/// <summary>まだ撃っていない弾の数</summary>
		private int _Remain;

		/// <summary>撃つ予定の弾を全て撃ち終えたか</summary>
		public bool IsFinish { get { return _Remain <= 0; } }

		/// <summary>
		/// 扇状の弾を発射する
		/// </summary>
		/// <param name="owner">コルーチンを動かす発射元</param>
		/// <param name="shot">弾一つの発射処理 (direction, data)</param>
		public void Shot(MonoBehaviour owner, UnityAction<Vector2, RadialData> shot)
		{
			ListRadial.ForEach(atk =>
			{
				for (int i = 0; i < atk.OneShotNum; i++)
				{
					_Remain++;
					owner.StartCoroutine(ShotDelay(owner.transform, atk, i, shot));
				}
			});
		}

		/// <summary>
		/// 待ってから一発撃つ
		/// The direction is taken when the shell fires, as the shooter places it at its position then.
		/// </summary>
		private IEnumerator ShotDelay(Transform owner, RadialData atk, int index, UnityAction<Vector2, RadialData> shot)
		{
			float delay = GetDelay(atk, index);
			if (0 < delay)
			{
				yield return new WaitForSeconds(delay);
			}
			shot(GetDirection(owner, atk, index), atk);
			_Remain--;
		}

		/// <summary>
		/// 弾の向き
		/// </summary>
		private Vector2 GetDirection(Transform owner, RadialData atk, int index)
		{
			float offset = 0;
			if (atk.ShotInterval == RadialData.ShotIntervalType.Random)
			{
				// 中央ランダム: anywhere inside the range
				offset = UnityEngine.Random.Range(-atk.Range * 0.5f, atk.Range * 0.5f);
			}
			else if (1 < atk.OneShotNum)
			{
				// 等間隔: from one edge of the range to the other. A full circle spaces them by
				// Range / num so the first and last do not overlap.
				float step = 360 <= atk.Range ? atk.Range / atk.OneShotNum : atk.Range / (atk.OneShotNum - 1);
				offset = -atk.Range * 0.5f + step * index;
			}
			// 逆回転: the sweep runs the other way
			if (atk.IsReverse)
			{
				offset = -offset;
			}

			float rad = (atk.Angle + offset) * Mathf.Deg2Rad;
			return owner.rotation * new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
		}

		/// <summary>
		/// 弾の待機時間 (the formula of the unused Shooter.GetDelay)
		/// </summary>
		private float GetDelay(RadialData atk, int index)
		{
			if (atk.IsRandomDelay == true)
			{
				return atk.StartDelay + UnityEngine.Random.Range(atk.Delay, atk.DelayRandomEnd);
			}
			return atk.StartDelay + atk.Delay * index;
		}
	}
}
