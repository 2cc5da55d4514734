/*
 * Base for special weapons and their charge gauge. The pool holds SpShell.PoolNum shells of
 * Special.PrefabShell. On a SpecialAttack event the gauge counts down over SpShell.Life while Shot
 * runs. When Shot reports finished, and the game is not over, it sends SpecialAttackFinished,
 * empties the gauge, records the kill count as a baseline, counts the use and raises the
 * threshold. Between specials the gauge shows the kills since the baseline against that threshold.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;
using UniRx;

namespace UnityGame.App
{
		/**
		 * @brief 必殺技系の武器の抽象クラス
		 * 
		 */
		public abstract class UnitWeaponSpBase : UnitWeaponBase
		{
				/// <summary>
				/// Number of completed specials; it selects the GaugeCountRate entry and can be
				/// restored by a phase skip.
				/// </summary>
				private int _SpUseCount;

				/**
		 * @brief 実際の必殺技攻撃処理
		 * 
		 * @param cbFinished 必殺攻撃処理完了コールバック
		 */
				protected abstract void Shot (UnityEngine.Events.UnityAction cbFinished);

				protected override void SetupPooler ()
				{
						// プールの確保
						Transform poolerShells = GameObject.FindGameObjectWithTag ("Pooler/Shell").transform;
						_Pooleres = new Pooler (_WeaponParam.Special.PrefabShell, poolerShells, _WeaponParam.SpShell.PoolNum);
				}

				protected override void Setup ()
				{
						base.Setup ();

						bool isGameOver = false;
						bool isPlayable = false;
						GameController game = Singleton<GameController>.Instance;
						int lastCrashedCount = 0;
						// The threshold is captured by the closures below and recomputed after
						// each use or phase skip.
						float max = GetMaxValue ();

						game.StreamStatus
								.Where (s => s == GameStatus.GameOver)
								.Subscribe (_ => {
										// isGameOver is never reset here, so a special that
										// finishes after game over skips its finishing steps.
										isGameOver = true;
										lastCrashedCount = 0;
										_SpUseCount = 0;
								})
								.AddTo (gameObject);

						game.StreamEvent
								.Where (s => s == GameEvent.SpecialAttack)
								.Subscribe (_ => {
										isPlayable = true;
										float timer = _WeaponParam.SpShell.Life;
										_Update = () => {
												timer = Mathf.Max (timer - Time.deltaTime, 0.0f);
												// The gauge shows the remaining special time: with
												// Life 4, after 1 s it reads 0.75.
												game.WeaponGauge = timer / _WeaponParam.SpShell.Life;
										};
										Shot (() => {
												isPlayable = false;
												if (!isGameOver) {
														game.SendEvent (GameEvent.SpecialAttackFinished);
														game.WeaponGauge = 0.0f;
														// Kills made during the special do not count toward
														// the next charge.
														lastCrashedCount = game.CrashedEnemyCount;
														_SpUseCount++;
														max = GetMaxValue ();
														SetNothing ();
												}
										});
								})
								.AddTo (gameObject);
						game.StreamCrashedEnemyCount
								.Where (_ => !isPlayable)
								.Select (n => n - lastCrashedCount)
								.Subscribe (n => {
										// For example, max 20 with 10 kills since the baseline
										// gives 0.5, and InverseLerp caps the value at 1.
										game.WeaponGauge = Mathf.InverseLerp (0.0f, max, n);
								})
								.AddTo (gameObject);

						game.StreamPhaseSkip
								.Subscribe (phase => {
										_SpUseCount = phase.SpGaugeUsed;
										max = GetMaxValue ();
								})
								.AddTo (gameObject);
				}

				private float GetMaxValue ()
				{
						int max = _WeaponParam.Special.GaugeEnemyNum;
						// Before any use, or past the end of the list, the base count applies.
						// With GaugeEnemyNum 20, one use and rate[0] 1.5, the threshold is 30.
						if (_SpUseCount - 1 >= 0 && _SpUseCount - 1 < _WeaponParam.Special.GaugeCountRate.Count) {
								max = Mathf.CeilToInt (max * _WeaponParam.Special.GaugeCountRate [_SpUseCount - 1]);
						}
						return max;
				}
		}
}
