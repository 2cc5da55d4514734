/*
 * Turns two quick mouse presses on this object's 2D collider into double-tap down and up streams,
 * each carrying the world hit point, and does the same for the two matching quick releases. Each
 * press or release is found by casting a ray from the main camera through the mouse position. It
 * is kept only when the hit collider belongs to this game object. The press pipeline sets a flag
 * that the release pipeline also reads, so an up event is emitted only after a down double tap,
 * and emitting it clears the flag. Both pipelines are disposed with the game object.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System;
using System.Linq;

namespace UnityGame.Touch
{
    /// <summary>
    /// ダブルタップ
    /// </summary>
    public class DoubleTouch2D : MonoBehaviour, IObservableDoubleTouchDown, IObservableDoubleTouchUp
    {
        /// <summary>
        /// A pair of taps qualifies when the gap before the first tap is over this value and the
        /// gap to the second tap is at most this value. For example, after a pause, taps at 5.0,
        /// 5.2 and 5.35 emit only at 5.2: the pair (pause, 0.2) passes, but (0.2, 0.15) fails
        /// because its first gap is not over 0.3.
        /// </summary>
        private const float IntervalSec = 0.3f; //ダブルタップ間隔

        private Subject<Vector3> _StreamDoubleTouchDown = new Subject<Vector3>();
        private Subject<Vector3> _StreamDoubleTouchUp = new Subject<Vector3>();

        void Start()
        {
            var isTouch = false;
            //push
            this.UpdateAsObservable ()
                .Where (_ => Input.GetMouseButtonDown (0))
                .Select (_ => Camera.main.ScreenPointToRay (Input.mousePosition))
                .Select (ray => Physics2D.Raycast (ray.origin, ray.direction))
                .Where (hit => hit.collider?.gameObject == this.gameObject)
                .TimeInterval ()
                .Select (t => t.Interval.TotalSeconds)
                .Buffer (2, 1)
                .Where (list => list.Count == 2 && list [0] > IntervalSec)
                .Where (list => list [1] <= IntervalSec)
                .Select (_ => Camera.main.ScreenPointToRay (Input.mousePosition))
                .Select (ray => Physics2D.Raycast (ray.origin, ray.direction))
                .Where (hit => hit.collider?.gameObject == this.gameObject)
                .Do (_ => isTouch = true)
                .Subscribe (hit => _StreamDoubleTouchDown.OnNext (hit.point))
                .AddTo (this.gameObject);

            //up
            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonUp(0))
                .Select(_ => Camera.main.ScreenPointToRay(Input.mousePosition))
                .Select(ray => Physics2D.Raycast(ray.origin, ray.direction))
                .Where(hit => hit.collider?.gameObject == this.gameObject)
                .TimeInterval()
                .Select(t => t.Interval.TotalSeconds)
                .Buffer(2, 1)
                .Where(list => list.Count == 2 && list[0] > IntervalSec)
                .Where(list => list[1] <= IntervalSec)
                .Where(_ => isTouch)
                .Do(_ => { isTouch = false; })
                .Select(_ => Camera.main.ScreenPointToRay(Input.mousePosition))
                .Select(ray => Physics2D.Raycast(ray.origin, ray.direction))
                .Where(hit => hit.collider?.gameObject == this.gameObject)
                .Subscribe(hit => _StreamDoubleTouchUp.OnNext(hit.point))
                .AddTo(this.gameObject);
        }

        /// <summary>
        /// ダブルタップダウン
        /// </summary>
        public IObservable<Vector3> OnDoubleTouchDown()
        {
            return _StreamDoubleTouchDown;
        }

        /// <summary>
        /// ダブルタップアップ
        /// </summary>
        public IObservable<Vector3> OnDoubleTouchUp()
        {
            return _StreamDoubleTouchUp;
        }
    }
}
