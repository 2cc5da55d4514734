/*
 * Reports drags of the first touch anywhere on screen, with no collider check, as start, move and
 * end streams of world positions from the main camera. The press and release observables are never
 * subscribed on their own. They run only inside the move pipeline, which ignores Moved frames
 * until a Began frame arrives, completes on an Ended frame, and resubscribes until the object is
 * destroyed. Their side effects emit the start and end events and keep the dragging flag up to
 * date. That flag stops an Ended touch with no preceding Began from emitting an end.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System;

namespace UnityGame.Touch
{
    /// <summary>
    /// スクリーンをドラックしてるのをストリームとして出すクラス(2Dの当たり判定はいらないパターン)
    /// </summary>
    public class Drag2DNoCollider : MonoBehaviour, IObservableDragStart, IObservableDrag, IObservableDragEnd
    {
        Subject<Vector3> _StreamDragStart = new Subject<Vector3>();
        Subject<Vector3> _StreamDrag = new Subject<Vector3>();
        Subject<Vector3> _StreamDragEnd = new Subject<Vector3>();

        void Start()
        {
            var isDragging = false;

            var push = this.UpdateAsObservable()
                .Where(_ => IsTouchEvent(TouchPhase.Began))
                .Do(_ => isDragging = true)
                .Do(_ => _StreamDragStart.OnNext(Camera.main.ScreenToWorldPoint(GetTouchPosition())));

            var up = this.UpdateAsObservable()
                .Where(_ => IsTouchEvent(TouchPhase.Ended))
                .Where(_ => isDragging)
                .Do(_ => _StreamDragEnd.OnNext(Camera.main.ScreenToWorldPoint(GetTouchPosition())))
                .Do(_ => { isDragging = false; })
                .Select(_ => true);
            this.UpdateAsObservable()
                .Where(_ => IsTouchEvent(TouchPhase.Moved))
                .SkipUntil(push)
                .TakeUntil(up)
                .RepeatUntilDestroy(this)
                .Do(_ => _StreamDrag.OnNext(Camera.main.ScreenToWorldPoint(GetTouchPosition())))
                .Subscribe()
                .AddTo(this.gameObject);
        }
        /// <summary>
        /// スワイプ開始を検知
        /// </summary>
        public IObservable<Vector3> OnDragStart()
        {
            return _StreamDragStart;
        }

        /// <summary>
        /// スワイプの移動を検知
        /// </summary>
        public IObservable<Vector3> OnDrag()
        {
            return _StreamDrag;
        }

        /// <summary>
        /// スワイプ終了を検知
        /// </summary>
        public IObservable<Vector3> OnDragEnd()
        {
            return _StreamDragEnd;
        }

        /// <summary>
        /// タッチしてるなら true を返す
        /// </summary>
        private bool IsTouchEvent(TouchPhase phase)
        {
            // Only touch index 0 is checked, and the touchCount guard keeps Input.touches from
            // being indexed when no finger is down. Any phase other than Began, Moved or Ended
            // returns false.
            var result = false;
            switch (phase)
            {
                case TouchPhase.Began:
                    result = Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began;
                    break;
                case TouchPhase.Moved:
                    result = Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved;
                    break;
                case TouchPhase.Ended:
                    result = Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended;
                    break;
            }
            return result;
        }

        /// <summary>
        /// タッチしてる座標を取得
        /// </summary>
        private Vector3 GetTouchPosition()
        {
            // There is no guard for zero touches, but every caller runs right after IsTouchEvent
            // succeeded in the same frame. The Vector2 becomes a Vector3 with z 0, and that z is
            // the depth passed to ScreenToWorldPoint.
            return Input.touches[0].position;
        }
    }
}
