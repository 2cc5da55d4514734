/*
 * Turns a press and release of the primary pointer into four directional swipe streams. Each press
 * opens a time window, and only the first release inside it is taken. The vector from the release
 * to the press must reach ThresholdDistance, and its dominant axis and sign choose the direction.
 * Each of the four pipelines in Start subscribes on its own, so each press is evaluated four
 * times.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.Touch {


	public interface IObservableSwipeUp { IObservable<Unit> OnSwipeUp (); }
	public interface IObservableSwipeDown { IObservable<Unit> OnSwipeDown (); }
	public interface IObservableSwipeRight { IObservable<Unit> OnSwipeRight (); }
	public interface IObservableSwipeLeft { IObservable<Unit> OnSwipeLeft (); }

	public class Swipe :
		MonoBehaviour,
		IObservableSwipeUp,
		IObservableSwipeDown,
		IObservableSwipeRight,
		IObservableSwipeLeft {
		/// <summary>
		/// Maximum seconds between press and release; later releases are ignored.
		/// </summary>
		[SerializeField] float ThresholdSenconds = 1f;
		[SerializeField] float ThresholdDistance = 100.0f;
		Subject<Unit> _StreamSwipeLeft = new Subject<Unit>();
		Subject<Unit> _StreamSwipeRight = new Subject<Unit>();
		Subject<Unit> _StreamSwipeDown = new Subject<Unit>();
		Subject<Unit> _StreamSwipeUp = new Subject<Unit>();

		// Start is called before the first frame update
		void Start () {
			var start = this.UpdateAsObservable ()
				.Where (_ => Input.GetMouseButtonDown (0))
				.Select (_ => Input.mousePosition);

			// A cold sequence: each subscription starts its own timer, so the window is measured
			// from each press.
			var end = this.UpdateAsObservable ()
				.TakeUntil (Observable.Timer (TimeSpan.FromSeconds (ThresholdSenconds)))
				.Where (_ => Input.GetMouseButtonUp (0))
				.Select (_ => Input.mousePosition)
				.Take (1);

			// v is start minus end, so a positive x means the pointer moved left. Example: a press
			// at (300,200) and a release at (100,210) give v (200,-10), a left swipe.
			start
				.SelectMany (startPos => end.Select (endPos => startPos - endPos))
				.Where (v => v.sqrMagnitude >= ThresholdDistance * ThresholdDistance)
				.Where (v => Mathf.Abs (v.x) >= Mathf.Abs (v.y))
				.Where (v => v.x >= 0)
				.Subscribe (_ => _StreamSwipeLeft.OnNext (Unit.Default));
			start
				.SelectMany (startPos => end.Select (endPos => startPos - endPos))
				.Where (v => v.sqrMagnitude >= ThresholdDistance * ThresholdDistance)
				.Where (v => Mathf.Abs (v.x) >= Mathf.Abs (v.y))
				.Where (v => v.x < 0)
				.Subscribe (_ => _StreamSwipeRight.OnNext (Unit.Default));
			start
				.SelectMany (startPos => end.Select (endPos => startPos - endPos))
				.Where (v => v.sqrMagnitude >= ThresholdDistance * ThresholdDistance)
				.Where (v => Mathf.Abs (v.x) < Mathf.Abs (v.y))
				.Where (v => v.y >= 0)
				.Subscribe (_ => _StreamSwipeDown.OnNext (Unit.Default));
			start
				.SelectMany (startPos => end.Select (endPos => startPos - endPos))
				.Where (v => v.sqrMagnitude >= ThresholdDistance * ThresholdDistance)
				.Where (v => Mathf.Abs (v.x) < Mathf.Abs (v.y))
				.Where (v => v.y < 0)
				.Subscribe (_ => _StreamSwipeUp.OnNext (Unit.Default));

		}
		public IObservable<Unit> OnSwipeLeft () => _StreamSwipeLeft;
		public IObservable<Unit> OnSwipeRight () => _StreamSwipeRight;
		public IObservable<Unit> OnSwipeDown () => _StreamSwipeDown;
		public IObservable<Unit> OnSwipeUp () => _StreamSwipeUp;
	}
}
