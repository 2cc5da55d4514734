/*
 * Reports presses and releases that hit this object's 2D collider, as world hit points. Each press
 * is cast from the main camera through the pointer and counts only if the first collider hit
 * belongs to this object. The isTouch flag ties a release to such a press.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.Touch {
	public interface IObservableTouchDown { IObservable<Vector3> OnTouchDown (); }
	public interface IObservableTouchUp { IObservable<Vector3> OnTouchUp (); }

	public class Touch2D : MonoBehaviour, IObservableTouchDown, IObservableTouchUp {
		Subject<Vector3> _StreamTouchDown = new Subject<Vector3>();
		Subject<Vector3> _StreamTouchUp = new Subject<Vector3>();

		void Start () {
			// Set by a press on this object and cleared on the next release wherever it lands, so
			// a release counts only after a press here.
			bool isTouch = false;
			// Both subscriptions are disposed together with this object through AddTo.
			this.UpdateAsObservable ()
				.Where (_ => Input.GetMouseButtonDown (0))
				.Select (_ => Camera.main.ScreenPointToRay (Input.mousePosition))
				.Select (ray => Physics2D.Raycast (ray.origin, ray.direction))
				.Where (hit => hit.collider?.gameObject == gameObject)
				.Do (_ => isTouch = true)
				.Subscribe (hit => {
					_StreamTouchDown.OnNext (hit.point);
				}).AddTo (gameObject);

			this.UpdateAsObservable ()
				.Where (_ => Input.GetMouseButtonUp (0))
				.Where (_ => isTouch)
				.Do (_ => isTouch = false)
				.Select (_ => Camera.main.ScreenPointToRay (Input.mousePosition))
				.Select (ray => Physics2D.Raycast (ray.origin, ray.direction))
				.Where (hit => hit.collider?.gameObject == gameObject)
				.Subscribe (hit => _StreamTouchUp.OnNext (hit.point))
				.AddTo (gameObject);

		}

		public IObservable<Vector3> OnTouchDown () => _StreamTouchDown;
		public IObservable<Vector3> OnTouchUp () => _StreamTouchUp;
	}
}
