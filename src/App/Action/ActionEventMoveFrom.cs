/*
 * Slides the object into its resting local position: Awake records that position, ActionStart
 * snaps back to it, and OnEvent jumps away by _Offset and then tweens home over _AppearSec after
 * _AppearDelay seconds.
 */
using UnityEngine;

namespace UnityGame.App.Action
{
    public class ActionEventMoveFrom : ActionEventBase
    {
        [SerializeField]
        private Vector2 _Offset = Vector2.zero;
        [SerializeField]
        private float _AppearSec = 0.3f;
        [SerializeField]
        private float _AppearDelay = 1.0f;

        private Vector3 _DefaultPos;

        void Awake()
        {
            _DefaultPos = transform.localPosition;
        }

        protected override void ActionStart()
        {
            base.ActionStart();
            transform.localPosition = _DefaultPos;
        }

        protected override void OnEvent()
        {
            // The offset follows the local rotation: (0, 2) under a 90° z turn becomes (-2, 0).
            transform.localPosition += transform.localRotation * _Offset;
            LeanTween.moveLocal(gameObject, _DefaultPos, _AppearSec).setDelay(_AppearDelay);
        }
    }
}
