/*
 * Slides a UI element in from MoveDistance to the right of its layout position each time it is
 * shown. Start records the resting anchored position and plays the first slide. OnEnable replays
 * the slide only once that position is known, and OnDisable cancels it.
 */
namespace UnityGame.App.Anim
{
    using UnityEngine;
    using UnityGame.Core;

    public class SideContent : MonoBehaviour
    {
        [SerializeField] private float _Sec = 0.5f;
        [SerializeField] private float _Delay = 0.1f;
        [SerializeField] private float MoveDistance = 500f;

        private Vector2? _DefaultPos = null;

        private void Start()
        {
            _DefaultPos = gameObject.GetRectTransform().anchoredPosition;
            StartAnim();
        }

        private void StartAnim()
        {
            var rt = gameObject.GetRectTransform();

            // The offset is applied before the tween so it always travels back to the recorded
            // rest position, e.g. x 0 → 500 → 0.
            rt.AddAnchoredPositionX(MoveDistance);
            LeanTween.move(rt, _DefaultPos.Value, _Sec)
             .setDelay(_Delay)
             .setEaseOutBack()
             .setOvershoot(0.6f);
        }

        private void OnEnable()
        {
            // On the first enable OnEnable runs before Start, so the null check leaves the first
            // slide to Start.
            if (_DefaultPos != null)
            {
                StartAnim();
            }
        }

        private void OnDisable()
        {
            LeanTween.cancel(gameObject.GetRectTransform());
        }
    }
}
