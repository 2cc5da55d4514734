/*
 * Base for weapon motion scripts. The weapon parameter arrives through SetDelivaryWeaponParameter
 * and Start calls the subclass Setup, so the parameter must be delivered before Start.
 */
using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Action.Weapon
{
	/// <summary>
	/// 弾発射パターン制御スクリプトのベースクラス
	/// </summary>
	public abstract class WeaponActionBase : UnityGame.Utility.ActionBase, IDeliveryWeaponParameter
	{
		protected WeaponParameter _WeaponParam;

		public void SetDelivaryWeaponParameter(WeaponParameter param)
		{
			_WeaponParam = param;
		}

		protected abstract void Setup();

		private void Start()
		{
			Setup();
		}
	}
}
