/*
 * On its event, fades every SpriteRenderer under this object from the first sprite's current alpha
 * to _Alpha over _Sec seconds. Nothing happens when there are no sprites.
 */
using System.Linq; 
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.Action
{
    public class ActionEventAlpha : App.Action.ActionEventBase
    {
        [SerializeField]
        private float _Alpha = 0.0f;
        [SerializeField]
        private float _Sec = 1.0f;

        protected override void OnEvent()
        {
            var sprites = GetComponentsInChildren<SpriteRenderer>().ToList();
            if (sprites.Count > 0)
            {
                _UniqueId = LeanTween.value(sprites[0].color.a, _Alpha, _Sec)
                    .setOnUpdate((float a) => {
                        sprites.ForEach(sprite => sprite.SetColorA(a));
                    })
                    .setOnComplete(() => {
                        // Resetting to -1 marks that this event's tween is no longer running.
                        _UniqueId = -1;
                    }).uniqueId;
            }
        }
    }
}
