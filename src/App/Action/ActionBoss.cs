/*
 * Boss behaviour that polls the EnemyProvider's vitality rate each frame and mirrors any change
 * into the GameController's boss HP bar. StartAction runs the StartActionEx hook, fills the bar to
 * 1, sends BossAppear, and stores the boss's score as LowestScore if none is set. When the rate
 * reaches 0 or below, it spawns kill effects and calls the KillBoss hook. FinishAction runs
 * FinishActionEx and SetNothing, then sends BossDissapear only when SetBossVitalityRate returns
 * true.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;

namespace UnityGame.App.Action
{
	/// <summary>
	/// ボス動作(ダメージ受けてない状態)
	/// </summary>
	public class ActionBoss : Utility.ActionBase, IActionEnemy
	{
		/// <summary>
		/// Action開始
		/// </summary>
		public void StartAction()
		{
			StartActionEx();

			var game = Singleton<GameController>.Instance;
			// 演出
			var prov = GetComponent<EnemyProvider>();
			// The HP bar is written only on frames where the rate differs from this snapshot, not
			// every frame.
			var oldVitalityRate = prov.VitalityRate;
			_Update = () =>
			{
				// 体力に変化があったら
				if(prov.VitalityRate != oldVitalityRate)
				{
					// 記録
					oldVitalityRate = prov.VitalityRate;

					// HPバー
					game.SetBossVitalityRate(prov.Id, prov.VitalityRate);

					// 死んでたら
					if(prov.VitalityRate <= 0.0f)
					{
                        CreateKillEffect();
						KillBoss();
					}
				}
			};

			// 体力ゲージセットアップ
			game.SetBossVitalityRate(prov.Id, 1.0f);

			// ボス登場イベント送信
			game.SendEvent(GameEvent.BossAppear);

			if(game.LowestScore == null)
			{
				game.LowestScore = prov.Score;
			}
		}

		protected virtual void StartActionEx()
		{

		}

		/// <summary>
		/// ボス撃破動作
		/// </summary>
		protected virtual void KillBoss()
		{
			
		}

		
		/// <summary>
		/// アクション終了
		/// </summary>
		public void FinishAction()
		{
			FinishActionEx();
			SetNothing();

			var game = Singleton<GameController>.Instance;
			// 関係ないタイミングで外されていたら処理しない
			var prov = GetComponent<EnemyProvider>();
			if(game.SetBossVitalityRate(prov.Id, 0.0f, false))
			{
				// ボス退場イベント送信
				game.SendEvent(GameEvent.BossDissapear);
			}
		}

		protected virtual void FinishActionEx()
		{

		}

        /// <summary>
        /// 撃破エフェクト
        /// </summary>
        private void CreateKillEffect()
        {
			var parent = transform.Find("Body")?.gameObject;
			parent = parent ?? gameObject.FindObject("Body");
			// Spawns ten kill effects, each offset on x and y by Random.Range(-4, 4) * 0.5. The
			// int overload excludes 4, so offsets run from -2.0 to 1.5 in steps of 0.5.
			for(int i = 1; i <= 10; ++i)
			{
                var pos = (parent ? parent.transform.position : transform.position) +
                            new Vector3(
                                UnityEngine.Random.Range(-4, 4) * 0.5f,
                                UnityEngine.Random.Range(-4, 4) * 0.5f,
                                0.0f);

                EffectManager.Instance?.Activate(EffectType.Kill, pos);
            }
            
            SoundManager.Instance?.PlaySe(SoundManager.Se.EnemyDie);
        }
	}
}
