/*
 * Turns the object each update so that it faces the way it moved since the previous update.
 * Division-type enemies and objects with an ActionCircle are skipped. IsBack turns the facing
 * around by 180 degrees and is cleared by FinishAction.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.Action
{


	/// <summary>
	/// 向きを調整する
	/// </summary>
	public class ActionAdjustDir : UnityGame.Utility.ActionBase, IActionEnemy
	{
		public bool IsBack { get; set; } = false;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ActionAdjustDir()
		{
		}

		#region Action Callback
		/// <summary>
		/// アクション開始
		/// </summary>
		public void StartAction()
		{
			// These early returns leave _Update unset, so these objects are never rotated.
			if (GetComponent<EnemyProvider>().IsDivisionType) return;

			// 回転するやつは飛ぶね
			if (GetComponent<ActionCircle>()) return;

			//現在地のワールド座標を代入
			var oldpos = transform.position;

			// アップデートアクション
			_Update = () =>
			{
				// 移動方向の角度を出す
				var atan2 = Mathf.Atan2(transform.position.y - oldpos.y, transform.position.x - oldpos.x);

				//オブジェクトの角度を変更する
				float offset = IsBack ? -270 : -90;
				// When moving straight up, atan2 is 90°, so the angle is 0 (or -180 when IsBack is
				// set). With no movement, Atan2(0,0) is 0, giving -90.
				transform.eulerAngles = new Vector3(0f, 0f, atan2 * Mathf.Rad2Deg + offset);

				// 座標を更新
				oldpos = transform.position;
			};
		}

		/// <summary>
		/// アクション終了
		/// </summary>
		public void FinishAction()
		{
			SetNothing();
			IsBack = false;

		}
		#endregion
	}
}
