/*
 * Runs a one-off reaction, OnEvent, when an inspector-chosen trigger fires. The trigger is either
 * a shot reported by an IObservableShot on the same object, or the parent EnemyProvider's vitality
 * dropping to a threshold. StartAction calls the ActionStart hook and then arms the trigger.
 * FinishAction calls ActionFinish, removes both triggers and cancels LeanTween tweens, so
 * subclasses reset state in ActionStart and animate in OnEvent.
 */
using System;
using UniRx;
using UnityEngine;

namespace UnityGame.App.Action
{
    public abstract class ActionEventBase : UnityGame.Utility.ActionBase, IActionEnemy
    {
        [SerializeField]
        protected ActionEventType _ActionEventType = ActionEventType.Shot;

        [SerializeField]
        [Range(0, 1.0f)]
        protected float _VitalityRate = 0;

        protected int   _UniqueId = -1;
        private IDisposable _Disposable;

        public enum ActionEventType
        {
            Shot,
            VitalityRate,
        }

        public void StartAction()
        {
            ActionStart();

            switch (_ActionEventType)
            {
            case ActionEventType.Shot:
                SetupShot();
                break;

            case ActionEventType.VitalityRate:
                SetupVitalityRate();
                break;
            }
        }

        public void FinishAction()
        {
            ActionFinish();
            SetNothing();
            _Disposable?.Dispose();
            _Disposable = null;

            LeanTween.cancel(_UniqueId);
            LeanTween.cancel(gameObject);
            _UniqueId = -1;
        }

        private void SetupShot()
        {
            // Without an IObservableShot on this object the subscription is null and the shot
            // trigger never fires.
            _Disposable = GetComponent<IObservableShot>()?.OnShot().Subscribe(_ =>
                {
                    OnEvent();
                });
        }

        private void SetupVitalityRate()
        {
            var prov = GetComponentInParent<EnemyProvider>();
            _Update = () =>
                {
                    // Uses <=, so a threshold of 0.25 fires once vitality is 0.25 or lower.
                    if (prov.VitalityRate <= _VitalityRate)
                    {
                        SetNothing();
                        OnEvent();
                    }
                };
        }

        protected abstract void OnEvent();

        protected virtual void ActionStart()
        {
        }

        protected virtual void ActionFinish()
        {
        }
    }
}
