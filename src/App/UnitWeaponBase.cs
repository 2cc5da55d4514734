/*
 * Base for player weapon units, configured by a WeaponParameter that must be delivered before
 * Setup. Setup builds the shell pool and, for Rotation or RotationPingPong orbits, adds the
 * matching angle-control component. It then passes the same parameter to every parameter receiver
 * on the object. Subclasses set _ActionPlay, which OnPreview triggers, and the pool is destroyed
 * with the object.
 */
using UnityEngine;
using UnityGame.App;
using UnityGame.App.Action.Weapon;
using UnityGame.Utility;
using System;
using System.Linq;

namespace UnityGame.App
{
		/**
		 * @brief 武器系ユニット
		 * 
		 */

		public abstract class UnitWeaponBase : UnitBase, IDeliveryWeaponParameter, IPreviewWeapon
		{
				/// <summary>
				/// Shell pool shared with subclasses. SetupPooler creates it, and every Get depends
				/// on that having run.
				/// </summary>
				protected Pooler _Pooleres;

				/**
		 * @brief 武器全体のパラメータ
		 * 
		 */
				protected WeaponParameter _WeaponParam;

				protected UnitWeaponBase ()
				{
				}

				/**
		 * @brief 武器全体のパラメータをセットする。
		 * 
		 * @param param 武器のパラメータ
		 */
				public void SetDelivaryWeaponParameter (WeaponParameter param)
				{
						_WeaponParam = param;
				}

				protected override void Setup ()
				{
						SetupPooler ();

						// 武器の角度制御系行動をセット
						WeaponActionBase action = null;
						switch (_WeaponParam.Orbit.WeaponAction) {
						case WeaponActionType.Rotation:
								action = gameObject.AddComponent<WeaponActionRotation> ();
								break;
						case WeaponActionType.RotationPingPong:
								action = gameObject.AddComponent<WeaponActionRotationPingPong> ();
								break;
						}
						// Other orbit types add no angle component, so there is nothing more to
						// configure.
						if (action == null) {
								return;
						}

						// This collects the receivers on the whole weapon object, which include
						// this unit and the new action component.
						IDeliveryWeaponParameter[] list = action.GetComponents<IDeliveryWeaponParameter> ();
						if (list == null) {
								return;
						}

						list.ToList ().ForEach (w => {
								w.SetDelivaryWeaponParameter (_WeaponParam);
						});
				}

				protected virtual void SetupPooler ()
				{
						// プールの確保
						Transform poolerShells = GameObject.FindGameObjectWithTag ("Pooler/Shell").transform;
						// One pool covers all barrels: PoolNum 10 with 3 barrels reserves 30
						// shells.
						_Pooleres = new Pooler (_WeaponParam.Weapon.PrefabShell, poolerShells, _WeaponParam.Shell.PoolNum * _WeaponParam.Orbit.Barrel.Count);
				}

				private void OnDestroy ()
				{
						_Pooleres?.Destroy ();
				}

				/**
		 * @brief プレビューシーンから武器に直接アクセス
		 * 
		 * @param weaponNo -1なら全部、0以上なら指定したものをプレビュー
		 */
				public void OnPreview (int weaponNo)
				{
						// A negative number previews every weapon; otherwise only the weapon whose
						// No matches plays.
						if (weaponNo < 0 || weaponNo == _WeaponParam.Weapon.No) {
								_ActionPlay?.Invoke ();
						}
				}
		}
}
