using System;
using UnityEngine;

namespace UnityGame.Touch {
	/// <summary>Drag streams (Drag2D, Drag2DNoCollider); each value is a world position.</summary>
	public interface IObservableDragStart { IObservable<Vector3> OnDragStart (); }
	public interface IObservableDrag { IObservable<Vector3> OnDrag (); }
	public interface IObservableDragEnd { IObservable<Vector3> OnDragEnd (); }
}
