/*
 * Fades the object out when its event fires: all child SpriteRenderers are tweened to zero alpha
 * over _Sec seconds, then child IActionEnemy actions are finished and the collider cached in Awake
 * is disabled. ActionStart restores alpha 1 and the collider so the object can run again.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityGame.App;
using UnityGame.Core;

namespace UnityGame.App.Action
{
    public class ActionEventDisappear : ActionEventBase
    {
        [SerializeField]
        private float _Sec = 1.0f;

        Collider2D _Collider;

        void Awake()
        {
            _Collider = GetComponent<Collider2D>();
        }

        protected override void ActionStart()
        {
            base.ActionStart();
            GetComponentsInChildren<SpriteRenderer>().ToList().ForEach(sprite => sprite.SetColorA(1.0f));
            _Collider.enabled = true;
        }

        protected override void OnEvent()
        {
            var sprites = GetComponentsInChildren<SpriteRenderer>().ToList();
            // With no sprites no tween starts, so the collider stays enabled and child actions
            // keep running.
            if (sprites.Count > 0)
            {
                // Starts from the first sprite's alpha; _UniqueId holds the tween id until
                // completion resets it to -1.
                _UniqueId = LeanTween.value(sprites[0].color.a, 0.0f, _Sec)
                    .setOnUpdate(
                    (float a) => sprites.ForEach(sprite => sprite.SetColorA(a)))
                    .setOnComplete(
                    () =>
                    {
                        _UniqueId = -1;
                        GetComponentsInChildren<IActionEnemy>().ToList().ForEach(act => act.FinishAction());
                        _Collider.enabled = false;
                    })
                    .uniqueId;
            }
        }
    }
}
