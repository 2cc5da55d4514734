/*
 * Enemy shell unit that moves by its ShellEmParameter and absorbs damage from hits. The parameter
 * must be delivered before activation, because each activation resets speed, direction, age,
 * deceleration timer, vitality and the hit list from it. Every frame the shell ages, and it is
 * invalidated once it reaches the parameter's Life. Subclasses build their movement from
 * UpdatePosition, UpdateDecelerationSpeed, UpdateAngle and CheckOuterScreen. OnDamage lets each
 * hit ID wear down vitality once, and it returns the part of the damage the shell did not absorb.
 */
using UnityEngine;
using UnityGame.App;
using UnityGame.App.Action.Shell;
using UnityGame.Core;
using UnityGame.Utility;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityGame.App
{
		public class UnitShellEmBase : UnitBase, IDeliveryShellEmParameter, IDeliveryDamage
		{
				protected ShellEmParameter _ShellParam;
				private float _Speed;
				protected Vector3 _Dir;
				private float _Life;
				private float _SpeedTimer;
				private Rigidbody2D _Rigid;
				private CustomInteger _Vitality;
				/// <summary>
				/// Hit IDs already applied during this activation, so that one hit that overlaps
				/// the shell over several frames only counts once.
				/// </summary>
				private List<int> _HitIDs = new List<int> ();

				protected virtual void Awake ()
				{
						_Rigid = GetComponent<Rigidbody2D> ();
				}

				public void SetDelivaryShellParameter (ShellEmParameter param)
				{
						_ShellParam = param;
				}

				protected override void Setup ()
				{
						_ActionGameOver = () => {
								Dissapear ();
						};
				}

				protected override void Activated ()
				{
						base.Activated ();
						// Pooled shells are reused, so IDs from the previous activation must go,
						// or new hits with the same IDs would be ignored.
						_HitIDs.Clear ();
						_Speed = _ShellParam.Speed;
						_Dir = _ShellParam.Direction;
						_Life = 0.0f;
						_SpeedTimer = 0.0f;
						_Vitality = _ShellParam.Damage;
						// Dissapear turns simulation off, so a reused shell has to turn it back
						// on.
						_Rigid.simulated = true;
						UpdateAngle ();
				}

				protected override void Update ()
				{
						base.Update ();
						UpdateLife ();
				}

				protected void UpdatePosition ()
				{
						transform.position += _Dir * _Speed * Time.deltaTime;
				}

				protected void UpdateAngle ()
				{
						float angle = Mathf.Atan2 (_Dir.y, _Dir.x);
						transform.eulerAngles = new Vector3 (0, 0, angle * Mathf.Rad2Deg - 90);
				}

				private	void UpdateLife ()
				{
						_Life += Time.deltaTime;
						if (_Life >= _ShellParam.Life) {
								Invalidation ();
						}
				}

				protected void UpdateDecelerationSpeed ()
				{
						if (_ShellParam.IsDeceleration && _SpeedTimer < _ShellParam.DecelerationSpeedSec) {
								_SpeedTimer = Mathf.Min (_SpeedTimer + Time.deltaTime, _ShellParam.DecelerationSpeedSec);
								_Speed = Mathf.Lerp (_ShellParam.Speed, _ShellParam.MinimumSpeed, _SpeedTimer / _ShellParam.DecelerationSpeedSec);
						}
				}

				protected void CheckOuterScreen ()
				{
						if (IsOuterScreen ()) {
								Invalidation ();
						}
				}

				private void Dissapear ()
				{
						// Simulation is switched off at once, so no further collisions arrive
						// while invalidation waits for the end of the frame.
						_Rigid.simulated = false;
						StartCoroutine (SafeInvalidation ());
				}

				private IEnumerator SafeInvalidation ()
				{
						yield return new WaitForEndOfFrame ();
						Invalidation ();
				}

				/* IDeliveryDamage */

				public CustomInteger OnDamage (DamageParameter param)
				{
						// A shell that is already destroyed absorbs nothing and passes the whole
						// damage through.
						if (_Vitality <= 0) {
								return param.Damage;
						}
						// A repeated hit ID also passes through untouched, so a piercing hit is
						// not absorbed twice.
						if (_HitIDs.Any (id => {
								return id == param.HitID;
						})) {
								return param.Damage;
						}
						_HitIDs.Add (param.HitID);
						// The shell absorbs at most its remaining vitality. With vitality 3 and
						// damage 5 it absorbs 3, dies, and 2 is returned. With damage 2 it absorbs
						// 2 and shows a hit mark.
						CustomInteger damage = CustomInteger.Min (_Vitality, param.Damage);
						_Vitality -= damage;
						if (_Vitality <= 0) {
								Dissapear ();
								Singleton<GameController>.Instance.AddScore (_ShellParam.Score);
								Singleton<GameController>.Instance.CrashedEnemyCount++;
								EffectManager.Instance?.Activate (EffectType.Kill, transform.position);
						} else {
								EffectManager.Instance?.Activate (EffectType.HitMark, param.HitPos);
						}
						return param.Damage - damage;
				}
		}
}
