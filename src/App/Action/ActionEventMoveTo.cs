/*
 * Tweens the object by a fixed offset when the trigger fires, starting each run from the local
 * position recorded in Awake.
 */
using UnityEngine;

namespace UnityGame.App.Action
{
    public class ActionEventMoveTo : ActionEventBase
    {
        private Vector3 _DefaultLocalPos;

        [SerializeField]
        private Vector2 _Offset  = Vector2.zero;

        [SerializeField]
        private float   _Sec = 0.3f;

        [SerializeField]
        private float   _Delay = 0.0f;

        private void Awake()
        {
            _DefaultLocalPos = transform.localPosition;
        }

        protected override void ActionStart()
        {
            base.ActionStart();

            transform.localPosition = _DefaultLocalPos;
        }

        protected override void OnEvent()
        {
            // The offset is turned by the local rotation, so with a 90° z rotation an offset of
            // (1, 0) moves the object by (0, 1).
            LeanTween.moveLocal(gameObject, transform.localPosition + transform.localRotation * _Offset, _Sec).setDelay(_Delay);
        }
    }
}
