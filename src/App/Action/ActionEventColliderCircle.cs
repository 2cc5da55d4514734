/*
 * When the trigger fires, this edits the object's CircleCollider2D. Offset and radius are each
 * applied only when their flag is set, and nothing happens without such a collider.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.Action
{
    public class ActionEventColliderCircle : ActionEventBase
    {
        [SerializeField]
        private bool    _IsOffset = false;

        [SerializeField]
        private Vector2 _Offset  = Vector2.zero;

        [SerializeField]
        private bool    _IsRadius = false;

        [SerializeField]
        private float   _Radius = 0;

        protected override void OnEvent()
        {
            var collider = GetComponent<CircleCollider2D>();
            if (collider)
            {
                if (_IsOffset)
                {
                    collider.offset = _Offset;
                }
                if (_IsRadius)
                {
                    collider.radius = _Radius;
                }
            }
        }
    }
}
