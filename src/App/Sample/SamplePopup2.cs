/*
 * A popup with no logic of its own. It only turns off the background mask and otherwise uses the
 * defaults from UIBase. SampleUI opens it by name through UIManager, attaching decide, cancel and
 * close callbacks that log to the console. Start and Update are empty hooks that do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.App.Sample
{
	/// <summary>
	/// SampleUI refers to this class with nameof, so renaming it also changes the string passed to
	/// UIManager.Show.
	/// </summary>
	public class SamplePopup2 :  UnityGame.Core.UI.UIBase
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
		/// なし
		/// </summary>
		public override bool IsBgMask { get { return false; } }

		#region UnityEngine Callback

		/// <summary>
		/// 初期化
		/// </summary>
		private void Start()
		{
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
