/*
 * Pulses a child named Body: every _Interval, through IntervalAction, it scales Body up to
 * _MaxSize and then back to the scale recorded in Awake. StartAction resets that scale before
 * starting; FinishAction, which ActionEventDisappear calls, clears the repeat and cancels Body's
 * tweens.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    public class ActionScaleHeartbeats : UnityGame.Utility.ActionBase, IActionEnemy
    {
        [SerializeField]
        private float _MaxSize = 1.1f;
        [SerializeField]
        private float _ScaleUpSec = 0.1f;
        [SerializeField]
        private float _ScaleDownSec = 0.2f;
        [SerializeField]
        private float _Interval = 0.2f;

        private GameObject _Body;
        private Vector3 _DefaultScale;

        void Awake()
        {
            _Body = this.gameObject.FindObject("Body");
            _DefaultScale = _Body.transform.localScale;
        }

        public void StartAction()
        {
            _Body.transform.localScale = _DefaultScale;
            // _MaxSize is an absolute uniform scale, not a multiple of the default scale.
            IntervalAction(_Interval, () => { LeanTween.scale(_Body, Vector3.one * _MaxSize, _ScaleUpSec).setOnComplete(() => LeanTween.scale(_Body, _DefaultScale, _ScaleDownSec)); }, false);
        }

        public void FinishAction()
        {
            SetNothing();
            LeanTween.cancel(_Body);
        }
    }
}
