/*
 * Base for enemy units: it looks up fixed stats from a DataEnemy entry scaled by game rates,
 * applies damage with per-hit-ID deduplication, handles death (score, kill counter, effect,
 * sound), and counts enemies of all-kill phases. Activated computes stats once per activation
 * cycle, and PreInvalidation clears the flags so the next activation recomputes them and re-reads
 * the data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App
{
    public abstract class UnitEnemyBase : UnitBase, IDeliveryDamage, IDeliveryEnemyParameter
    {
        [SerializeField]
        protected int _DataNo = 1;

        protected GameObject _Body;
        protected Rigidbody2D _Rigid;
        protected CustomInteger _Vitality;
        protected CustomInteger _VitalityMax;
        protected CustomInteger _Score;
        protected List<int> _HitIDs = new List<int>();
        private bool _IsDivisionType;
        /// <summary>
        /// -1 means _DataNo is used; SetDataEnemy overrides it until PreInvalidation resets it.
        /// </summary>
        private int _DataNoEx = -1;
        private bool _IsSetupValue;
        private bool _IsPhaseEnemy;

        /// <summary>
        /// Yields null when _Asset is not a DataEnemy or no entry has the chosen No; for example,
        /// after SetDataEnemy(3) the lookup uses No 3 instead of _DataNo.
        /// </summary>
        protected EnemyData _Data
        {
            get
            {
                return (_Asset as DataEnemy)?.EnemyList
                                           .Where(d => d.No == (_DataNoEx >= 0 ? _DataNoEx : _DataNo))
                                           .FirstOrDefault();
            }
        }

        public float VitalityRate
        {
            get
            {
                return CustomInteger.Rate(_Vitality, _VitalityMax);
            }
        }
        public bool IsDivisionType
        {
            get
            {
                return _IsDivisionType;
            }
            set
            {
                _IsDivisionType = value;
            }
        }
        public CustomInteger VitalityMax { get { return _VitalityMax; } }
        public CustomInteger Score { get { return _Score; } }
        public bool IsDead
        {
            get
            {
                return _Vitality <= 0;
            }
        }
        public int Id { get { return _Id; } }

        protected virtual void Awake()
        {
            _Rigid = GetComponent<Rigidbody2D>();
            _Body = transform.Find("Body")?.gameObject;
            // Falls back to FindObject when Body is not a direct child.
            _Body = _Body ?? gameObject.FindObject("Body");
        }

        protected override void Setup()
        {
            _ActionGameOver = () =>
            {
                Dissapear(true);
            };
        }

        protected override void Activated()
        {
            base.Activated();
            // Division-type enemies start with physics simulation off.
            _Rigid.simulated = !IsDivisionType;
            SetFixedParameter();
            _HitIDs.Clear();
            // Counted as a live enemy of an all-kill phase until it is invalidated.
            if (_IsPhaseEnemy = GameController.Instance.IsAllKillPhase) GameController.Instance.PhaseEnemyNum++;
            var sprite = _Body?.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                // The body sprite starts fully transparent on every activation.
                sprite.SetColorA(0);
            }
        }

        protected void Dissapear(bool immediate = false)
        {
            _Rigid.simulated = false;
            IsDivisionType = false;

            // StartCoroutine needs an active object, so an inactive enemy only gets its physics
            // turned off here.
            if (gameObject.activeSelf && gameObject.activeInHierarchy)
            {
                if (immediate)
                {
                    Invalidation();
                }
                else
                {
                    StartCoroutine(SafeInvalidation());
                }
            }
        }

        private void SetFixedParameter()
        {
            var game = GameController.Instance;
            if (!_IsSetupValue)
            {
                // Runs once per activation cycle; for example, an EnemyVitilityRate of 2 and a
                // data Vitality of 50 set both current and max vitality to 100.
                _VitalityMax = _Vitality = game.EnemyVitilityRate * _Data.Vitality;
                _Score = game.EnemyScoreRate * _Data.Score;
                _IsSetupValue = true;
            }
        }

        IEnumerator SafeInvalidation()
        {
            yield return new WaitForEndOfFrame();
            Invalidation();
        }

        #region IDeliveryDamage

        public CustomInteger OnDamage(DamageParameter param)
        {
            return ApplyDamage(param);
        }

        protected virtual CustomInteger ApplyDamage(DamageParameter param)
        {
            // An already dead enemy absorbs nothing and returns the whole damage as leftover, just
            // as a repeated hit does.
            if (_Vitality <= 0)
            {
                return param.Damage;
            }
            if (_HitIDs.Any(id => id == param.HitID))
            {
                // 同じ攻撃で再度ヒットしたらなにもしない.
                return param.Damage;
            }

            _HitIDs.Add(param.HitID);
            // Damage is capped at the remaining vitality and the excess is returned; with vitality
            // 30 and damage 50, vitality reaches 0 and 20 is returned.
            var damage = CustomInteger.Min(_Vitality, param.Damage);
            _Vitality -= damage;

            if (_Vitality <= 0)
            {
                _Vitality = 0;
                // Not immediate, so Invalidation waits until the end of the frame.
                Dissapear();
                GameController.Instance.AddScore(_Score);
                GameController.Instance.CrashedEnemyCount += 1;
                EffectManager.Instance?.Activate(EffectType.Kill, _Body ? _Body.transform.position : transform.position, null);
                SoundManager.Instance?.PlaySe(SoundManager.Se.EnemyDie);
            }
            else
            {
                EffectManager.Instance?.Activate(EffectType.HitMark, param.HitPos, null);
            }

            // Runs after both lethal and non-lethal hits, but not for ignored ones.
            NotifyDamage();

            return param.Damage - damage;
        }

        protected virtual void NotifyDamage()
        {

        }

        #endregion

        protected override void PreInvalidation()
        {
            base.PreInvalidation();
            // _IsPhaseEnemy makes sure the count is decremented only for enemies that incremented
            // it, and only once.
            if (_IsPhaseEnemy) GameController.Instance.PhaseEnemyNum--;
            _IsPhaseEnemy = false;
            _Rigid.simulated = false;
            IsDivisionType = false;
            _DataNoEx = -1;
            _IsSetupValue = false;

            // Cancels tweens on both the root and the body so none keep running into the next
            // activation.
            LeanTween.cancel(gameObject);
            if (_Body != null)
            {
                LeanTween.cancel(_Body);
            }
        }

        #region IDeliveryEnemyParameter

        public EnemyParameter GetEnemyParameter(bool isUseExParameter = false)
        {
            // The extra rates apply only when requested; for example, a VitalityMax of 100 with
            // ShellVitalityRate 0.5 and ShellVitalityRateEx 2 gives 100.
            var rateVit = isUseExParameter ? _Data.ShellVitalityRateEx : 1.0f;
            var rateSco = isUseExParameter ? _Data.ShellScoreRateEx : 1.0f;
            // Ensures the stats exist even if this is called before Activated.
            SetFixedParameter();

            return new EnemyParameter
            {
                Vitality = _VitalityMax * _Data.ShellVitalityRate * rateVit,
                Score = _Score * _Data.ShellScoreRate * rateSco,
            };
        }

        #endregion

        public void SetDataEnemy(int no)
        {
            _DataNoEx = no;
        }
    }
}
