using System;
using UnityEngine;

namespace UnityGame.Touch {
	/// <summary>Double mouse click streams (DoubleClick).</summary>
	public interface IObservableDoubleClickDown { IObservable<Vector3> OnDoubleClickDown (); }
	public interface IObservableDoubleClickUp { IObservable<Vector3> OnDoubleClickUp (); }
	/// <summary>Double tap streams on a collider (DoubleTouch2D).</summary>
	public interface IObservableDoubleTouchDown { IObservable<Vector3> OnDoubleTouchDown (); }
	public interface IObservableDoubleTouchUp { IObservable<Vector3> OnDoubleTouchUp (); }
}
