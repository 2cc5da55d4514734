/*
 * Holds one play session's score, coins, stage index, boss vitality, equipment and weapon list,
 * and publishes each through UniRx subjects and reactive properties for other components to
 * observe. Awake seeds these values from SaveManager's game data and rebuilds the equipment slots.
 * Start subscribes handlers to the status and event streams, then pushes GameStatus.Init. Other
 * code drives the flow through SendStatus and SendEvent: GameOver turns the score into coins and
 * saves, Retry reloads the stage index and sends Init again, and StageClear advances the saved
 * progress. Weapon level changes update save data in memory and refresh the weapon list and
 * equipped slots, but do not call Save themselves.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityGame.Core;
using UniRx;
using UnityGame.App.View;
using UnityEngine.Events;

namespace UnityGame.App
{
    /// <summary>
    /// The Init handler in Start resets the per-round values. Total coin, stage index, equipment
    /// and the weapon list are left alone there and come from save data instead.
    /// </summary>
    public class GameController : Singleton<GameController>
    {
        /// <summary>
        /// Supplies the score-to-coin rate, tutorial coin, present interval and ratio, and the
        /// phase-skip correction divisor. When it is null, ConfirmParameter awards no coin.
        /// </summary>
        [SerializeField] DataGame _Asset = null;
        /// <summary>
        /// The count of its LevelDesign list is the number of stages in one round. When it is null,
        /// StageClear does nothing.
        /// </summary>
        [SerializeField] DataLevelDesign _AssetLevelDesign = null;

        //  グローバル変数
        public CustomInteger TotalCoin
        {
            get
            {
                return _StreamTotalCoin.Value;
            }
            set
            {
                // Assigning through the reactive property pushes the new total to every
                // StreamTotalCoin subscriber.
                _StreamTotalCoin.Value = value;
            }
        }
        public int Id
        {
            get
            {
                // _Id is fetched in Awake, so this is only usable after Awake has run.
                return _Id.GetID();
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        CustomInteger _EnemyVitilityRate = 1;
        public CustomInteger EnemyVitilityRate
        {
            get
            {
                return _EnemyVitilityRate;
            }
            set
            {
                _EnemyVitilityRate = value;
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        CustomInteger _EnemyScoreRate = 1;
        public CustomInteger EnemyScoreRate
        {
            get
            {
                return _EnemyScoreRate;
            }
            set
            {
                _EnemyScoreRate = value;
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool _IsAllKillPhase = false;
        public bool IsAllKillPhase
        {
            get
            {
                return _IsAllKillPhase;
            }
            set
            {
                _IsAllKillPhase = value;
            }
        }

        IID _Id = null;

        /// <summary>
        /// A Subject keeps no current value, so a subscriber only sees statuses sent after it
        /// subscribes. This is why Start attaches every handler before it sends Init.
        /// </summary>
        Subject<GameStatus> _StreamStatus = new Subject<GameStatus>();
        public IObservable<GameStatus> StreamStatus
        {
            get
            {
                return _StreamStatus;
            }
        }
        Subject<GameEvent> _StreamEvent = new Subject<GameEvent>();
        public IObservable<GameEvent> StreamEvent
        {
            get
            {
                return _StreamEvent;
            }
        }
        /// <summary>
        /// Unlike the Subjects, a ReactiveProperty hands its current value to each new subscriber
        /// at once.
        /// </summary>
        ReactiveProperty<int> _StreamStageIndex = new ReactiveProperty<int>();
        public IObservable<int> StreamStageIndex
        {
            get
            {
                return _StreamStageIndex;
            }
        }

        ReactiveProperty<CustomInteger> _StreamScore = new ReactiveProperty<CustomInteger>();
        public IObservable<CustomInteger> StreamScore
        {
            get
            {
                return _StreamScore;
            }
        }

        ReactiveProperty<CustomInteger> _StreamTotalCoin = new ReactiveProperty<CustomInteger>();
        public IObservable<CustomInteger> StreamTotalCoin
        {
            get
            {
                return _StreamTotalCoin;
            }
        }

        /// <summary>
        /// Holds the coins earned in the current round and is reset on Init. The total coin stream
        /// is the balance that gets saved.
        /// </summary>
        ReactiveProperty<CustomInteger> _StreamCoin = new ReactiveProperty<CustomInteger>();
        public IObservable<CustomInteger> StreamCoin
        {
            get
            {
                return _StreamCoin;
            }
        }

        ReactiveProperty<int> _StreamCrashedEnemyCount = new ReactiveProperty<int>();
        public int CrashedEnemyCount
        {
            get
            {
                return _StreamCrashedEnemyCount.Value;
            }
            set
            {
                _StreamCrashedEnemyCount.Value = value;
            }
        }
        public IObservable<int> StreamCrashedEnemyCount
        {
            get
            {
                return _StreamCrashedEnemyCount;
            }
        }

        //  フェーズ
        ReactiveProperty<int> _StreamPhaseEnemyNum = new ReactiveProperty<int>();
        public int PhaseEnemyNum
        {
            get
            {
                return _StreamPhaseEnemyNum.Value;
            }
            set
            {
                _StreamPhaseEnemyNum.Value = value;
            }
        }
        public IObservable<int> StreamPhaseEnemyNum
        {
            get
            {
                return _StreamPhaseEnemyNum;
            }
        }

        /// <summary>
        /// This property has only a setter, so values are pushed to observers and never read back
        /// here.
        /// </summary>
        ReactiveProperty<float> _StreamWeaponGauge = new ReactiveProperty<float>();
        public float WeaponGauge
        {
            set
            {
                _StreamWeaponGauge.Value = value;
            }
        }
        public IObservable<float> StreamWeaponGauge
        {
            get
            {
                return _StreamWeaponGauge;
            }
        }

        /// <summary>
        /// Carries the sum of the rates kept in _BossId, and is set to 1 on Init.
        /// </summary>
        ReactiveProperty<float> _StreamBossVitality = new ReactiveProperty<float>();
        public IObservable<float> StreamBossVitality
        {
            get
            {
                return _StreamBossVitality;
            }
        }

        Subject<EquipData> _StreamEquip = new Subject<EquipData>();
        public IObservable<EquipData> StreamEquip
        {
            get
            {
                return _StreamEquip;
            }
        }

        /// <summary>
        /// Every emission passes the same _WeaponList instance, so subscribers hold a reference
        /// that later ApplyWeaponList calls change in place.
        /// </summary>
        Subject<List<WeaponParameter>> _StreamWeaponList = new Subject<List<WeaponParameter>>();
        public IObservable<List<WeaponParameter>> StreamWeaponList
        {
            get
            {
                return _StreamWeaponList;
            }
        }

        /// <summary>
        /// Taken from the last PhaseSkip value and reset to 0 on Init. AddScore uses it as the
        /// score to catch up to.
        /// </summary>
        CustomInteger _PhaseSkipScore = 0;
        Subject<DataLevelDesign.PhaseSkipData> _StreamPhaseSkip = new Subject<DataLevelDesign.PhaseSkipData>();
        public DataLevelDesign.PhaseSkipData PhaseSkip
        {
            set
            {
                // The handler in Start stores the Score of the emitted value in _PhaseSkipScore.
                _StreamPhaseSkip.OnNext(value);
            }
        }
        public IObservable<DataLevelDesign.PhaseSkipData> StreamPhaseSkip
        {
            get
            {
                return _StreamPhaseSkip;
            }
        }

        Subject<PhaseGauge.Data> _StreamPhaseGauge = new Subject<PhaseGauge.Data>();
        public PhaseGauge.Data PhaseGauge
        {
            set
            {
                // Start saves the CurrentPhaseIndex of each emitted value until the stage is
                // cleared, and SetSound uses it to choose the BGM.
                _StreamPhaseGauge.OnNext(value);
            }
        }
        public IObservable<PhaseGauge.Data> StreamPhaseGauge
        {
            get
            {
                return _StreamPhaseGauge;
            }
        }

        //  valiables
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        CustomInteger _LowestScore;
        /// <summary>
        /// At GameOver, ConfirmParameter raises the score to at least this value when it is set.
        /// </summary>
        public CustomInteger LowestScore
        {
            get
            {
                return _LowestScore;
            }
            set
            {
                _LowestScore = value;
            }
        }

        /// <summary>撃破したエネミーボーナス コイン</summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        CustomInteger _BonusEnemyCoin;
        public CustomInteger BonusEnemyCoin
        {
            get
            {
                return _BonusEnemyCoin;
            }
            set
            {
                _BonusEnemyCoin = value;
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        DataPlayer _DataPlayer;
        public DataPlayer DataPlayer
        {
            get
            {
                return _DataPlayer;
            }
            set
            {
                _DataPlayer = value;
            }
        }

        /// <summary>
        /// Holds one entry per occupied slot. The list is not kept in slot order until
        /// SaveWeaponData sorts it.
        /// </summary>
        private List<EquipData> _EquipData = new List<EquipData>();
        private List<WeaponParameter> _WeaponList = new List<WeaponParameter>();

        /// <summary>
        /// Holds pairs of boss id and vitality rate. The GameOver handler clears it.
        /// </summary>
        List<Utility.Param2<int, float>> _BossId = new List<Utility.Param2<int, float>>();

        void Awake()
        {
            _Id = GetComponent<IID>();

            SaveManager.GameData save = SaveManager.Instance.Game;
            _StreamScore.Value = 0;
            _StreamTotalCoin.Value = save.Coin;
            _StreamCoin.Value = 0;
            _PhaseSkipScore = 0;
            _StreamStageIndex.Value = save.ProgressStageIndex;

            // The slot is the weapon number's position in EquipWeaponNo. For example, [5, 2] gives
            // ApplyEquip(0, 5) and then ApplyEquip(1, 2). With a repeated number, IndexOf returns
            // the first position both times.
            save.EquipWeaponNo.ToList().ForEach(no =>
            {
                ApplyEquip(save.EquipWeaponNo.ToList().IndexOf(no), no);
            });
        }

        void Start()
        {
            SaveManager.GameData save = SaveManager.Instance.Game;
            // Shared by the closures below. It is set by StageClear and reset by Init. While it is
            // true, phase gauge updates do not overwrite the ProgressPhaseIndex that StageClear
            // set to 0.
            bool isClear = false;

            _StreamStatus
                .Where(s => s == GameStatus.Init)
                .Subscribe(_ =>
                {
                    Debug.Log("GameStatus Init");

                    _StreamScore.Value = 0;
                    _StreamCoin.Value = 0;
                    CrashedEnemyCount = 0;
                    _StreamBossVitality.Value = 1;
                    BonusEnemyCoin = 0;   //  撃破したエネミーボーナス
                    _PhaseSkipScore = 0;
                    isClear = false;
                });

            // The handler runs one frame after Play is sent.
            _StreamStatus
                .Where(s => s == GameStatus.Play)
                .DelayFrame(1)
                .Subscribe(_ =>
                {
                    Debug.Log("GameStatus Play");
                });

            // ConfirmParameter runs first, so coins and score are saved before the boss list is
            // cleared and the ads are swapped.
            _StreamStatus
                .Where(s => s == GameStatus.GameOver)
                .Subscribe(_ =>
                {
                    Debug.Log("GameStatus GameOver");

                    //  ゲーム終了
                    ConfirmParameter();

                    //  ボス情報クリア
                    _BossId.Clear();

                    //  バナー広告
                    Ad.AdBanner.Hide();
                    Ad.AdRectangle.Show();
                });

            _StreamStatus
                .Where(s => s == GameStatus.Retry)
                .DelayFrame(1)
                .Subscribe(_ =>
                {
                    Debug.Log("GameStatus Retry");
                    // save is the object captured in Start, so this reads ProgressStageIndex after
                    // any StageClear increment. For example, clearing stage index 3 stores 4, and
                    // Retry then emits 4. It emits 0 if the round wrapped. Init is sent next, so
                    // every Retry ends with an Init reset.
                    _StreamStageIndex.Value = save.ProgressStageIndex;
                    SendStatus(GameStatus.Init);

                    //  バナー広告
                    Ad.AdBanner.Show();
                    Ad.AdRectangle.Hide();
                });

            _StreamEvent
                .Where(x => x == GameEvent.StageClear)
                .Subscribe(_ =>
                {
                    //  ステージクリアしました

                    //  ステージを増やす
                    StageClear();
                    isClear = true;
                });

            //  フェーズスキップ
            StreamPhaseSkip
                .Subscribe(phase =>
                {
                    _PhaseSkipScore = phase.Score;
                });

            //  ボーナス進行を進める
            StreamPhaseGauge
                .Where(_ => !isClear)
                .Subscribe(phase =>
                {
                    save.ProgressPhaseIndex = phase.CurrentPhaseIndex;
                });

            //  装備の反映
            _EquipData.ForEach(equip =>
            {
                _StreamEquip.OnNext(equip);
            });

            //  武器リスト情報更新
            ApplyWeaponList();

            //  サウンド
            SetSound();

            // Sent only after every subscription, including those made in SetSound, so all Init
            // handlers receive it.
            _StreamStatus.OnNext(GameStatus.Init);

            //  開発者用
            SetDevelopment();

            //  バナー広告
            Ad.AdBanner.Show();
        }

        /// <summary>
        /// playBgm reads phaseData, which stays null until the first phase gauge value arrives. It
        /// only acts while isPlaying is true, which is set by Play and cleared by Init, StageClear
        /// and GameOver.
        /// </summary>
        void SetSound()
        {
            SaveManager save = SaveManager.Instance;
            SoundManager sound = SoundManager.Instance;

            if (sound == null)
            {
                return;
            }

            PhaseGauge.Data phaseData = null;

            //  bgm再生
            bool isPlaying = false;
            UnityAction playBgm = () =>
            {
                if (!isPlaying)
                {
                    return;
                }

                // BossPhaseIndex needs at least two entries. For example, with [4, 9], phases 0 to
                // 3 play FirstHalf, 4 plays Boss1, 5 to 8 play LatterHalf, and 9 onward play
                // Boss2.
                if (phaseData.CurrentPhaseIndex < phaseData.BossPhaseIndex[0])
                {
                    SoundManager.Instance.PlayBgm(SoundManager.Bgm.FirstHalf);
                }
                else if (phaseData.CurrentPhaseIndex == phaseData.BossPhaseIndex[0])
                {
                    SoundManager.Instance.PlayBgm(SoundManager.Bgm.Boss1);
                }
                else if (phaseData.CurrentPhaseIndex < phaseData.BossPhaseIndex[1])
                {
                    SoundManager.Instance.PlayBgm(SoundManager.Bgm.LatterHalf);
                }
                else
                {
                    SoundManager.Instance.PlayBgm(SoundManager.Bgm.Boss2);
                }
            };
            //  bgmストップ_初回 (チュートリアル時は鳴らさん)
            _StreamStatus
                .Where(s => s == GameStatus.Init)
                .Where(_ => save.Game.ScenarioFlag.EventNo == 0)
                .Subscribe(_ =>
                {
                    sound.StopBgm(SoundManager.Bgm.None, 1);
                    isPlaying = false;
                });
            _StreamEvent
                .Where(x => x == GameEvent.StageClear)
                .Subscribe(_ =>
                {
                    sound.StopBgm(SoundManager.Bgm.None, 1f);
                    isPlaying = false;
                });
            //  bgmメニュー
            _StreamStatus
                .Where(s => s == GameStatus.GameOver)
                .Where(_ => isPlaying)
                .Subscribe(_ =>
                {
                    sound.PlayBgm(SoundManager.Bgm.Menu, 6);
                    isPlaying = false;
                });
            //  bgmセットとbgm再生
            _StreamStatus
                .Where(s => s == GameStatus.Play)
                .Subscribe(_ =>
                {
                    // The flag must be set before playBgm runs, or the call returns early.
                    isPlaying = true;
                    playBgm();
                });
            //  bgmメニュー_末尾
            _StreamEvent
                .Where(x => x == GameEvent.StageClearEventFinished)
                .Subscribe(_ =>
                {
                    sound.PlayBgm(SoundManager.Bgm.Menu, 1f);
                });

            //  フェーズ状態
            StreamPhaseGauge
                .Subscribe(phase =>
                {
                    phaseData = phase;
                    playBgm();
                });
        }

        public void SendStatus(GameStatus status)
        {
            _StreamStatus.OnNext(status);
        }

        public void SendEvent(GameEvent ev)
        {
            _StreamEvent.OnNext(ev);
        }

        /// <summary>
        /// For example, with a score of 250, a ScoreToCoinRate of 2 and BonusEnemyCoin of 30, coin
        /// is max(500, 1) + 30 = 530, added to both the round and total coins. A zero score still
        /// yields at least 1 coin before the bonus. PlayCount and PresentInterval each go up by
        /// one, and the round score is added to the saved Score before saving.
        /// </summary>
        void ConfirmParameter()
        {
            SaveManager.GameData save = SaveManager.Instance.Game;
            save.PlayCount++;
            if (LowestScore != null)
            {
                _StreamScore.Value = CustomInteger.Max(_StreamScore.Value, LowestScore);
            }
            if (_Asset != null)
            {
                CustomInteger coin = CustomInteger.Max(_StreamScore.Value * _Asset.ScoreToCoinRate, 1);
                coin += BonusEnemyCoin;
                _StreamCoin.Value += coin;
                _StreamTotalCoin.Value += coin;
            }
            save.Coin = _StreamTotalCoin.Value;
            save.Score += _StreamScore.Value;
            save.PresentInterval += 1;
            SaveManager.Instance.Save();
        }

        /// <summary>
        /// Adds to both the round and total coins but does not save. The total reaches save.Coin at
        /// the next ConfirmParameter, CalcPresent or SaveWeaponData.
        /// </summary>
        public void CalcTutorialBonus()
        {
            _StreamCoin.Value += _Asset.TutorialCoin;
            _StreamTotalCoin.Value += _Asset.TutorialCoin;
        }

        /// <summary>プレゼント交換か</summary>
        public bool IsPresent
        {
            get
            {
                // The counter rises by one per GameOver and is reset by CalcPresent. With an
                // interval of 3, this is true after the third game over. It is also true while the
                // counter is 0.
                return SaveManager.Instance.Game.PresentInterval % _Asset.PresentInterval == 0;
            }
        }

        /// <summary>プレゼント交換で得れるコイン</summary>
        public CustomInteger GetPresentCoin
        {
            get
            {
                // Gives the extra coins beyond the ones already earned. For example, with a ratio
                // of 3 and 530 round coins, the result is 1060, so the round pays three times in
                // total.
                return _StreamCoin.Value * (_Asset.PresentCoinRatio - 1);
            }
        }

        /// <summary>
        /// Adds the present coins to the total, saves that total, and restarts the present counter.
        /// </summary>
        public void CalcPresent()
        {
            _StreamTotalCoin.Value += GetPresentCoin;
            SaveManager.Instance.Game.Coin = _StreamTotalCoin.Value;
            SaveManager.Instance.Game.PresentInterval = 0;
            SaveManager.Instance.Save();
        }

        public void AddScore(CustomInteger score)
        {
            // While the running score is below the phase-skip score, the added amount is replaced
            // by the gap to the skip score, capped at one PhaseSkipScoreCorrectionNum-th of the skip
            // score. That setting must be non-zero.
            if ((_StreamScore.Value + score) < _PhaseSkipScore)
            {
                // For example, with a skip score of 1000 and a divisor of 4, adding 10 to a score
                // of 0 adds min(1000, 250) = 250 instead. Each later addition adds at most 250,
                // and the last gap is exactly what remains. Once score plus the addition reaches
                // 1000, the raw amount is added.
                score = CustomInteger.Min(_PhaseSkipScore - _StreamScore.Value, _PhaseSkipScore / _Asset.PhaseSkipScoreCorrectionNum);
            }

            _StreamScore.Value += score;
        }

        /// <summary>
        /// round and stage are read before the progress changes, so the analytics labels name the
        /// stage just cleared. round is ProgressRound plus one.
        /// </summary>
        void StageClear()
        {
            if (_AssetLevelDesign == null)
            {
                return;
            }

            SaveManager.GameData save = SaveManager.Instance.Game;
            int round = save.ProgressRound + 1;
            int stage = save.ProgressStageNo;

            //  ステージ更新
            save.ProgressStageIndex += 1;
            // For example, with 5 stages, index 4 becomes 5, which reaches the count, so the round
            // goes up and the index wraps to 0.
            if (save.ProgressStageIndex >= _AssetLevelDesign.LevelDesign.Count)
            {
                save.ProgressRound += 1;
                save.ProgressStageIndex = 0;
            }
            save.ProgressPhaseIndex = 0;
            // Assigned after the index update, so it takes the ProgressStageNo of the new
            // position.
            save.ScenarioFlag.EventNo = save.ProgressStageNo;

            SaveManager.Instance.Save();


            //  イベント計測
            try
            {
                if (round == 1 && stage == 1)
                {
                    BaseTenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
                    instance.SendEvent("stage1_clear");//1週目ステージ1クリア時
                }
                Analytics.SendEvent("Game", "StageClear", string.Format("R{0}_Stage{1}", round, stage));

                // Takes the highest level among equipped weapons. If no saved weapon is equipped,
                // Max throws on the empty sequence and the ClearLv event is skipped.
                ulong lv = save.WeaponList
                    .Where(x => save.EquipWeaponNo.Any(y => x.No == y))
                    .Max(x => x.Lv);
                Analytics.SendEvent("ClearLv", string.Format("R{0}_Stage{1}", round, stage), (long)lv);
            }
            catch
            {
            }
        }

        /// <summary>ボスの強さの割合</summary>
        public bool SetBossVitalityRate(int id, float rate, bool update = true)
        {
            // When update is true, an existing id has its rate replaced and a new id is appended.
            // When update is false, the id is removed, and removing an absent id changes nothing.
            if (update)
            {
                if (_BossId.Any(x => x.Param0 == id))
                {
                    _BossId
                        .Where(x => x.Param0 == id)
                        .First()
                        .Param1 = rate;
                }
                else
                {
                    _BossId.Add(new Utility.Param2<int, float>(id, rate));
                }
            }
            else
            {
                _BossId.Remove(_BossId
                        .Where(x => x.Param0 == id)
                        .FirstOrDefault());
            }

            if (_BossId.Count > 0)
            {
                // For example, boss 1 at 0.5 and boss 2 at 0.3 emit 0.8. Removing boss 1 emits
                // 0.3. Removing boss 2 then leaves the list empty, so nothing is emitted and the
                // stream keeps 0.3.
                _StreamBossVitality.Value = _BossId.Sum(x => x.Param1);
            }
            // Returns true once no boss is tracked.
            return _BossId.Count <= 0;
        }

        /// <summary>装備と武器リストの保存</summary>
        public void SaveWeaponData()
        {
            SaveManager.GameData save = SaveManager.Instance.Game;
            // Sorting by slot makes a weapon's position in EquipWeaponNo match its slot, which is
            // how Awake reads it back. For example, slot 1 with weapon 7 and slot 0 with weapon 3
            // give [3, 7]. Slots 0 and 2 would reload as 0 and 1.
            _EquipData.Sort((EquipData a, EquipData b) => { return a.Slot - b.Slot; });
            save.EquipWeaponNo.Clear();
            _EquipData.ForEach(x =>
            {
                save.EquipWeaponNo.Add(x.WeaponParameter.Weapon.No);
            });
            // The coins spent on level-ups are kept with the levels.
            save.Coin = _StreamTotalCoin.Value;

            SaveManager.Instance.Save();
        }

        /// <summary>開発者に必用な情報</summary>
        void SetDevelopment()
        {
        }

        /// <summary>装備の適用</summary>
        public bool ApplyEquip(int slot, int weaponNo)
        {
            //  入れ替わる
            if (_EquipData.Any(data => data.WeaponParameter.Weapon.No == weaponNo && data.Slot != slot))
            {
                var dist = _EquipData
                    .Where(data => data.WeaponParameter.Weapon.No == weaponNo)
                    .FirstOrDefault();
                var now = _EquipData
                    .Where(data => data.Slot == slot)
                    .FirstOrDefault();

                if (dist == null || now == null)
                {
                    return false;
                }

                //  位置入れ替え
                int tmp = dist.Slot;
                dist.Slot = slot;
                now.Slot = tmp;

                //  通知
                _StreamEquip.OnNext(dist);
                _StreamEquip.OnNext(now);
            }
            else
            {
                // Reached when the weapon is in no other slot, including when it is already in
                // this slot. That case rebuilds its parameter at the current saved level, which is
                // how level changes reach equipped weapons.
                SaveManager.WeaponData data = SaveManager.Instance.GetWeaponData(weaponNo);
                EquipData equip = _EquipData.Where(x => x.Slot == slot).FirstOrDefault();

                //  装備情報を作る
                if (equip == null)
                {
                    equip = new EquipData();
                    equip.Slot = slot;
                    _EquipData.Add(equip);
                }

                //  データ
                if (data != null)
                {
                    equip.WeaponParameter = WeaponManager.GetWeaponData(data.No, data.Lv);
                }
                else
                {
                    // When there is no saved data for the weapon, the slot entry is dropped but
                    // still emitted with a null parameter, so observers see the slot emptied.
                    _EquipData.Remove(equip);
                    equip.WeaponParameter = null;
                }

                //  通知
                _StreamEquip.OnNext(equip);
            }

            return true;
        }

        /// <summary>武器リスト情報取得</summary>
        public void ApplyWeaponList(int weaponNo = -1)
        {
            // A negative number rebuilds the whole list from save data, skipping weapons for which
            // WeaponManager returns null. Otherwise only the matching entry is replaced. A number
            // not in the list gives index -1, so nothing is replaced, but the list is still
            // emitted.
            if (weaponNo < 0)
            {
                _WeaponList.Clear();
                SaveManager.Instance.Game.WeaponList.ToList().ForEach(weapon =>
                {
                    var data = WeaponManager.GetWeaponData(weapon.No, weapon.Lv);
                    if (data != null)
                    {
                        _WeaponList.Add(data);
                    }
                });
            }
            else
            {
                int index = _WeaponList.IndexOf(_WeaponList
                    .Where(weapon => weapon.Weapon.No == weaponNo)
                    .FirstOrDefault());

                if (0 <= index && index < _WeaponList.Count)
                {
                    SaveManager.WeaponData data = SaveManager.Instance.GetWeaponData(weaponNo);
                    _WeaponList[index] = WeaponManager.GetWeaponData(data.No, data.Lv);
                }
            }

            _StreamWeaponList.OnNext(_WeaponList);
        }

        /// <summary>武器の強化</summary>
        public bool EnhancementWeapon(WeaponParameter weapon, ulong addLv, CustomInteger cost)
        {
            // Checks run in order: enough coins, a non-zero increase, existing save data, and room
            // below ulong.MaxValue. Any failure returns false with nothing changed. For example,
            // at Lv 10 with addLv 5, cost 100 and 150 coins, the weapon becomes Lv 15 and 50 coins
            // remain.
            if (_StreamTotalCoin.Value < cost)
            {
                return false;
            }
            if(addLv == 0)
            {
                return false;
            }
            SaveManager.WeaponData data = SaveManager.Instance.GetWeaponData(weapon.Weapon.No);
            if (data == null)
            {
                return false;
            }

            if (data.Lv >= ulong.MaxValue - addLv)
            {
                return false;
            }

            //  武器レベルを更新
            data.Lv += addLv;

            //  料金消費
            _StreamTotalCoin.Value = CustomInteger.Max(0, _StreamTotalCoin.Value - cost);

            //  武器情報を取得
            ApplyWeaponList(data.No);

            //  武器が装備中だったら反映
            EquipData equip = _EquipData.Where(e => e.WeaponParameter.Weapon.No == data.No).FirstOrDefault();
            if (equip != null)
            {
                ApplyEquip(equip.Slot, equip.WeaponParameter.Weapon.No);
            }

            //  セーブしない　戦いごとに
            return true;
        }

        /// <summary>
        /// Sets an absolute level without spending coins or checking bounds, then refreshes the
        /// weapon list and any equipped slot the same way EnhancementWeapon does.
        /// </summary>
        public void UpdateWeaponLv(WeaponParameter weapon, ulong lv)
        {
            SaveManager.WeaponData data = SaveManager.Instance.GetWeaponData(weapon.Weapon.No);
            if(data == null)
            {
                return;
            }

            data.Lv = lv;

            //  武器情報を取得
            ApplyWeaponList(data.No);

            //  武器が装備中だったら反映
            EquipData equip = _EquipData.Where(e => e.WeaponParameter.Weapon.No == data.No).FirstOrDefault();
            if (equip != null)
            {
                ApplyEquip(equip.Slot, equip.WeaponParameter.Weapon.No);
            }

            //  セーブしない　戦いごとに
            return;
        }
    }
}
