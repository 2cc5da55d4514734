/*
 * A sample panel that slides in horizontally and wires two buttons to native plugin calls. When
 * opened, it shows the density and the native screen size. Start subscribes to button clicks with
 * a 0.1 s ThrottleFirst. The alert button passes this GameObject's name and the name of
 * CallbackAlert, so the alert result comes back as a string index. OnOpen refreshes both texts on
 * every open. OpenAnim places the panel at the canvas width and tweens it to 0. CloseAnim tweens
 * it back out and then calls the supplied callback.
 */
using UniRx;
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.Sample
{
	public class SampleFill2 : UnityGame.Core.UI.UIBase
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
		protected override float AnimSec => 0.1f;

		#region UnityEngine Callback

		/// <summary>
		/// 初期化
		/// </summary>
		private void Start()
		{
			{
				// FindEx or GetButton may return null, and a missing button is simply not wired.
				var btn = _UI.FindEx("ButtonAlert");
				if (btn != null)
				{
					var trigger = btn.GetButton();
					if (trigger != null)
					{
						// Clicks within 0.1 s after an accepted click are dropped, so one tap
						// opens one alert.
						trigger
							.OnClickAsObservable()
							.ThrottleFirst(System.TimeSpan.FromSeconds(0.1f))
							.Subscribe(_ =>
							{
								// The object name and method name are passed as strings. The
								// alert's result is therefore routed back to CallbackAlert by
								// name, and nameof keeps that name in step with the method.
								Plugins.ShowAlert("test", "あああああああああ", "cancel", "decide", gameObject.name, nameof(CallbackAlert));
							});
					}
				}
			}

			{
				var btn = _UI.FindEx("ButtonReview");
				if (btn != null)
				{
					var trigger = btn.GetButton();
					if (trigger != null)
					{
						trigger
							.OnClickAsObservable()
							.ThrottleFirst(System.TimeSpan.FromSeconds(0.1f))
							.Subscribe(_ =>
							{
								// Passes a fixed id string to the plugin's review page call.
								Plugins.ShowReviewPage("1364756419");
							});
					}
				}
			}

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
			// The base OnOpen runs first, then the texts are filled.
			base.OnOpen();

			{
				var text = _UI.FindEx("TextDpi").GetText();
				// This reads density straight from Plugins, while AdUtility uses its cached value.
				text.text = string.Format("dpi:{0}", Plugins.GetDensity());
			}

			{
				var text = _UI.FindEx("TextScreen").GetText();
				// Native width and height are the pixel sizes divided by the cached density.
				text.text = string.Format("native\nw:{0}\nh:{1}", UnityGame.Ad.AdUtility.GetNativeWidth(), UnityGame.Ad.AdUtility.GetNativeHeight());
			}

		}

		/// <summary>
		/// 開くアニメ
		/// </summary>
		protected override void OpenAnim()
		{
			var rt = _UI.GetRectTransform();
			// The panel starts shifted by the full canvas width and slides to x = 0 over AnimSec
			// (0.1 s).
			rt.SetAnchoredPositionX(_CanvasSize.x);
			LeanTween.moveX(rt, 0, AnimSec);
		}

		/// <summary>
		/// 閉じるアニメ
		/// </summary>
		protected override void CloseAnim(UnityEngine.Events.UnityAction cb)
		{
			var rt = _UI.GetRectTransform();
			// Slides back out to the canvas width. cb is invoked only after the tween completes.
			LeanTween
			.moveX(rt, _CanvasSize.x, AnimSec)
			.setOnComplete(() =>
			{
				cb();
			});

		}

		/// <summary>
		/// コールバック
		/// </summary>
		private void CallbackAlert(string index)
		{
			// "0" logs decide, "1" logs cancel, and any other index is ignored.
			switch (index)
			{
				case "0":
					Debug.Log(nameof(CallbackAlert) + " decide");
					break;
				case "1":
					Debug.Log(nameof(CallbackAlert) + " cancel");
					break;
			}
		}

	}
}
