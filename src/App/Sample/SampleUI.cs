/*
 * A test driver. On Start it tries out ActionBase's update hook and delayed action, and emits an
 * increasing score every second through a Subject exposed as IObservableScore; SamplePopup1 reads
 * that stream. The click handlers chain fades on FadeManager or open sample popups through
 * UIManager, using the fluent setters of the returned parameter object to attach callbacks.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.Sample
{
	public class SampleUI : ActionBase, IObservableScore
	{
		#region Public GameObject Field
		#endregion

		#region Public Class Field
		#endregion

		#region Public Struct Field
		#endregion

		#region Public Bool Field
		#endregion

		#region Public Int Field
		#endregion

		#region Public Float Field
		#endregion

		#region Public String Field
		#endregion

		#region Public Static Method
		#endregion

		#region Public Class Getter / Setter
		#endregion

		#region Public Struct Getter / Setter
		#endregion

		#region Public Bool Getter / Setter
		#endregion

		#region Public Int Getter / Setter
		#endregion

		#region Public Float Getter / Setter
		#endregion

		#region Public String Getter / Setter
		#endregion

		#region Public Class Method
		#endregion

		#region Public Struct Method
		#endregion

		#region Public Bool Method
		#endregion

		#region Public Int Method
		#endregion

		#region Public Float Method
		#endregion

		#region Public String Method
		#endregion

		#region Private Static Method
		#endregion

		#region Private Class Getter / Setter
		#endregion

		#region Private struct Getter / Setter
		#endregion

		#region Private Bool Getter / Setter
		#endregion

		#region Private Int Getter / Setter
		#endregion

		#region Private Float Getter / Setter
		#endregion

		#region Private String Getter / Setter
		#endregion

		#region Private Class Method
		#endregion

		#region Private Struct Method
		#endregion

		#region Private Bool Method
		#endregion

		#region Private Int Method
		#endregion

		#region Private Float Method
		#endregion

		#region Private String Method
		#endregion

		/// <summary>
		/// The score stream. It is fed by the interval in Start and read through GetSubject.
		/// </summary>
		private UniRx.Subject<int> _SubjectScore = new UniRx.Subject<int>();

		#region UnityEngine Callback

		/// <summary>
		/// 初期化
		/// </summary>
		private void Start()
		{
			// The update logs and then calls SetNothing from inside itself, the same call
			// ActionAdjustDir makes on finish.
			_Update = () =>
			{
				Debug.Log("update test");
				SetNothing();
			};

			// Logs once, 1.0 s later.
			DelayAction(1.0f, () =>
			{
				Debug.Log("DelayAction test");
			});

			// The closure captures score, so the values are 0, 1, 2, ... one per second. AddTo
			// ends the interval together with this component.
			int score = 0;
			Observable
				.Interval(System.TimeSpan.FromSeconds(1))
				.Subscribe(_ =>
				{
					_SubjectScore.OnNext(score++);
				}).AddTo(this);

		}
		#endregion

		public IObservable<int> GetSubject()
		{
			// The Subject is handed out typed as IObservable<int>.
			return _SubjectScore;
		}

		/// <summary>
		/// フェードテストクリック
		/// </summary>
		public void OnClickTestFade()
		{
			// Each fade starts in the previous fade's completion callback: 0.5 s to black, 0.5 s
			// back, 1 s to white, 1 s back, 3 s in total.
			FadeManager.Instance.BlackOut(0.5f, () =>
			{
				FadeManager.Instance.BlackIn(0.5f, () =>
				{
					FadeManager.Instance.WhiteOut(1, () =>
					{
						FadeManager.Instance.WhiteIn(1, null);
					});
				});
			});
		}

		/// <summary>
		/// ポップアップテストクリック
		/// </summary>
		public void OnClickTestPopup()
		{
			// Show returns a parameter object. SetClose attaches the callback and returns that
			// same object.
			UIManager.Instance.Show(nameof(SamplePopup1))
				.SetClose(() =>
				{
					Debug.Log("Show" + nameof(SamplePopup1) + " close");
				});

		}

		/// <summary>
		/// ポップアップテストクリック
		/// </summary>
		public void OnClickTestShare()
		{
			// Each setter returns the same object, so the decide, cancel and close callbacks are
			// chained onto one parameter object.
			UIManager.Instance.Show(nameof(SamplePopup2))
				.SetDecide(() => 
				{
					Debug.Log("Show" + nameof(SamplePopup2) + " decide");
				})
				.SetCancel(() =>
				{
					Debug.Log("Show" + nameof(SamplePopup2) + " cancel");
				})
				.SetClose(() =>
				{
					Debug.Log("Show" + nameof(SamplePopup2) + " close");
				});
		}

		/// <summary>
		/// プーラーテストクリック
		/// </summary>
		public void OnClickTestPooler()
		{
		}
	}
}
