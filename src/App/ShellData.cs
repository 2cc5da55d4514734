using System;
using UnityEngine;

namespace UnityGame.App
{
	/// <summary>
	/// 弾
	/// </summary>
	[Serializable]
	public class ShellData
	{
		/// <summary>番号</summary>
		public int No;

		/// <summary>プールの数</summary>
		public int PoolNum;

		/// <summary>弾の種類</summary>
		public ShellType Type;
		/// <summary>速度</summary>
		public float Speed;
		/// <summary>生存時間</summary>
		public float Life = 3;
		/// <summary>攻撃間隔</summary>
		public float IntervalHit = 0.1f;

		/// <summary>
		/// !!!!! 個別パラメータ !!!!!
		/// </summary>
		public float Length = 0;
		/// <summary>
		/// バウンドまでの時間
		/// </summary>
		public float RefractionSec = 0.2f;
		/// <summary>
		/// 交差判定する間隔
		/// </summary>
		public float CrossDistance = 9.0f;

		public string Description = "";
	}
}
