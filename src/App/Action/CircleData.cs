/*
 * Serializable initial data for one shot in a circle action; the second constructor copies a
 * GeneratorCircleData's values field by field.
 */
using UnityEngine;
using UnityGame.App;
using UnityGame.Core;

namespace UnityGame.App.Action
{
	/// <summary>
	/// 弾の初期データ
	/// </summary>
	[System.Serializable]
	public class CircleData
	{
		[SerializeField]
		public float Angle = 0.0f;
		[SerializeField]
		public float Size = 1.0f;
		[SerializeField]
		public float Range = 0.0f;
		[SerializeField]
		public float StartPos = 0.0f;
		[SerializeField]
		public ActionSpeedData Speed = new ActionSpeedData();
		[SerializeField]
		public bool IsReverse = false;

		public CircleData()
		{
		}

		/// <summary>
		/// Generator弾からの生成
		/// </summary>
		public CircleData(GeneratorCircleData data)
		{
			Angle = data.Angle;
			Size = data.Size;
			Range = data.Range;
			StartPos = data.StartPos;
			IsReverse = data.IsReverse;
			// Speed is assigned by reference, so the new entry and the generator share one
			// ActionSpeedData object.
			Speed = data.Speed;
		}
	}
}
