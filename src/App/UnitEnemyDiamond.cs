/*
 * An enemy that loses one point of vitality per distinct hit ID and removes itself once it has
 * been on screen and left it again. Activated resets physics, vitality, score and hit history,
 * makes the body transparent, installs the per-frame screen check and starts every IActionEnemy on
 * the object. PreInvalidation finishes those actions. It does not call base.Activated.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.App.Action;
using UnityGame.Core;
///////////////////////////////////////////////////
namespace UnityGame.App
{
	/// <summary>アークの敵</summary>
	public class UnitEnemyDiamond:UnitEnemyBase
	{
		private List<IActionEnemy> _Actiones=new List<IActionEnemy>();
		protected override void Awake()
		{
			base.Awake();
			_Actiones=GetComponents<IActionEnemy>().ToList();
		}
		protected override void Activated()
		{
			_Rigid.simulated=true;
			_VitalityMax=_Vitality=_Data.Vitality;
			_Score        =_Data.Score;
			_HitIDs.Clear();
			
			// 出現時は透明に設定する
			if(_Body!=null)
			{
				SpriteRenderer sprite=_Body.GetComponent<SpriteRenderer>();
				if(sprite!=null)
				{
					sprite.SetColorA(0);
				}
			}
			
			// アタッチアクションを開始
			bool isInnner=false;
			// isInnner becomes true on the first frame IsOuterScreen is false. After that, leaving
			// the screen invalidates the enemy, so one spawned off-screen is not removed before it
			// appears. The dead zone invalidates it at any time.
			_Update=() =>
			{
				bool isOuter=IsOuterScreen();
				if (IsDeadZone() || (isInnner && isOuter))
				{
					Invalidation();
				}
				else if (!isInnner && !isOuter)
				{
					isInnner=true;
				}
			};
			_Actiones.ForEach(act => act.StartAction());
		}
		protected override void PreInvalidation()
		{
			base.PreInvalidation();
			SetNothing();
			// アタッチアクションを終了
			_Actiones.ForEach(act => act.FinishAction());
		}
		protected override CustomInteger ApplyDamage(DamageParameter param)
		{
			// HPが0より下なら過剰ダメージなので無効
			if (_Vitality <= 0) return param.Damage;

			// このアークが同じプレイヤーに当たったいたらダメージなし
			if (_HitIDs.Any(id => id == param.HitID)) return param.Damage;

			//　データをアタッチ
			_HitIDs.Add(param.HitID);
			// Vitality drops by exactly one per new hit ID, whatever param.Damage is. For example,
			// with Vitality 3, three different hit IDs destroy it, while repeats of one ID do
			// nothing and return the full damage.
			_Vitality--;

			// ダメージ
			if (_Vitality <= 0)
			{
				// 撃破SEを再生
				Dissapear(false);
				GameController.Instance.BonusEnemyCoin =_Score;
				GameController.Instance.CrashedEnemyCount++;
				
				EffectManager effectManager=EffectManager.Instance;
				if(effectManager!=null)
				{
					effectManager.Activate(EffectType.Kill,_Body?_Body.transform.position:transform.position,null);
				}
				SoundManager soundManager=SoundManager.Instance;
				if(soundManager!=null)
				{
					soundManager.PlaySe(SoundManager.Se.EnemyDie);
				}
			}
			else
			{
				EffectManager effectManager=EffectManager.Instance;
				if(effectManager!=null)
				{
					effectManager.Activate(EffectType.HitMark,param.HitPos,null);
				}
			}
			return 0;
		}
	}
}
