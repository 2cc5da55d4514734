/*
 * A sample panel that slides in vertically over 0.2 s without a background. OpenAnim sets the
 * anchored Y to the canvas height and tweens it to 0. CloseAnim tweens it back to the canvas
 * height and calls the supplied callback when the tween ends. Start and Update are empty, and
 * OnOpen only defers to UIBase.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.Sample
{
	public class SampleFill3 : UnityGame.Core.UI.UIBase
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
		/// 黒幕がある
		/// </summary>
		public override bool IsEnableBg { get { return false; } }

		/// <summary>
		/// アニメ秒数
		/// </summary>
		protected override float AnimSec => 0.2f;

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

		public override void OnOpen()
		{
			// Nothing is added after the base OnOpen, so opening behaves as in UIBase apart from
			// the animation.
			base.OnOpen();

		}

		/// <summary>
		/// 開くアニメ
		/// </summary>
		protected override void OpenAnim()
		{
			var rt = _UI.GetRectTransform();
			// The panel starts displaced by the full canvas height along Y, and the tween below
			// brings it to 0.
			rt.SetAnchoredPositionY(_CanvasSize.y);
			LeanTween.moveY(rt, 0, AnimSec);
		}

		/// <summary>
		/// 閉じるアニメ
		/// </summary>
		protected override void CloseAnim(UnityEngine.Events.UnityAction cb)
		{
			var rt = _UI.GetRectTransform();
			// The tween to the canvas height takes AnimSec (0.2 s). cb is then called directly, so
			// callers must pass a non-null action.
			LeanTween
			.moveY(rt, _CanvasSize.y, AnimSec)
			.setOnComplete(() =>
			{
				cb();
			});

		}
	}
}
