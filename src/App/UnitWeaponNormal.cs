/*
 * Normal weapon firing repeated volleys. On play, IntervalAction fires every IntervalShot; each
 * barrel shoots once, and with the Delay orbit each barrel is staggered by Orbit.Speed times its
 * index. Shells stay unparented and are placed by a ShellAdjuster if the shell has one, or else at
 * the weapon position plus the scaled offset. Volleys are skipped while a special attack runs.
 */
using UnityEngine;
using UnityGame.App.Action.Shell;
using UnityGame.Core;
using UnityGame.Utility;
using System.Linq;
using UniRx;

namespace UnityGame.App
{
		/**
		 * @brief 通常弾を発射し続ける武器
		 * 
		 */
		public class UnitWeaponNormal : UnitWeaponBase
		{
				protected override void Setup ()
				{
						base.Setup ();

						// 必殺技なら弾を発射しない
						bool isAtkSpecial = false;
						var game = Singleton<GameController>.Instance;
						game.StreamEvent
								.Where (_ => gameObject.activeSelf)
								.Where (s => s == GameEvent.SpecialAttack)
								.Subscribe (_ => {
										isAtkSpecial = true;
								})
								.AddTo (gameObject);
						game.StreamEvent
								.Where (_ => gameObject.activeSelf)
								.Where (s => s == GameEvent.SpecialAttackFinished)
								.Subscribe (_ => {
										isAtkSpecial = false;
								})
								.AddTo (gameObject);

						// 弾のパラメータをセットアップ
						UnityEngine.Events.UnityAction<BarrelData> createShell = barrel => {
								GameObject go = _Pooleres.Get (false);
								// The angle is measured clockwise from up, as for the laser.
								Vector2 dir = new Vector2 (Mathf.Sin (barrel.Angle * Mathf.Deg2Rad), Mathf.Cos (barrel.Angle * Mathf.Deg2Rad));
								ShellParameter param = new ShellParameter () {
										Damage = _WeaponParam.Damage,
										Direction = dir.normalized,
										Parent = transform,
										Data = _WeaponParam.Shell
								};

								go?.GetComponents<IDeliveryShellParameter> ()?.ToList ().ForEach (it => {
										it.SetDelivaryShellParameter (param);
								});

								ShellAdjuster adjuster = go.GetComponent<ShellAdjuster> ();
								if (adjuster != null) {
										adjuster.SetPosition (transform.position, barrel, _WeaponParam);
								} else {
										// For example, offset (0.5,0) at scale 2 spawns the shell
										// 1 unit to the right of the weapon.
										go.transform.position = transform.position + (Vector3)barrel.Offset * _WeaponParam.Weapon.Scale;
								}
								// The shell's scale is reset to one when it is released, because
								// the weapon scale is applied only after activation.
								go?.GetComponent<IPooler> ().Activation (() => {
										_Pooleres.Free (go);
										go.transform.localScale = Vector3.one;
								});
								go.transform.localScale = Vector3.one * _WeaponParam.Weapon.Scale;
						};

						// 弾生成処理
						_ActionPlay = () => {
								IntervalAction (_WeaponParam.Weapon.IntervalShot, () => {
										// The interval keeps ticking during a special; only the
										// volleys are skipped.
										if (isAtkSpecial) {
												return;
										}
										_WeaponParam.Orbit.Barrel.ForEach (barrel => {
												switch (_WeaponParam.Orbit.WeaponAction) {
												case WeaponActionType.Delay:
														// The delay grows with the barrel position: with
														// Speed 0.1 the third barrel (index 2) fires 0.2 s
														// after the first.
														int index = _WeaponParam.Orbit.Barrel.IndexOf (barrel);
														DelayAction (_WeaponParam.Orbit.Speed * index, () => {
																createShell?.Invoke (barrel);
														});
														break;

												default:
														createShell?.Invoke (barrel);
														break;
												}
										});
								}, true);
						};

						// ゲームオーバーなら何もしない
						_ActionGameOver = () => {
								SetNothing ();
						};
				}
		}
}
