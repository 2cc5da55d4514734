/*
 * Coordinates the IAction components on this object. StartAction wraps each one in a status
 * record, starts one right away, and then switches actions as the stream boss vitality rate drops
 * past each action's threshold. A record moves only from Idol to Running to Done, so a finished
 * action is never restarted. FinishAction tears everything down and restores the transform saved
 * in Awake.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace UnityGame.App.Action
{
    public class ActionDirector : UnityGame.Utility.ActionBase, IActionEnemy, IActionDirector
    {
        /// <summary>
        /// Tracks one action's lifecycle; the status still advances when Action is null.
        /// </summary>
        class ActionData
        {
            public enum StatusType
            {
                Idol,
                Running,
                Done,
            }

            public IAction Action { get; set; }
            public StatusType Status { get; set; } = StatusType.Idol;

            public void StartAction()
            {
                if (Action != null)
                {
                    Action.StartAction();
                }
                Status = StatusType.Running;
            }

            public void FinishAction()
            {
                if (Action != null)
                {
                    Action.FinishAction();
                }
                Status = StatusType.Done;
            }
        }

        /// <summary>
        /// Filled by StartAction in GetComponents order, and that order decides ties between
        /// candidates.
        /// </summary>
        private List<ActionData> _Actiones = new List<ActionData>();
        private IDisposable _DisposableStreamBossVitality;
        /// <summary>
        /// Awake saves the local position and the world rotation; FinishAction restores them only
        /// on objects without UnitEnemyBase.
        /// </summary>
        private Vector3 _DefaultPos;
        private Quaternion _DefaultAngle;

        #region MonoBehavior

        void Awake()
        {
            _DefaultPos = transform.localPosition;
            _DefaultAngle = transform.rotation;
        }

        #endregion

        #region 外部定義

        public void StartAction()
        {
            GetComponents<IAction>().ToList().ForEach(act =>
            {
                _Actiones.Add(new ActionData
                {
                    Action = act
                });
            });

            // A lone action starts whatever its start condition is.
            if (_Actiones.Count == 1)
            {
                _Actiones.FirstOrDefault()?.StartAction();
            }
            else
            {
                // Only the first Immediate action starts; if none matches, no action runs, and
                // because a switch needs a running action, none starts later either.
                var act = _Actiones.Where(data => data.Action.GetConditionData()?.Type == ActionConditionData.StartType.Immediate).FirstOrDefault();
                act?.StartAction();

                var vitalityRate = GameController.Instance.StreamBossVitality;
                // Skip(1) ignores the first value the stream delivers, so only later vitality
                // changes trigger switches.
                _DisposableStreamBossVitality = vitalityRate.Skip(1).Subscribe(rate =>
                {
                    // Picks the first idle VitalityRate action in list order whose threshold is at
                    // or above the new rate; with thresholds 0.5 then 0.3 and a rate of 0.4, the
                    // 0.5 action is chosen.
                    var hit = _Actiones.Where(data => data.Status == ActionData.StatusType.Idol)
                                       .Select(data => new
                                       {
                                           Data = data,
                                           Condition = data.Action.GetConditionData()
                                       })
                                       .Where(data => data.Condition?.Type == ActionConditionData.StartType.VitalityRate)
                                       .Where(data => rate <= data.Condition.Value)
                                       .Select(data => data.Data)
                                       .FirstOrDefault();
                    if (hit != null)
                    {
                        var runnig = _Actiones.Where(data => data.Status == ActionData.StatusType.Running)
                                              .FirstOrDefault();
                        if (runnig != null)
                        {
                            // The switch is tried once right away; if the running action cannot
                            // change yet, the closure stays pending in _Update, and a later
                            // qualifying vitality change may replace it.
                            _Update = () =>
                            {
                                if (runnig.Action.CanChangeAction())
                                {
                                    runnig.FinishAction();
                                    hit.StartAction();
                                    SetNothing();
                                }
                            };
                            _Update.Invoke();
                        }
                    }
                });
            }
        }

        public void FinishAction()
        {
            _Actiones.ForEach(act =>
            {
                DestroyImmediate(act.Action as Component);
            });
            _Actiones.Clear();
            // Disposing here, and dropping a pending switch, stops any switch from firing after the
            // actions are destroyed.
            _DisposableStreamBossVitality?.Dispose();
            _DisposableStreamBossVitality = null;
            SetNothing();
            // Objects with UnitEnemyBase keep the position their actions left them in.
            if (GetComponent<UnitEnemyBase>() == null)
            {
                transform.localPosition = _DefaultPos;
                transform.rotation = _DefaultAngle;
            }
            // DestroyImmediate has already removed the listed components, so this pass removes
            // only IAction components that were never in the list.
            GetComponents<IAction>().ToList().ForEach(comp =>
            {
                DestroyImmediate(comp as Component);
            });
        }

        /// <summary>
        /// The death action of a group member's shooter (UnitEnemyGroup): its actions end as in FinishAction.
        /// </summary>
        public void DeadAction()
        {
            FinishAction();
        }
        #endregion
    }
}
