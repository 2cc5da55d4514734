using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System;

namespace UnityGame.Touch
{
    /// <summary>
    /// スクリーンをドラックしてるのをストリームとして出すクラス
    /// </summary>
    public class Drag2D : MonoBehaviour, IObservableDragStart, IObservableDrag, IObservableDragEnd
    {
        Subject<Vector3> _StreamDragStart = new Subject<Vector3>();
        Subject<Vector3> _StreamDrag = new Subject<Vector3>();
        Subject<Vector3> _StreamDragEnd = new Subject<Vector3>();

        void Start()
        {
            // True from a press that hit this object until the next release; gates the end event
            // so releases elsewhere after no hit are ignored.
            var isDragging = false;

            var push = this.UpdateAsObservable ()
                .Where (_ => Input.GetMouseButtonDown (0))
                .Select (_ => Camera.main.ScreenPointToRay (Input.mousePosition))
                .Select (ray => Physics2D.Raycast (ray.origin, ray.direction))
                .Where (hit => hit.collider?.gameObject == this.gameObject)
                .Do (_ => isDragging = true)
                .Do (hit => _StreamDragStart.OnNext (hit.point))
                ;

            // Release position is taken from the screen point, not a raycast, so the end fires
            // even if the pointer left the collider.
            var up = this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonUp(0))
                .Where (_ => isDragging)
                .Select(_ => (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition))
                .Do(pos => _StreamDragEnd.OnNext(pos))
                .Do(_ => { isDragging = false; })
                .Select(_ => true);

            // Emits every held frame between push and up; the repeat resubscribes after each up so
            // later drags are seen, until the object is destroyed. The held frame of the press
            // itself may be skipped depending on subscription order.
            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButton(0))
                .SkipUntil(push)
                .TakeUntil(up)
                .RepeatUntilDestroy(this)
                .Select(d => (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition))
                .Do(pos => _StreamDrag.OnNext(pos))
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
    }
}
