/*
 * A singleton that draws a full-screen coloured overlay with OnGUI and animates its alpha in
 * Update. BlackIn and BlackOut set the direction, duration and completion callback. Update
 * advances the timer, interpolates alpha (out: 0→1, in: 1→0), and once the duration is reached
 * clears _IsFading and fires the callback. WhiteIn and WhiteOut delegate to the black versions and
 * then switch the colour to white. IsTransition goes false when a fade-out starts and true when a
 * fade-in completes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;

namespace UnityGame.Core
{
	public class FadeManager : Singleton<FadeManager>
	{
		private enum Fade : int
		{
			None = 0,
			FadeIn,
			FadeOut,
			Max,
		}

		#region Field

		/// <summary>
		/// 遷移可能
		/// </summary>
		public bool IsTransition
		{
			get;
			set;
		}

		/// <summary>
		/// フェードされているかどうか
		/// </summary>
		public bool IsFading { get { return _IsFading; } }

		/// <summary>
		/// フェードテクスチャ
		/// </summary>
		private Texture2D _Texture;

		/// <summary>
		/// フェードされているかどうか
		/// </summary>
		private bool _IsFading;

		/// <summary>
		/// フェードの状態
		/// </summary>
		private Fade _FadeState;

		/// <summary>
		/// フェード最大秒数
		/// </summary>
		private float _FadeSecMax;

		/// <summary>
		/// フェード現在秒数
		/// </summary>
		private float _FadeSec;

		/// <summary>
		/// フェードアルファ
		/// </summary>
		private float _FadeAlpha = 0f;

		/// <summary>
		/// コールバック
		/// </summary>
		private UnityAction _CallbackFinished;

		/// <summary>
		/// 色
		/// </summary>
		private float _Color = 0f;
		#endregion

		#region UnityEngine Callback

		/// <summary>
		/// 初期化
		/// </summary>
		public void Awake()
		{
			// Any extra copy destroys itself. Only the object that is Instance survives and is
			// kept across scene loads.
			if (FadeManager.Instance != this)
			{
				Destroy(gameObject);
				return;
			}

			DontDestroyOnLoad(gameObject);

			// A single 1x1 white pixel is tinted through GUI.color, so one texture serves both
			// black and white fades.
			_Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			_Texture.SetPixel(0, 0, Color.white);
			_Texture.Apply();

			IsTransition = true;
		}

		/// <summary>
		/// 毎フレームOnGUIが呼ばれる
		/// </summary>
		public void OnGUI()
		{
			// いなくても大丈夫な状態のときは早期に出ます
			if (_FadeState == Fade.None) return;

			// _Color 0 draws black and 1 draws white. Alpha comes from Update.
			GUI.color = new Color(_Color, _Color, _Color, _FadeAlpha);

			//フェード用テクスチャの描画
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _Texture);
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public void Update()
		{
			// In the None state nothing advances. The completion check below still runs, but with
			// no callback set it only clears _IsFading.
			switch (_FadeState)
			{
				case Fade.FadeIn:
					_FadeSec += Time.deltaTime;
					// For example, with sec = 0.5, after 0.25 s the alpha is 0.5. Lerp clamps t,
					// so alpha stays at 0 after the end.
					_FadeAlpha = Mathf.Lerp(1f, 0f, _FadeSec / _FadeSecMax);

					break;
				case Fade.FadeOut:
					_FadeSec += Time.deltaTime;
					_FadeAlpha = Mathf.Lerp(0f, 1f, _FadeSec / _FadeSecMax);

					break;
			}

			// The state is not reset on completion, so the overlay keeps being drawn at its final
			// alpha (1 after a fade-out, 0 after a fade-in).
			if (_FadeSec >= _FadeSecMax)
			{
				_IsFading = false;
				if (_FadeState == Fade.FadeIn)
				{
					IsTransition = true;
				}

				// コールバックチェック
				if (_CallbackFinished != null)
				{
					// The callback may start the next fade, which sets _IsFading and installs a
					// new callback. The old callback is cleared only when no new fade began, so
					// the new one is not erased.
					_CallbackFinished();

					if (_IsFading == false)
					{
						_CallbackFinished = null;
					}
				}
			}
		}
		#endregion

		#region Public Method

		/// <summary>
		/// 黒からフェードイン
		/// </summary>
		public void BlackIn(float sec, UnityAction func = null)
		{
			_Color = 0f;

			// If a fade-in has already finished, func runs at once. Otherwise a fade-in restarts
			// from alpha 1 with the new duration and callback.
			if (_FadeState == Fade.FadeIn && _IsFading == false)
			{
				if (func != null)
				{
					func();
				}
			}
			else
			{
				_FadeState = Fade.FadeIn;
				_FadeSec = 0;
				_FadeSecMax = sec;
				_CallbackFinished = func;
				_IsFading = true;
			}
		}

		/// <summary>
		/// フェードアウト
		/// </summary>
		public void BlackOut(float sec, UnityAction func = null)
		{
			_Color = 0f;

			if (_FadeState == Fade.FadeOut && _IsFading == false)
			{
				if (func != null)
				{
					func();
				}
			}
			else
			{
				_FadeState = Fade.FadeOut;
				_FadeSec = 0;
				_FadeSecMax = sec;
				_CallbackFinished = func;
				_IsFading = true;

				// Only the start of a fade-out clears IsTransition. It comes back when a fade-in
				// completes.
				IsTransition = false;
			}
		}

		/// <summary>
		/// 白からフェードイン
		/// </summary>
		public void WhiteIn(float sec, UnityAction func = null)
		{
			BlackIn(sec, func);
			// Must come after BlackIn, because BlackIn resets _Color to 0.
			_Color = 1f;
		}

		/// <summary>
		/// フェードアウトホワイト
		/// </summary>
		public void WhiteOut(float sec, UnityAction func = null)
		{
			BlackOut(sec, func);
			_Color = 1f;
		}

		#endregion
	}
}
