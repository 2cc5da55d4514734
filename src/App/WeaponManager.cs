/*
 * Holds the weapon, shell, orbit, special and tuning data assets and builds full WeaponParameter
 * values from them. GetWeaponData finds the weapon by number, then its shell, orbit, special and
 * special shell. It then computes damage, next-level gain, upgrade cost, DPS and special damage
 * from the level. The order matters, because later fields read earlier ones: Weapon before Shell
 * and Orbit, Damage before SpDamage. GetCostSum prices a multi-level upgrade and shrinks the level
 * count until it fits a coin limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGame.Core;

namespace UnityGame.App
{
	public class WeaponManager : Singleton<WeaponManager>
	{
		[SerializeField]
		DataWeapon	_DataWeapon = null;
		[SerializeField]
		DataWeaponBasic	_DataWeaponBasic = null;
		[SerializeField]
		DataWeaponOrbit	_DataWeaponOrbit = null;
		[SerializeField]
		DataWeaponSpecial	_DataWeaponSpecial = null;
		[SerializeField]
		DataShell _ShellData = null;

		public static WeaponParameter GetWeaponData(int no, ulong lv){
			WeaponParameter param = new WeaponParameter();
			param.Lv = lv;
			// The number must match a weapon entry, since every following line reads param.Weapon.
			param.Weapon		= Singleton<WeaponManager>.Instance._DataWeapon.WeaponList.Where(data=>data.No == no).FirstOrDefault();
			param.Shell			= Singleton<WeaponManager>.Instance._ShellData.ShellList.Where(data=>data.No == param.Weapon.ShellNo).FirstOrDefault();
			param.Orbit			= Singleton<WeaponManager>.Instance._DataWeaponOrbit.Orbit.Where(data=>data.Name.Equals(param.Weapon.OrbitName)).FirstOrDefault();
			// The special is chosen by indexing the Special list with the weapon's enum value.
			param.Special		= Singleton<WeaponManager>.Instance._DataWeaponSpecial.Special[(int)param.Weapon.Special];
			param.SpShell		= Singleton<WeaponManager>.Instance._ShellData.ShellList.Where(data=>data.No == param.Special.ShellNo).FirstOrDefault();
			param.Damage		= Singleton<WeaponManager>.Instance.GetDamage(param.Lv, param.Weapon.DamageRatio);
			param.NextDamage	= Singleton<WeaponManager>.Instance.GetNextDamage(param);
			param.NextCost		= Singleton<WeaponManager>.Instance.GetNextCost(param.Lv, 1);
			param.Dps			= Singleton<WeaponManager>.Instance.GetDps(param);
			param.SpDamage		= Singleton<WeaponManager>.Instance.GetSpDamage(param);


			// 武器のデーターは半角スペースで分割される
			// 前半と後部に分ける
			int spaceIndex = param.Weapon.WeaponName.IndexOf(" ");
			// "A B C" gives Name1 "A" and Name2 "B C"; with no space, Name1 is the whole name and
			// Name2 is not set.
			if (spaceIndex >= 0){
				param.Name1 = param.Weapon.WeaponName.Substring(0, spaceIndex);
				param.Name2 = param.Weapon.WeaponName.Substring(spaceIndex+1);

			}else{
				param.Name1 = param.Weapon.WeaponName;
			}

			return param;
		}

		/// <summary>
		/// Damage is lv²·ratio − lv²·sub + base. With lv 4, ratio 2, sub 1 and base 10 it is 32 −
		/// 16 + 10 = 26.
		/// </summary>
		CustomInteger GetDamage(ulong lv, DamageRatioType ratio)
		{
			CustomInteger lvPow2 = CustomInteger.Pow(lv, 2);
			float damageRatio = _DataWeaponBasic.DamageRatio[(int)ratio];
			int baseDamage = _DataWeaponBasic.Damage;
			float damageRatioSub = _DataWeaponBasic.DamageRatioSub[(int)ratio];
			return lvPow2 * damageRatio - (lvPow2 * damageRatioSub) + baseDamage;
		}

		/// <summary>
		/// Gain from one more level: with the same numbers, lv 5 gives 35, so the gain is 35 − 26 =
		/// 9.
		/// </summary>
		CustomInteger GetNextDamage(WeaponParameter param){
			
			CustomInteger nextLvDamage = GetDamage(param.Lv + 1 , param.Weapon.DamageRatio);
			return nextLvDamage - GetDamage(param.Lv , param.Weapon.DamageRatio);
		}


		/// <summary>
		/// Cost of the next level is lv²·CostRatio + CostInitValue: lv 3, ratio 5 and init 2 give
		/// 47.
		/// </summary>
		public CustomInteger GetNextCost(ulong lv, ulong add){
			return CustomInteger.Pow(lv, 2) * _DataWeaponBasic.CostRatio + _DataWeaponBasic.CostInitValue;
		}

		/// <summary>
		/// DPS is damage × barrel count × shots per second. The four beam-like types use the
		/// shell's hit interval and the rest use the weapon's shot interval. Damage 26, 2 barrels
		/// and interval 0.25 give 26 × 2 × 4 = 208.
		/// </summary>
		CustomInteger GetDps(WeaponParameter param){
			int barrelCount = param.Orbit.Barrel.Count;
			// 秒間射撃回数＝1/弾間隔
			float delayShot = 0.1f;
			switch(param.Shell.Type){
			case ShellType.Laser:
			case ShellType.Reflection:
			case ShellType.BothSideLaser:
			case ShellType.FullScreen:
				delayShot = param.Shell.IntervalHit;
				break;
			default : 
				delayShot = param.Weapon.IntervalShot;
				break;
			}

			float rateShot = 1.0f / delayShot;

			return GetDamage(param.Lv, param.Weapon.DamageRatio) * barrelCount * rateShot;
		}

		/// <summary>
		/// Special damage scales this level's damage by the special's DamageRate.
		/// </summary>
		CustomInteger GetSpDamage(WeaponParameter param){
			return param.Damage * param.Special.DamageRate;
		}

		/// <summary>
		/// Lists only the weapons that have a shell prefab.
		/// </summary>
		public static List<WeaponData> GetValidWeaponData(){
			return Singleton<WeaponManager>.Instance._DataWeapon.WeaponList.Where(w => w.PrefabShell != null).ToList();

		}

		/// <summary>
		/// Sums GetNextCost over levels lv..lv+add−1 using the sum-of-squares closed form, as
		/// costUpTo(v1) − costUpTo(lv−1). For example, lv 2, add 3, ratio 1 and init 0 give 4 + 9 + 16 =
		/// 29.
		/// </summary>
		public static CustomInteger GetCostSum(ulong lv, ref ulong add, CustomInteger limitcoin)
		{
			CustomInteger lv0 = new CustomInteger(lv);
			// Clamped at 0 so that lv 0 sums from the start instead of going below zero.
			CustomInteger v0 = CustomInteger.Max(lv0 - 1, 0);
			CustomInteger v1 = lv0 + add - 1;

			// costUpTo(n) = CostRatio·(1² + … + n²) + n·CostInitValue, the cost of all levels
			// 1..n.
			Func<CustomInteger, CustomInteger> costUpTo = (CustomInteger n) => {
				CustomInteger cost = n*(n+1)*(2*n+1)/6;
				cost = cost * Singleton<WeaponManager>.Instance._DataWeaponBasic.CostRatio +  n * Singleton<WeaponManager>.Instance._DataWeaponBasic.CostInitValue;
				return cost;
			};

			CustomInteger cost0 = costUpTo(v0);
			CustomInteger cost1 = costUpTo(v1);

			CustomInteger sum = CustomInteger.Max(cost1 - cost0, 0);

			// Over the limit, add is divided by 10 (never below 1) until the sum fits or add
			// reaches 1. For example, 100 → 10 → 1. Because add is passed by ref, the caller sees
			// the reduced count. If even one level is over the limit, that sum is returned with
			// add 1.
			if (sum > limitcoin)
			{
				while (add > 1)
				{
					add = (add / 10);
					add = (add == 0 ? 1 : add);
					cost1 = costUpTo(lv0 + add - 1);
					sum = CustomInteger.Max(cost1 - cost0, 0);

					if (sum <= limitcoin)
					{
						break;
					}
				}
			}
			return sum;

		}
	}
}
