using System;

namespace UnityGame.Core
{
	/// <summary>
	/// A float property as a stream: CameraZoom's orthographic size, CountDown's remaining seconds.
	/// </summary>
	public interface IObservablePropFloat
	{
		IObservable<float> OnStreamPropFloat();
	}
}
