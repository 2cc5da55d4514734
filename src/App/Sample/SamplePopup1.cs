/*
 * A popup that shows a score streamed from another object. _SampleUI must carry a component that
 * implements IObservableScore. Start subscribes to its stream and writes each value into the
 * TextScore label while the UI root is active. AddTo ties the subscription to this component, so
 * the subscription is disposed together with it.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App.Sample
{
	public class SamplePopup1 : UnityGame.Core.UI.UIBase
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
		/// Must be assigned in the inspector, because Start calls GetComponent on it without a null
		/// check.
		/// </summary>
		[SerializeField] private GameObject _SampleUI = null;

		#region UnityEngine Callback

		/// <summary>
		/// 初期化
		/// </summary>
		private void Start()
		{
			// The label is looked up once in Start and reused for every value.
			var textScore = _UI.FindEx("TextScore").GetText();

			// The Where filter drops values emitted while _UI is inactive. After reopening, the
			// label keeps the last value received while visible until the next emission arrives.
			_SampleUI
				.GetComponent<IObservableScore>()
				.GetSubject()
				.Where(_ => _UI.activeSelf)
				.Subscribe(score =>
				{
					// The integer score is written as plain text.
					textScore.text = string.Format("{0}", score);
				}).AddTo(this);
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		private void Update()
		{
		}
		#endregion
	}
}
