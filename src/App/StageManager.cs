/*
 * Drives a stage's phases from the level design at the current stage index. Start wires status,
 * score, boss vitality, enemy-count and per-frame streams into closures that share a few flags.
 * Init picks a resume point and the round's minimum score. Play enables transitions, applies any
 * phase skip and builds the phase at the current index. Each transition stream advances
 * _IndexPhase and calls SetupPhase once the current level's condition is met. GameOver and
 * StageClear tear everything down, and the round radices scale every score threshold and enemy
 * rate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.App;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
    /// <summary>
    /// ステージ管理.
    /// </summary>
    public class StageManager : ActionBase
    {
        /// <summary>
        /// プーラー設定クラス.
        /// </summary>
        [Serializable]
        private class PoolerDara
        {
            /// <summary>プレハブ.</summary>
            public GameObject Prefab = null;
            /// <summary>数.</summary>
            public int Num = 0;
        }
    
        /// <summary>ステージ難易度.</summary>
        [SerializeField] private DataLevelDesign _AssetLevelDesign = null;

        /// <summary>ゲーム設定.</summary>
        [SerializeField] private DataGame _DataGame = null;

        /// <summary>ステージインデックス.</summary>
        private int _StageIndex = 0;

        /// <summary>
        /// フェーズゲージデータ.
        /// </summary>
        private View.PhaseGauge.Data _PhaseGaugeData = new View.PhaseGauge.Data();

        /// <summary>現在のフェーズ.</summary>
        private GameObject _Phase = null;

        /// <summary>フェーズ番号.</summary>
        private int _IndexPhase = 0;

        /// <summary>フェーズタイム(秒).</summary>
        private float _PhaseSec = 0.0f;
    
        /// <summary>
        /// 開始処理.
        /// </summary>
        private void Start()
        {
            var game = GameController.Instance;
            var stream = game.StreamStatus;

            var save = SaveManager.Instance;

            // Chosen on Init and read again on Play, so it carries the resume point between the
            // two events.
            DataLevelDesign.PhaseSkipData phaseskip = null;

            // ボーナスエネミー
            var isValidBonusEnemy = false;
            GameObject bonusEnemy = null;
            // Seconds left before the bonus enemy may appear; set on Play and counted down each
            // frame.
            var bonusEnemySec = 0.0f;

            // フェーズ遷移有効
            var isTransition = false;
        
            stream.Where(s => s == GameStatus.Init)
                .Subscribe(_ =>
                {
                    // フェーズ初期化
                    _IndexPhase = 0;

                    // レベルデザイン情報を取得
                    var levels = _AssetLevelDesign.LevelDesign[_StageIndex];

                    // フェーズスキップデータ決定
                    phaseskip = null;
                    // Only skip entries whose PhaseNo the save has already reached qualify, e.g.
                    // with progress 5 and entries 2, 4 and 7, only 2 and 4 do.
                    var skips = levels.PhaseSkip
                                      .Where(p => save.Game.ProgressPhaseNo >= p.PhaseNo)
                                      .ToList();

                    if (skips.Count > 0)
                    {
                        var maxno = skips.Max(p => p.PhaseNo);
                        // The highest qualifying PhaseNo wins (4 above), and on a tie the first in
                        // list order is taken; with no candidates phaseskip stays null and play
                        // starts at index 0.
                        phaseskip = levels.PhaseSkip
                                          .Where(p => p.PhaseNo == maxno)
                                          .FirstOrDefault();
                    }

                    // フェーズゲージデータ初期化（ボス戦インデックス登録）
                    _PhaseGaugeData.CurrentPhaseIndex = 0;
                    _PhaseGaugeData.BossPhaseIndex.Clear();

                    levels.Level.ForEach(level =>
                    {
                        // At most two indices are recorded: the first BossVitality level, then the
                        // first Immediately level after it. Immediately levels before the boss and
                        // all levels after the second match are ignored.
                        switch (_PhaseGaugeData.BossPhaseIndex.Count)
                        {
                            case 0:
                                if (level.Transition == DataLevelDesign.TransitionType.BossVitality)
                                {
                                    _PhaseGaugeData.BossPhaseIndex.Add(levels.Level.IndexOf(level));
                                }
                                break;
                            case 1:
                                if (level.Transition == DataLevelDesign.TransitionType.Immediately)
                                {
                                    _PhaseGaugeData.BossPhaseIndex.Add(levels.Level.IndexOf(level));
                                }
                                break;
                        }
                    });

                    // フェーズゲージ開始
                    game.PhaseGauge = _PhaseGaugeData;

                    // ラウンド獲得可能最低スコア設定
                    var phaseIndex = phaseskip != null ? phaseskip.SkipNo - 1 : 0;

                    // 再開時、即ボス戦は制限スコアを外す
                    if (_PhaseGaugeData.BossPhaseIndex.Any(x => x == phaseIndex))
                    {
                        // SkipNo is one-based, so SkipNo 3 resumes at index 2; resuming on a
                        // recorded boss index removes the minimum score.
                        game.LowestScore = null;
                    }
                    else
                    {
                        // The first Score-transition level at or after the resume index sets the
                        // minimum; with none, LowestScore keeps its previous value.
                        var score = levels.Level.Where(x => levels.Level.IndexOf(x) >= phaseIndex)
                                                .Where(x => x.Transition == DataLevelDesign.TransitionType.Score)
                                                .FirstOrDefault();
                        if (score != null)
                        {
                            // Same formula as the Score transition threshold, e.g. radix 4,
                            // ScoreRate 2 and Amount 100 give 800.
                            game.LowestScore = GetRoundScoreRadix() * levels.ScoreRate * score.Amount;
                        }
                    }
                });

            // ボーナスエネミー: every play is counted; the FirstCount-th play (then every Interval-th
            // after an encounter) arms one spawn between AppearStartSec and AppearEndSec of the round.
            stream.Where(s => s == GameStatus.Play).Subscribe(_ =>
            {
                // The pre-increment counts this play before comparing, so with FirstCount 3 the
                // third play arms. The counter is reset only when the enemy spawns, so later plays
                // stay armed until one does.
                isValidBonusEnemy = ++save.Game.BonusEnemyInterval >= (save.Game.BonusEnemyEncount ? _DataGame.BonusEnemy.Interval : _DataGame.BonusEnemy.FirstCount);
                // The float overload can return either bound.
                bonusEnemySec = UnityEngine.Random.Range(_DataGame.BonusEnemy.AppearStartSec, _DataGame.BonusEnemy.AppearEndSec);
            });

            // Transitions switch on for every Play; the rest runs only when Init chose a skip.
            stream.Where(s => s == GameStatus.Play)
                  .Do(_ => isTransition = true)
                  .Where(_ => phaseskip != null)
                  .Subscribe(_ =>
                  {
                      phaseskip.Score = 0;
                      _IndexPhase     = phaseskip.SkipNo - 1;
                      var pre = _IndexPhase - 1;
                      if (pre >= 0 && pre < _AssetLevelDesign.LevelDesign[_StageIndex].Level.Count)
                      {
                          // Walks back from the phase before the skip to the nearest
                          // Score-transition level; if none exists, pre ends at -1 and Score stays
                          // 0.
                          for (; pre >= 0; pre--) if (_AssetLevelDesign.LevelDesign[_StageIndex].Level[pre].Transition == DataLevelDesign.TransitionType.Score) break;
                          if (pre >= 0 && pre < _AssetLevelDesign.LevelDesign[_StageIndex].Level.Count)
                          {
                              // That earlier threshold is the score credited for skipped phases,
                              // e.g. radix 2, Amount 50 and ScoreRate 3 give 300.
                              phaseskip.Score = GetRoundScoreRadix() * _AssetLevelDesign.LevelDesign[_StageIndex].Level[pre].Amount * _AssetLevelDesign.LevelDesign[_StageIndex].ScoreRate;
                          }
                      }
                      game.PhaseSkip = phaseskip;
                  });

            // Registered after the skip handler, so with notification in registration order
            // _IndexPhase already points at the resume phase here.
            stream.Where(s => s == GameStatus.Play)
                  .Subscribe(_ => SetupPhase());

            // Shared teardown: clearing the flags blocks every transition and bonus stream, and
            // StopAllCoroutines cancels a pending ImmediatelyPhase so it cannot advance after the
            // round ends.
            var disable = new UnityAction(() =>
            {
                isTransition = false;
                isValidBonusEnemy = false;
                game.PhaseEnemyNum = 0;
                SetNothing();
                Destroy(_Phase);
                _Phase = null;
                Destroy(bonusEnemy);
                bonusEnemy = null;
                StopAllCoroutines();
            });

            stream.Where(s => s == GameStatus.GameOver)
                  .Subscribe(_ => disable());

            game.StreamEvent
                .Where(s => s == GameEvent.StageClear)
                .Subscribe(_ => disable());

            // スコア
            game.StreamScore
                .Where(_ => isTransition)
                .Where(_ => _IndexPhase < _AssetLevelDesign.LevelDesign[_StageIndex].Level.Count)
                .Where(_ => _AssetLevelDesign.LevelDesign[_StageIndex].Level[_IndexPhase].Transition == DataLevelDesign.TransitionType.Score)
                .Where(s => s >= GetRoundScoreRadix() * _AssetLevelDesign.LevelDesign[_StageIndex].Level[_IndexPhase].Amount * _AssetLevelDesign.LevelDesign[_StageIndex].ScoreRate)
                .Do(_ => _IndexPhase++)
                .Subscribe(_ => SetupPhase());

            // ボスヴァイタリティ
            game.StreamBossVitality
                .Where(_ => isTransition)
                .Where(_ => _IndexPhase < _AssetLevelDesign.LevelDesign[_StageIndex].Level.Count)
                .Where(_ => _AssetLevelDesign.LevelDesign[_StageIndex].Level[_IndexPhase].Transition == DataLevelDesign.TransitionType.BossVitality)
                .Where(s => s <= _AssetLevelDesign.LevelDesign[_StageIndex].Level[_IndexPhase].Amount)
                .Do(_ => _IndexPhase++)
                .Subscribe(_ => SetupPhase());

            // フェーズ内敵殲滅
            game.StreamPhaseEnemyNum
                .Where(_ => isTransition)
                .Where(_ => _IndexPhase < _AssetLevelDesign.LevelDesign[_StageIndex].Level.Count)
                .Where(_ => _AssetLevelDesign.LevelDesign[_StageIndex].Level[_IndexPhase].Transition == DataLevelDesign.TransitionType.AllKillInPhase)
                .Where(s => s <= 0)
                .Do(_ => _IndexPhase++)
                .Subscribe(_ => SetupPhase());

            // ステージ番号取得
            game.StreamStageIndex.Subscribe(no => _StageIndex = no);

            // タイム
            this.UpdateAsObservable()
                .Where(_ => isTransition)
                .Where(_ => _IndexPhase < _AssetLevelDesign.LevelDesign[_StageIndex].Level.Count)
                .Where(_ => _AssetLevelDesign.LevelDesign[_StageIndex].Level[_IndexPhase].Transition == DataLevelDesign.TransitionType.Time)
                .Do(_ => _PhaseSec += UnityEngine.Time.deltaTime)
                .Where(_ => _PhaseSec >= _AssetLevelDesign.LevelDesign[_StageIndex].Level[_IndexPhase].Amount)
                .Do(_ => _IndexPhase++)
                .Subscribe(_ => SetupPhase());

            // ボーナスエネミー
            this.UpdateAsObservable()
                .Where(_ => isTransition)
                .Where(_ => _IndexPhase < _AssetLevelDesign.LevelDesign[_StageIndex].Level.Count)
                .Where(_ => isValidBonusEnemy)
                .Subscribe(_ =>
                {
                    bonusEnemySec -= UnityEngine.Time.deltaTime;
                    // Once expired, the timer stays at or below zero, so a spawn waits for the
                    // first frame on which a level with IsBonusEnemy is current.
                    if (bonusEnemySec <= 0.0f)
                    {
                        var level = _AssetLevelDesign.LevelDesign[_StageIndex].Level[_IndexPhase];

                        if (level.IsBonusEnemy)
                        {
                            // Disarming limits the spawn to one per Play.
                            isValidBonusEnemy = false;
                            // The int overload excludes the upper bound, giving 0 to Count minus
                            // 1.
                            var no = UnityEngine.Random.Range(0, _DataGame.BonusEnemy.Generatores.Count);
                            bonusEnemy = GameObject.Instantiate(_DataGame.BonusEnemy.Generatores[no]);
                            ActivateUnits(bonusEnemy);
                            save.Game.BonusEnemyInterval = 0;
                            save.Game.BonusEnemyEncount = true;
                        }
                    }
                });
        }

        /// <summary>
        /// フェーズセットアップ.
        /// </summary>
        private void SetupPhase()
        {
            // Past the last level, the current phase object and settings stay in place.
            if (_IndexPhase >= _AssetLevelDesign.LevelDesign[_StageIndex].Level.Count)
            { 
                // 変化なし
                return;
            }

            var level = _AssetLevelDesign.LevelDesign[_StageIndex].Level[_IndexPhase];

            // The old phase is destroyed before its replacement is created; on the first call
            // _Phase is null.
            Destroy(_Phase);
            _Phase = GameObject.Instantiate(level.PrefabPhase);
            ActivateUnits(_Phase);

            // ゲーム
            var game = GameController.Instance;

            // 敵情報設定
            var vitalRadix = GetRoundVitalRadix();
            var scoreRadix = GetRoundScoreRadix();
            // Round radix times level rate times stage rate, clamped to at least 1; e.g. radix 2,
            // level rate 3 and stage rate 2 give 12.
            game.EnemyVitilityRate = CustomInteger.Max(vitalRadix * (level.VitalityRate * _AssetLevelDesign.LevelDesign[_StageIndex].VitalityRate), 1);
            game.EnemyScoreRate    = CustomInteger.Max(scoreRadix * (level.ScoreRate * _AssetLevelDesign.LevelDesign[_StageIndex].ScoreRate), 1);

            // 全滅フェーズか？
            game.IsAllKillPhase = level.Transition == DataLevelDesign.TransitionType.AllKillInPhase;

            // フェーズ経過時間リセット
            _PhaseSec = 0.0f;

            // 現在のフェーズ番号
            _PhaseGaugeData.CurrentPhaseIndex = _IndexPhase;
            // The same data object is assigned again after its index changes.
            game.PhaseGauge = _PhaseGaugeData;

            // 即次のフェーズ
            if (level.Transition == DataLevelDesign.TransitionType.Immediately)
            {
                // An Immediately level is built and then advanced by the coroutine, not by any
                // stream.
                StartCoroutine(ImmediatelyPhase());
            }
        }

        /// <summary>
        /// Starts the units an instantiated phase holds; each is put away when it is finished.
        /// </summary>
        private void ActivateUnits(GameObject phase)
        {
            // GetComponentsInChildren includes the root and, by default, only active objects. Each
            // unit's completion callback deactivates its own GameObject rather than destroying it.
            phase.GetComponentsInChildren<IPooler>().ToList().ForEach(unit => unit.Activation(() => (unit as Component).gameObject.SetActive(false)));
        }

        /// <summary>
        /// 即次のフェーズ.
        /// </summary>
        private IEnumerator ImmediatelyPhase()
        {
            yield return null;

            // Two frames pass before advancing, so the Immediately phase object exists for those
            // frames.
            yield return null;

            _IndexPhase++;

            // Consecutive Immediately levels chain one coroutine after another.
            SetupPhase();
        }
    
        /// <summary>
        /// 現在の周回での体力比率を返す.
        /// </summary>
        /// <returns>現在の周回での体力比率を返す.</returns>
        public CustomInteger GetRoundVitalRadix(int round = -1)
        {
            // A negative round, including the default -1, means the saved ProgressRound.
            if (round < 0)
            {
                round = SaveManager.Instance.Game.ProgressRound;
            }

            // The radix is raised to the round number, e.g. radix 2 at round 3 gives 8, so values
            // grow geometrically per round.
            return CustomInteger.Pow(_DataGame.RoundVitalRadix, round);
        }

        /// <summary>
        /// 現在の周回でのスコア比率を返す.
        /// </summary>
        /// <returns>現在の周回でのスコア比率を返す.</returns>
        public CustomInteger GetRoundScoreRadix(int round = -1)
        {
            if (round < 0)
            {
                round = SaveManager.Instance.Game.ProgressRound;
            }

            // Same rule with RoundScoreRadix; it feeds every score threshold in Start and the
            // enemy score rate.
            return CustomInteger.Pow(_DataGame.RoundScoreRadix, round);
        }
    }
}
