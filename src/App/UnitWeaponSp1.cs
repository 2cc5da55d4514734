/*
 * Special attack that fires one shell straight up with the special damage and shell data. The
 * shell is parented to the weapon with its local values kept. When the shell is released it
 * returns to the pool and reports cbFinished, which ends the special in UnitWeaponSpBase.
 */
using UnityEngine;
using UnityGame.Utility;
using System.Linq;

namespace UnityGame.App
{
		/**
		 * @brief 上方向に１発の弾を発射する必殺技
		 * 
		 */
		public class UnitWeaponSp1 : UnitWeaponSpBase
		{
				protected override void Shot (UnityEngine.Events.UnityAction cbFinished)
				{
						GameObject go = _Pooleres.Get (false);
						ShellParameter param = new ShellParameter () {
								Damage = _WeaponParam.SpDamage,
								Data = _WeaponParam.SpShell,
								Direction = Vector3.up
						};
						go.GetComponents<IDeliveryShellParameter> ().ToList ().ForEach (x => {
								x.SetDelivaryShellParameter (param);
						});
						go.transform.SetParent (transform, false);
						go.GetComponent<IPooler> ().Activation (() => {
								_Pooleres.Free (go);
								cbFinished?.Invoke ();
						});
				}
		}
}
