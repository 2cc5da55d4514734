/*
 * Laser weapon whose shells stay attached. On play it takes one shell per barrel from the pool,
 * parents it to the weapon so it follows it, sets its barrel offset and scale, and keeps it in
 * _Shell. A special attack invalidates and forgets these shells, and they are rebuilt after it
 * ends if the weapon is still playing. Game over stops rebuilding.
 */
using UnityEngine;
using UnityGame.App.Action.Shell;
using UnityGame.Core;
using UnityGame.Utility;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace UnityGame.App
{
		/**
		 * @brief レーザー形の弾を発射し続ける武器
		 * 
		 */
		public class UnitWeaponLaser : UnitWeaponBase
		{
				private List<GameObject> _Shell = new List<GameObject> ();

				protected override void Setup ()
				{
						base.Setup ();
						// 弾をセットアップ
						UnityEngine.Events.UnityAction createShell = () => {
								// This guard stops repeated play or finish events from stacking a
								// second set of lasers.
								if (_Shell.Count > 0) {
										return;
								}
								_WeaponParam.Orbit.Barrel.ForEach (barrel => {
										GameObject go = _Pooleres.Get (false);
										// The angle is measured clockwise from up: 0° gives (0,1)
										// and 90° gives (1,0).
										Vector2 dir = new Vector2 (Mathf.Sin (barrel.Angle * Mathf.Deg2Rad), Mathf.Cos (barrel.Angle * Mathf.Deg2Rad));
										ShellParameter param = new ShellParameter () {
												Damage = _WeaponParam.Damage,
												Direction = dir.normalized,
												Parent = transform,
												Data = _WeaponParam.Shell
										};

										// worldPositionStays false keeps local values, so the
										// offset below is relative to the weapon.
										go.transform.SetParent (transform, false);
										go?.GetComponents<IDeliveryShellParameter> ()?.ToList ().ForEach (it => {
												it.SetDelivaryShellParameter (param);
										});
										go.transform.localPosition = barrel.Offset * _WeaponParam.Weapon.Scale;
										// When the shell is released it goes back to the pool with
										// unit scale, because the weapon scale is applied only
										// while it is active.
										go?.GetComponent<IPooler> ().Activation (() => {
												_Pooleres.Free (go);
												go.transform.localScale = Vector3.one;
										});

										_Shell.Add (go);
										go.transform.localScale = Vector3.one * _WeaponParam.Weapon.Scale;
								});
						};

						var game = Singleton<GameController>.Instance;
						// This flag is shared by the play, special-finish and game-over closures.
						bool isPlayable = false;

						// 弾生成処理
						_ActionPlay = () => {
								isPlayable = true;
								createShell?.Invoke ();
						};

						// 必殺技中は弾を消し、必殺技終了後は弾を生成
						game.StreamEvent
								.Where (s => s == GameEvent.SpecialAttack)
								.Subscribe (_ => {
										_Shell.ForEach (shell => {
												shell.GetComponent<IPooler> ().Invalidation ();
										});
										// Clearing the list lets the createShell guard build new
										// shells after the special ends.
										_Shell.Clear ();
								})
								.AddTo (gameObject);
						game.StreamEvent
								.Where (s => s == GameEvent.SpecialAttackFinished)
								.Where (_ => isPlayable)
								.Subscribe (_ => {
										createShell?.Invoke ();
								})
								.AddTo (gameObject);

						// ゲームオーバーなら弾を消す
						_ActionGameOver = () => {
								// Only the flag and the list change here; this delegate does not
								// invalidate the shells themselves.
								isPlayable = false;
								_Shell.Clear ();
						};
				}
		}
}
