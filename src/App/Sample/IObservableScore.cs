using System;

namespace UnityGame.App.Sample
{
	/// <summary>
	/// The sample score stream (SampleUI), read by SamplePopup1.
	/// </summary>
	public interface IObservableScore
	{
		IObservable<int> GetSubject();
	}
}
