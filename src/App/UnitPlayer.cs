/*
 * Drives the player unit: Setup registers the asset as the player data and then wires all
 * behaviour through closures. The closures share local state: the tween id, the drag offset, the
 * screen bounds and two flags. isReqTap lets a drag start after init but before play, while
 * isAction gates movement and collisions during play. Dragging moves the player inside bounds
 * taken from the main camera's viewport, and those bounds are recomputed whenever the camera's
 * property stream fires. Touching an enemy or enemy shell blinks the player, disables its physics
 * until the blink ends, and sends a Death event.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using UniRx.Triggers;
using UnityGame.App.Action;
using UnityGame.Core;
using UnityGame.Touch;
using UnityGame.Utility;

namespace UnityGame.App
{
	/// <summary>
	/// UNIT プレイヤー.
	/// </summary>
	public class UnitPlayer : UnitBase
	{

		// ------------------------------------------------------------------------.
		// override (UnitBase).
		// ------------------------------------------------------------------------.
		protected override void Setup()
		{
			GameController.Instance.DataPlayer	= _Asset as DataPlayer;

			// 変数宣言.
			var isReqTap	= false;
			var initPos		= transform.position;
			var leanTweenUniqueId = -1;
			var sprites		= GetComponentsInChildren<SpriteRenderer>().ToList();
			var animation	= GetComponentInChildren<Animation>();
			var isAction	= false;	// アクション許可.
			var offset		= Vector3.zero;		// ドラッグ開始座標.
			// The lower bound sits a fixed fraction of the viewport height above the bottom edge;
			// the upper bound is the top-right corner.
			var minPos	= Camera.main.ViewportToWorldPoint( new Vector3( 0, 0.088541664f ) );
			var maxPos	= Camera.main.ViewportToWorldPoint( new Vector2( 1, 1 ) );
			var collider	= GetComponentInChildren<Collider2D>();

			var rigid		= GetComponent<Rigidbody2D>();

			// ゲームイベントストリーム取得.
			var statusStream= GameController.Instance.StreamStatus;
			var eventStream = GameController.Instance.StreamEvent;

			// アクションInit.
			_ActionInit = () => {

				isReqTap = true;
				transform.position = initPos;
				// Any fade or blink still running is stopped before alpha is reset to fully
				// visible.
				LeanTween.cancel( leanTweenUniqueId );
				sprites.ForEach( s => s.SetColorA( 1.0f) );
				leanTweenUniqueId = -1;

				animation.enabled = true;
				GetComponent<Weapon>().CreateWeapon();
				
			};

			_ActionPlay = () => {
				isAction    = true;
            };

			// アクションGameOver.
			_ActionGameOver = () => {

				isAction = isReqTap = false;
				// Cancelling with callOnComplete true finishes a running blink, so its completion
				// handler still restores rigid.simulated before the 0.5 s fade to zero starts.
				LeanTween.cancel( leanTweenUniqueId, true );
				animation.enabled = false;
				leanTweenUniqueId = LeanTween.value( 1, 0, 0.5f )
											 .setOnUpdate( ( float a ) => sprites.ForEach( s => s.SetColorA( a ) ) )
											 .uniqueId;

				GetComponent<Weapon>().DestroyWeapon();
			};
			
			// ドラッグ開始検知.
			var dragStart = GetComponent<IObservableDragStart>();
			// The offset between the touch point and the player keeps the player from jumping to
			// the finger.
			dragStart?.OnDragStart()
			   .Where( _ => (isAction || isReqTap) )
			   .Subscribe( pos => {
				   
					offset = pos - transform.position;
				});
						
			// ドラッグ中検知.
			var drag = GetComponent<IObservableDrag>();
			// Drags are ignored while the game is paused, that is, when timeScale is 0.
			drag.OnDrag()
			 .Where( _ => isAction )
			 .Where( _ => Time.timeScale > 0.0f )
			 .Subscribe( pos => {
							
					Vector3 clampedPos = pos - offset;
					clampedPos.x = Math.Max( clampedPos.x, minPos.x ); 
					clampedPos.x = Math.Min( clampedPos.x, maxPos.x ); 
					clampedPos.y = Math.Max( clampedPos.y, minPos.y ); 
					clampedPos.y = Math.Min( clampedPos.y, maxPos.y ); 
					clampedPos.z = 0.0f ; 
					transform.position = clampedPos; 
					// The offset absorbs any overshoot past the bounds. For example, with offset 0
					// and the finger 2 units past maxPos.x, the player stops at the edge and
					// offset.x becomes 2. When the finger then moves back 1 unit, the player moves
					// 1 unit left at once.
					offset = pos - clampedPos;

			} );
			
			// Change resolution.
			GameObject goCam = GameObject.FindGameObjectWithTag( "MainCamera" );
			var propFloat = goCam?.GetComponent<IObservablePropFloat>();
			var streamProp = propFloat?.OnStreamPropFloat();
			// When the camera property changes, the bounds are rebuilt and the player is pushed
			// back inside them.
			streamProp?.Subscribe( a => {
									
									maxPos = Camera.main.ViewportToWorldPoint( new Vector3( 1, 1 ) );
									minPos = Camera.main.ViewportToWorldPoint( new Vector2( 0, 0.088541664f ) );
			
									// 押し出し処理.
									Vector3 pos;
									pos = transform.position;
									pos.x = Math.Max( pos.x, minPos.x ); 
									pos.x = Math.Min( pos.x, maxPos.x ); 
									pos.y = Math.Max( pos.y, minPos.y ); 
									pos.y = Math.Min( pos.y, maxPos.y ); 
									transform.position = pos;
			
							}).AddTo( gameObject );

			// 特殊攻撃時の当たり判定　OFF.
			eventStream.Where( s => s == GameEvent.SpecialAttack ).Subscribe( _ =>	collider.enabled = false );

			eventStream.Where( s => s == GameEvent.SpecialAttackFinished ).Subscribe( _ => collider.enabled = true  );

			// 敵と接触.
			gameObject.OnTriggerEnter2DAsObservable()
				.Where( _ => isAction )
				.Where( _ => rigid.simulated )
				.Subscribe( collision => {

					// The check uses the tag of the other collider's rigidbody, not the collider
					// itself.
					if( collision.attachedRigidbody.CompareTag( "Unit/Enemy"	) ||
						collision.attachedRigidbody.CompareTag( "Unit/EnemyShell" ) ) {

						animation.enabled = false;
						// 自分を点滅させる.
						LeanTween.cancel( leanTweenUniqueId, true );
						// The blink fades alpha from 1 to 0 in 0.1 s, ping-pong, for 3 loops.
						leanTweenUniqueId = LeanTween.value( 1.0f, 0.0f, 0.1f )
												 .setLoopPingPong( 3 )
												 .setOnUpdate( ( float a ) => sprites.ForEach( s => s.SetColorA( a ) ) )
												 .setOnStart( () => sprites.ForEach( s => s.SetColorA( 1.0f ) ) )
												 .setOnComplete( () => {
													rigid.simulated = true;
													// If game over happened during the blink, isAction
													// is false, so the animation stays off and the
													// sprites stay invisible.
													animation.enabled = isAction;
													sprites.ForEach( s => s.SetColorA( ( isAction ) ? 1 : 0 ) );
												})
												 .uniqueId;

						// The rigid.simulated filter then rejects further contacts until the blink
						// completes.
						rigid.simulated = false;

						// 敵に接触した.
						GameController.Instance.SendEvent( GameEvent.Death );
					}

				} );

		}

	}
}
