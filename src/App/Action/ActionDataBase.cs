using System;
using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
	/// <summary>
	/// アクション用データ
	/// </summary>
	public abstract class ActionDataBase
	{
		/// <summary>
		/// アクション発動条件
		/// </summary>
		public ActionConditionData ActionConditionData { get; set; }

		/// <summary>
		/// 親
		/// </summary>
		public Transform Parent { get; set; }

		/// <summary>
		/// 座標を得る(絶対座標 VS 相対座標)
		/// </summary>
		public virtual Vector3 GetPos(ActionType actionType) { return Vector3.zero; }
	}
}
