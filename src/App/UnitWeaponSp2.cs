/*
 * Special attack that fires up and down. It flashes the canvas group to 0.5 alpha and back over
 * 0.1 s each, then every IntervalShot fires a volley of one shell up and one down. Each shell
 * spawns at x 0 and the weapon's height, for ShotNum volleys. cbFinished fires once every shell
 * has been released. On game over, tweens are cancelled and the canvas is hidden.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;
using System.Linq;

namespace UnityGame.App
{
		/**
		 * @brief 上下に弾を発射する必殺技
		 * 
		 */
		public class UnitWeaponSp2 : UnitWeaponSpBase
		{
				[SerializeField]
				private Canvas
						_Canvas = null;
				[SerializeField]
				private CanvasGroup
						_CanvasGroup = null;

				private readonly Vector3[] ShotDirection = new Vector3[] { Vector3.up, Vector3.down	};

				protected override void Setup ()
				{
						base.Setup ();
						_ActionGameOver = () => {
								LeanTween.cancel (_CanvasGroup.gameObject);
								_CanvasGroup.alpha = 0.0f;
						};
						// The canvas renders through the main camera.
						_Canvas.worldCamera = Camera.main;
				}

				protected override void Shot (UnityEngine.Events.UnityAction cbFinished)
				{
						_CanvasGroup.alpha = 0.0f;
						LeanTween.alphaCanvas (_CanvasGroup, 0.5f, 0.1f).setOnComplete (() => {
								LeanTween.alphaCanvas (_CanvasGroup, 0.0f, 0.1f).setOnComplete (() => {
										// Every shell must be released before the special
										// finishes: ShotNum 3 gives 6 shells, and cbFinished fires
										// on the sixth release.
										int shellsLeft = ShotDirection.Length * _WeaponParam.Special.ShotNum;
										int volleysLeft = _WeaponParam.Special.ShotNum;
										IntervalAction (_WeaponParam.Special.IntervalShot, () => {
												// The count drops before firing, so SetNothing is
												// called on the last volley, and that volley still
												// fires.
												if (--volleysLeft <= 0) {
														SetNothing ();
												}
												ShotDirection.ToList ().ForEach (dir => {
														GameObject go = _Pooleres.Get (false);
														ShellParameter param = new ShellParameter () {
																Damage = _WeaponParam.SpDamage,
																Data = _WeaponParam.SpShell,
																Direction = dir
														};
														go.GetComponents<IDeliveryShellParameter> ().ToList ().ForEach (x => {
																x.SetDelivaryShellParameter (param);
														});
														go.transform.SetPositionX (0.0f);
														go.transform.SetPositionY (transform.position.y);
														go.GetComponent<IPooler> ().Activation (() => {
																_Pooleres.Free (go);
																// Clamped at zero, so extra releases cannot push the
																// count below zero; cbFinished fires on any release
																// that finds it at zero.
																shellsLeft = Mathf.Max (shellsLeft - 1, 0);
																if (shellsLeft <= 0) {
																		cbFinished?.Invoke ();
																}
														});
												});
										}, true);
								});
						});
						// This runs synchronously, right after the base class installed its gauge
						// countdown, so for this weapon that countdown is replaced from the start.
						_Update = Utility.Utility.Nothing;
				}
		}
}
