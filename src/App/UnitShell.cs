/*
 * Runs a shell unit. Setup reads _ShellParam, so the parameter has to be delivered before Setup
 * runs. Setup adds a movement component matching the shell type and passes the same parameter on.
 * Activation resets lifetime, hit interval and the hit ID, and then starts every IActionShell.
 * Each frame, the shell expires after its Life and, for continuous types, takes a new hit ID from
 * GameController every IntervalHit seconds. Collisions build a DamageParameter carrying the
 * current hit ID. A Through shell keeps the damage returned by the target, and a shell whose
 * damage drops to zero or below is invalidated.
 */
using System.Linq;
using UnityEngine;
using UniRx.Triggers;
using UnityGame.App.Action.Shell;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
	/// <summary>
	/// UNIT 照射物.
	/// </summary>
	/// <remarks>
	/// 照射物パラメータのDataType.
	/// </remarks>
	public class UnitShell : UnitBase,IDeliveryShellParameter
	{
		// 照射物パラメータ.
		protected ShellParameter _ShellParam;

		// --------------------------------------------
		// protected
		// --------------------------------------------
		private float        _Life;
		/// <summary>
		/// Sent unchanged with every hit until Activated or CalcIntervalHit replaces it with
		/// GameController.Instance.Id.
		/// </summary>
		protected int        _HitID;		// ヒットID.
		private float        _IntervalHit;

		// このユニットに照射物パラメーターをセットする.
		public void SetDelivaryShellParameter(ShellParameter param)
		{
			_ShellParam = param;
		}

		// ---------------------------------------------------------
		// override (UnitBase)
		// ---------------------------------------------------------
		protected override void Setup()
		{
			// アクションGameOver.
			_ActionGameOver = () => {
				Invalidation();
				
				GetComponents<IActionShell>().ToList().ForEach( shell => shell.FinishShell() );
			};
			// 照射物の動作を設定.
			SetupShellAction();
		}
	
		/// <summary>
		/// 照射物のアクション設定を行う.
		/// </summary>
		private void SetupShellAction()
		{
			ShellActionBase action = null;
			// Normal and Through share straight movement; FullScreen adds no movement component,
			// so action stays null and nothing is delivered.
			switch( _ShellParam.Data.Type ) {
				case ShellType.Normal:
					action = gameObject.AddComponent<ShellActionStraight>();
					break;
				case ShellType.Laser:
					action = gameObject.AddComponent<ShellActionLaser>();
					break;
				case ShellType.Refraction:
					action = gameObject.AddComponent<ShellActionRefraction>();
					break;
				case ShellType.Reflection:
					action = gameObject.AddComponent<ShellActionReflection>();
					break;
				case ShellType.Through:
					action = gameObject.AddComponent<ShellActionStraight>();
					break;
				case ShellType.BothSideLaser:
					action = gameObject.AddComponent<ShellActionBothSideLaser>();
					break;
				case ShellType.FullScreen:
					break;	// 使用しない.
			}

			// Hands the parameter to every IDeliveryShellParameter on this object, including the
			// newly added movement component.
			action?.GetComponents<IDeliveryShellParameter>()?.ToList().ForEach( it => it.SetDelivaryShellParameter( _ShellParam ) );
		}

		protected override void Activated()
		{
			base.Activated();
			_Life        = 0.0f;		// 生存時間を初期化.
			_HitID       = GameController.Instance.Id;		// ヒットIDを更新.
			_IntervalHit = 0.0f;		// ヒットインターバルを初期化.

			GetComponents<IActionShell>().ToList().ForEach( shell => shell.StartShell() );
		}

		protected override void Update()
		{
			base.Update();

			// 現在の生存時間の算出.
			CalcLife();
			// ヒットインターバルの算出.
			CalcIntervalHit();

		}

		private void CalcLife()
		{
			// 生存時間がない時は抜ける.
			if( _ShellParam.Data.Life <= 0 ) {
				return;
			}

			_Life += Time.deltaTime;
			// For example, with Life 2.0 the shell is invalidated on the first frame its
			// accumulated time reaches 2 seconds.
			if( _Life >= _ShellParam.Data.Life ) {
				Invalidation();
			}
		}

		private void CalcIntervalHit()
		{
			// Only the continuous types refresh their hit ID. For example, with IntervalHit 0.25 a
			// new ID is taken roughly every quarter second.
			switch( _ShellParam.Data.Type ) {
				case ShellType.Laser:
				case ShellType.Reflection:
				case ShellType.BothSideLaser:
				case ShellType.FullScreen:

					_IntervalHit += Time.deltaTime;
					if( _IntervalHit >= _ShellParam.Data.IntervalHit ) {
						_IntervalHit = 0;
						_HitID = GameController.Instance.Id;	// ヒットIDを更新.
					}
					break;
			}
		}

		private void OnTriggerEnter2D( Collider2D collision )
		{
			if( !gameObject.activeSelf )
				return;

			ApplyDamage( collision );
		}

		private void OnTriggerStay2D( Collider2D collision )
		{
			if(!gameObject.activeSelf )
				return;
			// 貫通の場合は当たり判定しない.
			switch( _ShellParam.Data.Type ) {
				case ShellType.Laser:
				case ShellType.Reflection:
				case ShellType.BothSideLaser:
				case ShellType.FullScreen:
					break;
				default:
					return;
			}
		
			ApplyDamage( collision );
		}

		private void ApplyDamage( Collider2D collision )
		{
			// The target is found on the collider's attached rigidbody; colliders with none are
			// ignored.
			IDeliveryDamage target = collision.attachedRigidbody?.GetComponent<IDeliveryDamage>();
			if( target != null ) {			
	
				// ダメージパラメータ作成 .
				DamageParameter dmgParam = CreateDamageParam( _ShellParam.Damage );

				// 最近接のHit位置を取得
				Vector2 hitPos = collision.bounds.ClosestPoint( transform.position );
				dmgParam.HitPos = hitPos;

				// ターゲットにダメージを与えてみる.
				CustomInteger VitAfter = target.OnDamage( dmgParam );

				// 貫通の場合はパラメータを引き継ぐ.
				if( _ShellParam.Data.Type == ShellType.Through ) {
					// A piercing shell keeps the damage the target did not absorb as its own
					// damage, so it weakens with each hit.
					_ShellParam.Damage = VitAfter;
				}
				// ダメージを与え終えて自身の貫通力が0以下なら消滅する.
				if( _ShellParam.Damage <= 0 ) {
					Invalidation();
				}

			}
		}

		/// <summary>
		/// ダメージパラメータを作成
		/// </summary>
		/// <returns> ダメージパラメータ</returns>
		private DamageParameter CreateDamageParam( CustomInteger damage )
		{
			return new DamageParameter() {
				Damage      = damage,
				HitID       = this._HitID
			};
		}

		protected override void PreInvalidation()
		{
			base.PreInvalidation();
			// Stops every tween on this object, so none keeps running while the shell is inactive.
			LeanTween.cancel( gameObject );

			GetComponents<IActionShell>().ToList().ForEach( shell => shell.FinishShell() );
		}

	}
}
