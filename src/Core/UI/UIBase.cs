using UnityEngine;
using UnityEngine.Events;
using UnityGame.App;

namespace UnityGame.Core.UI
{
	/// <summary>
	/// 画面の基底.
	/// The component sits on an active object under the canvas; its visuals live under _UI, which
	/// is active only while the screen is shown. UIManager opens it by name with a PopupParam, and
	/// buttons call OnClose, OnDecide and OnCancel, which fire the PopupParam callbacks.
	/// </summary>
	public abstract class UIBase : MonoBehaviour
	{
		/// <summary>
		/// 表示物のルート.
		/// </summary>
		[SerializeField]
		protected GameObject _UI = null;

		/// <summary>
		/// 背景 (optional): shown while open when IsEnableBg.
		/// </summary>
		[SerializeField]
		private GameObject _Bg = null;

		/// <summary>
		/// 背景マスク (optional): blocks touches to the screens behind while open when IsBgMask.
		/// </summary>
		[SerializeField]
		private GameObject _Mask = null;

		/// <summary>
		/// 起動パラメータ. Null when the screen was opened directly by OnOpen.
		/// </summary>
		protected PopupParam _PopupParam = null;

		/// <summary>
		/// キャンバスのサイズ, taken at each opening for the open and close animations.
		/// </summary>
		protected Vector2 _CanvasSize = Vector2.zero;

		/// <summary>
		/// 表示中. False from the start of a close.
		/// </summary>
		public bool IsShow { get; private set; }

		/// <summary>
		/// 背景表示.
		/// </summary>
		public virtual bool IsEnableBg { get { return true; } }

		/// <summary>
		/// 背景マスク.
		/// </summary>
		public virtual bool IsBgMask { get { return true; } }

		/// <summary>
		/// アニメ秒数.
		/// </summary>
		protected virtual float AnimSec { get { return 0.2f; } }

		/// <summary>
		/// ヘッダテキストID. Null pushes no header text.
		/// </summary>
		protected virtual string HeaderTextId { get { return null; } }

		/// <summary>
		/// Hidden until opened. Subclasses declare no Awake, so this one runs.
		/// </summary>
		private void Awake()
		{
			_UI.SetActive(false);
			SetBg(false, false);
		}

		/// <summary>
		/// UIManagerから開く.
		/// </summary>
		public void Open(PopupParam param)
		{
			_PopupParam = param;
			OnOpen();
		}

		/// <summary>
		/// 開く.
		/// </summary>
		public virtual void OnOpen()
		{
			// A close still animating ends at once, so its callbacks run before the new opening.
			LeanTween.cancel(_UI, true);
			_UI.SetActive(true);
			SetBg(IsEnableBg, IsBgMask);
			IsShow = true;

			var canvas = GetComponentInParent<Canvas>();
			_CanvasSize = canvas != null ? canvas.GetComponent<RectTransform>().sizeDelta : new Vector2(Screen.width, Screen.height);

			OpenAnim();
			PlaySeOpen();
			if (HeaderTextId != null)
			{
				SetHeaderText(HeaderTextId);
			}
		}

		/// <summary>
		/// 閉じる. Does nothing while hidden. _UI is hidden and the close callback fires when the
		/// close animation ends.
		/// </summary>
		public virtual void OnClose()
		{
			if (!IsShow)
			{
				return;
			}

			IsShow = false;
			UIManager.Instance?.SetHeader(this, null);

			var param = _PopupParam;
			CloseAnim(() =>
			{
				_UI.SetActive(false);
				SetBg(false, false);
				param?.CallClose();
			});
		}

		/// <summary>
		/// 決定. The decide callback, the SE, then the close.
		/// </summary>
		public virtual void OnDecide()
		{
			_PopupParam?.CallDecide();
			PlaySeDecide();
			OnClose();
		}

		/// <summary>
		/// キャンセル. The cancel callback, the SE, then the close.
		/// </summary>
		public virtual void OnCancel()
		{
			_PopupParam?.CallCancel();
			SoundManager.Instance?.PlaySe(SoundManager.Se.Cancel);
			OnClose();
		}

		/// <summary>
		/// ヘッダテキスト設定. Null removes this screen's text, so the header shows the screen below.
		/// </summary>
		protected void SetHeaderText(string textId)
		{
			UIManager.Instance?.SetHeader(this, textId);
		}

		/// <summary>
		/// 開くアニメ: _UI grows from 0.8 to 1 over AnimSec.
		/// </summary>
		protected virtual void OpenAnim()
		{
			_UI.transform.localScale = Vector3.one * 0.8f;
			LeanTween.scale(_UI, Vector3.one, AnimSec).setEaseOutBack().setIgnoreTimeScale(true);
		}

		/// <summary>
		/// 閉じるアニメ: _UI shrinks to 0.8 over AnimSec, then cb runs.
		/// </summary>
		protected virtual void CloseAnim(UnityAction cb)
		{
			LeanTween.scale(_UI, Vector3.one * 0.8f, AnimSec).setIgnoreTimeScale(true).setOnComplete(() => cb());
		}

		/// <summary>
		/// 背景とマスクの表示.
		/// </summary>
		private void SetBg(bool isBg, bool isMask)
		{
			if (_Bg != null)
			{
				_Bg.SetActive(isBg);
			}
			if (_Mask != null)
			{
				_Mask.SetActive(isMask);
			}
		}

		/// <summary>
		/// 開く時のSE再生.
		/// </summary>
		protected virtual void PlaySeOpen()
		{
			SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
		}

		/// <summary>
		/// 決定SE再生.
		/// </summary>
		protected virtual void PlaySeDecide()
		{
			SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
		}
	}
}
