/*
 * Builds a group of pooled enemies, one under each slot of its body whose name starts with "Set",
 * and later ends the group in one of two ways. In the first, all members are returned to their
 * pool. In the second, the group divides: each member receives the division action and is released
 * as an independent enemy. Division runs in NotifyDamage on the first hit when the type is OneHit.
 * When the type is Death, it runs in PreInvalidation, but only if the group's vitality was zero or
 * below and it was on screen. After game over, invalidation always returns the members to the pool
 * instead of dividing. _ListEnemy holds the members still attached, and every ending path clears
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;
using UnityGame.App.Action;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
	/// <summary>
	/// UNIT 敵グループ.
	/// </summary>
	public class UnitEnemyGroup : UnitEnemyDirector
	{

		/// <summary>
		/// 分裂開始タイミング.
		/// </summary>
		private enum DivisionStartType
		{
			// 被弾時
			OneHit	,
			// 死亡時
			Death	,
		}



		/// <summary>
		/// Data number given to every spawned member through SetDataEnemy, so all members of the
		/// group share one enemy data entry.
		/// </summary>
		[SerializeField] private int _DivisionDataNo = 0;

		// ------------------------------------------------.
		// . PREFAB
		// ------------------------------------------------.
		// ＰＲＥＦＡＢ：敵.
		[SerializeField] private GameObject _PrefabEnemy		= null;

		/// <summary>
		/// OneHit divides in NotifyDamage on any damage; Death divides in PreInvalidation only when
		/// vitality was zero or below and the unit was not off screen.
		/// </summary>
		[SerializeField] private DivisionStartType	_DivisionStartType  = DivisionStartType.OneHit;		// 分裂開始タイミング.
		/// <summary>
		/// Copied into each released member's ActionAdjustDir.IsBack.
		/// </summary>
		[SerializeField] private bool _IsBackward = false;

		/// <summary>
		/// Members still parented under this group's slots; emptied once they are pooled or
		/// released.
		/// </summary>
		private List<GameObject>	_ListEnemy = new List<GameObject>();
		/// <summary>
		/// The first active child ActionGenerator whose start condition is Division; when none
		/// exists, dividing only returns the members to the pool.
		/// </summary>
		private ActionGenerator		_DivisionAction;	// アクション：分裂.
		private bool				_IsGameOver = false;
				
		// ------------------------------------------------------------------------.
		// override (UnitBase).
		// ------------------------------------------------------------------------.
		protected override void Setup()
		{
			// The flag is set before Dissapear is called and is reset at the end of
			// PreInvalidation, which reads it to pool the members instead of dividing.
			base._ActionPlay     = () => { _IsGameOver = false; };
			base._ActionGameOver = () => {
				_IsGameOver = true;
				Dissapear( false );
			};
		}
		
		protected override void Activated()
		{
			base.Activated();
			// The pool is sized from the enemy prefab's own EnemyProvider.PoolNum.
			int pollNum = _PrefabEnemy.GetComponent<EnemyProvider>().PoolNum;
			var pooler = GameObject.FindGameObjectWithTag( "Pooler/Enemy" )?.GetComponent<PoolManager>()?.Setup( _PrefabEnemy, pollNum );
			_DivisionAction = GetComponentsInChildren<ActionGenerator>( false )
												.Where( c => c.GetActionData().ActionConditionData.Type == ActionConditionData.StartType.Division )
												.FirstOrDefault();
			
			// The search covers nested transforms too, so each transform under _Body whose name
			// begins with "Set" receives exactly one enemy.
			List<Transform> list = _Body.GetComponentsInChildren<Transform>().Where( comp => comp.name.StartsWith( "Set" ) ).ToList();
			list.ForEach( slot => {

				// 敵生成.
				GameObject go = pooler.Get( false );
				go.transform.SetParent( slot.transform, false );
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.identity;

				_ListEnemy.Add( go );
				// Marks the enemy as a group member; ActionDivision clears this when it frees the
				// member.
				go.GetComponent<EnemyProvider>().IsDivisionType = true;

				IDeliveryEnemyParameter par = go.GetComponent<IDeliveryEnemyParameter>();
				if( par != null ){
				   par.SetDataEnemy( _DivisionDataNo );
				}
				// The shooter's shell parameter uses the member's Vitality as its damage and the
				// member's Score as its score.
				EnemyParameter enemyPar      = par?.GetEnemyParameter( false );

				// 照射物パラメータ作成.
				ShellEmParameter shellParam = new ShellEmParameter() {
					Damage = enemyPar.Vitality,
					Score  = enemyPar.Score ,
				};
								
				// アクション初期化.
				Shooter shooter = slot.GetComponentInChildren<Shooter>( true );
				// The slot's shooter is moved under the enemy, so it travels with the enemy after
				// division.
				shooter?.transform.SetParent( go.transform );
				shooter?.GetComponent<IDeliveryShellEmParameter>().SetDelivaryShellParameter( shellParam );

				// On release, the shooter's death action runs first and it goes back to its slot for
				// the next activation, then the enemy goes back to the pool.
				go?.GetComponent<IPooler>()?.Activation( ()=> {
					shooter?.GetComponent<IActionDirector>()?.DeadAction();
					shooter?.transform.SetParent( slot.transform, false );
					pooler.Free( go );
				} );

			} );

		}
		
		protected override void PreInvalidation()
		{
			// Vitality is read before the base call, so the Death check uses the value held when
			// invalidation began.
			CustomInteger vit = base._Vitality;
			base.PreInvalidation();

			if( _IsGameOver ){
				_ListEnemy.ForEach( e => { 
					e.GetComponent<UnityGame.Utility.IPooler>().Invalidation();
				} );
				_ListEnemy.Clear();

			} else if( _DivisionStartType == DivisionStartType.Death &&
						IsOuterScreen() == false &&
						vit <= 0 ){
				ActionDivision();

			} else {
				// Covers both an off-screen death and a Death-type group invalidated with vitality
				// above zero.
				_ListEnemy.ForEach( e => {
					e.GetComponent<UnityGame.Utility.IPooler>().Invalidation();
				} );
				_ListEnemy.Clear();
			}
			_IsGameOver = false;
		}

		protected override void NotifyDamage()
		{
			base.NotifyDamage();

			// With OneHit, any damage divides the group and removes the group unit itself,
			// whatever vitality remains.
			if( _DivisionStartType == DivisionStartType.OneHit ) {
				ActionDivision();
				Dissapear( false );
			}
		}

		// ------------------------------------------------------------------------.
		// private.
		// ------------------------------------------------------------------------.
		private void ActionDivision()
		{
			if( _DivisionAction == null ) {
				_ListEnemy.ForEach( e => {
					e.GetComponent<UnityGame.Utility.IPooler>().Invalidation();
				});
				_ListEnemy.Clear();

			} else {
				_ListEnemy.ForEach( go => {

					// Each member gets its own component copy of the division action, built from
					// the generator's data.
					ActionDataBase actionData = _DivisionAction.GetActionData();
					var act = (_DivisionAction.AddComponent( go ) as IAction);
					act?.SetData( actionData );
					// Reparenting to the group's parent with worldPositionStays true keeps each
					// member where it stood, now independent of the group.
					go.transform.SetParent( base.transform.parent, true );
					act.StartAction();
				
					// Enables the member's physics simulation at the moment it is freed.
					go.GetComponent<Rigidbody2D>().simulated = true;

					Component shooter = go.GetComponentInChildren<Shooter>( true );
					shooter?.gameObject.SetActive( true );
					go.GetComponent<EnemyProvider>().IsDivisionType = false;

					ActionAdjustDir	adjuster = go.GetComponent<ActionAdjustDir>();
					if( adjuster != null ) {
						adjuster.StartAction();
						adjuster.IsBack = _IsBackward;
					}

				} );
				_ListEnemy.Clear();

			}
		}

	}

}
