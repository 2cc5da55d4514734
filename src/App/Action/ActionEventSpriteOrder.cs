/*
 * Sets the sprite's sorting order to a fixed value when the trigger fires. Awake records the
 * starting order and ActionStart restores it, so each run begins from the original order rather
 * than the last one set.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.Action
{
    public class ActionEventSpriteOrder : ActionEventBase
    {
        private SpriteRenderer _Sprite;
        private int _DefaultOrderInLayer;

        [SerializeField]
        private int    _OrderInLayer = 0;

        private void Awake()
        {
            _Sprite = gameObject.GetSpriteRenderer();
            _DefaultOrderInLayer = _Sprite.sortingOrder;
        }

        protected override void ActionStart()
        {
            base.ActionStart();

            _Sprite.sortingOrder = _DefaultOrderInLayer;
        }

        protected override void OnEvent()
        {
            _Sprite.sortingOrder = _OrderInLayer;
        }
    }
}
