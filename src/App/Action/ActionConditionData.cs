using System;
using UnityEngine;

namespace UnityGame.App.Action
{
	/// <summary>
	/// 発動条件に使うデータ
	/// </summary>
	[Serializable]
	public class ActionConditionData
	{
		/// <summary>
		/// タイプ
		/// </summary>
		public StartType Type = StartType.Immediate;

		/// <summary>
		/// 値
		/// </summary>
		public float Value = 0.0f;

		/// <summary>
		/// 発動条件のタイプ
		/// </summary>
		public enum StartType
		{
			/// <summary>
			/// Immediate is the default type and is used with Value 0.
			/// </summary>
			Immediate,		// 即時
			/// <summary>
			/// Here Value is compared with a health ratio.
			/// </summary>
			VitalityRate,	// 体力の割合
			/// <summary>
			/// Here Value counts loops.
			/// </summary>
			Division				// ループ回数
		}
	}
}
