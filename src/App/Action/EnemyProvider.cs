/*
 * A facade that exposes enemy data held by the PoolSetter and UnitEnemyBase components on the same
 * GameObject. Each component is looked up with GetComponent on first access and then cached.
 * IsDivisionType is the only property that can be written, and it forwards to UnitEnemyBase.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.Action
{
	public class EnemyProvider : MonoBehaviour
	{
		private PoolSetter _PoolSetter = null;

		private PoolSetter GetPoolSetter
		{
			get
			{
				var ret = _PoolSetter;
				// Until the component is found, each access repeats GetComponent. Once found, the
				// cached reference is returned.
				if (ret == null) ret = _PoolSetter = GetComponent<PoolSetter>();
				return ret;
			}
		}

		/// <summary>
		/// プールナンバー取得
		/// </summary>
		public int PoolNum
		{
			get
			{
				// The pool number comes from PoolSetter. Every other property reads UnitEnemyBase.
				return GetPoolSetter.Num;
			}
		}

		private UnitEnemyBase _UnitEnemyBase = null;

		private UnitEnemyBase GetUnitEnemyBase
		{
			get
			{
				var ret = _UnitEnemyBase;
				if (ret == null) ret = _UnitEnemyBase = GetComponent<UnitEnemyBase>();
				return ret;
			}
		}

		/// <summary>
		/// HP割合
		/// </summary>
		public float VitalityRate
		{
			get
			{
				return GetUnitEnemyBase.VitalityRate;
			}
		}

		/// <summary>
		/// HP最大
		/// </summary>
		public CustomInteger VitalityMax
		{
			get
			{
				return GetUnitEnemyBase.VitalityMax;
			}
		}

		/// <summary>
		/// スコア
		/// </summary>
		public CustomInteger Score
		{
			get
			{
				return GetUnitEnemyBase.Score;
			}
		}

		/// <summary>
		/// 死
		/// </summary>
		public bool IsDead
		{
			get
			{
				return GetUnitEnemyBase.IsDead;
			}
		}

		/// <summary>
		/// ID
		/// </summary>
		public int Id
		{
			get
			{
				return GetUnitEnemyBase.Id;
			}
		}

		/// <summary>
		/// 分裂型かどうか
		/// </summary>
		public bool IsDivisionType
		{
			get
			{
				return GetUnitEnemyBase.IsDivisionType;
			}
			set
			{
				// Writing here changes the UnitEnemyBase flag that ActionAdjustDir checks when it
				// starts.
				GetUnitEnemyBase.IsDivisionType = value;
			}
		}
	}
}
