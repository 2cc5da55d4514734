using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Core.UI
{
	/// <summary>
	/// ポップアップ用のパラメーター
	/// </summary>
	public class PopupParam
	{
		/// <summary>
		/// 閉じるボタンが押されたらコールバックが呼ばれる処理
		/// </summary>
		private UnityAction _CallbackClose;
		/// <summary>
		/// 決定ボタンが押されたらコールバックが呼ばれる処理
		/// </summary>
		private UnityAction _CallbackDecide;
		/// <summary>
		/// キャンセルボタンが押されたらコールバックが呼ばれる処理
		/// </summary>
		private UnityAction _CallbackCancel;

		/// <summary>
		/// Holds any value for the popup. Nothing in this class reads it, so its meaning is up to
		/// the caller and the popup.
		/// </summary>
		private object _ArgmentObject;

		#region Public Method

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PopupParam()
		{
		}

		/// <summary>
		/// 引数用のオブジェクト格納
		/// </summary>
		public object ArgmentObject
		{
			get
			{
				return _ArgmentObject;
			}
			set
			{
				_ArgmentObject = value;
			}
		}

		/// <summary>
		/// 閉じるのコールバックを設定
		/// </summary>
		public PopupParam SetClose(UnityAction act)
		{
			// Returns this so setters chain, as in Show(...).SetClose(...).SetDecide(...).
			_CallbackClose = act;
			return this;
		}

		/// <summary>
		/// 決定のコールバックを設定
		/// </summary>
		public PopupParam SetDecide(UnityAction act)
		{
			_CallbackDecide = act;
			return this;
		}

		/// <summary>
		/// キャンセルのコールバックを設定
		/// </summary>
		public PopupParam SetCancel(UnityAction act)
		{
			_CallbackCancel = act;
			return this;
		}

		/// <summary>
		/// 閉じるコールバックを呼ぶ
		/// </summary>
		public void CallClose()
		{
			// Each callback fires at most once because it is cleared after the call. A second
			// CallClose does nothing until SetClose is called again.
			if (_CallbackClose != null)
			{
				_CallbackClose();
				_CallbackClose = null;
			}
		}

		/// <summary>
		/// 決定コールバックを呼ぶ
		/// </summary>
		public void CallDecide()
		{
			if (_CallbackDecide != null)
			{
				_CallbackDecide();
				_CallbackDecide = null;
			}
		}

		/// <summary>
		/// キャンセルコールバックを呼ぶ
		/// </summary>
		public void CallCancel()
		{
			if (_CallbackCancel != null)
			{
				_CallbackCancel();
				_CallbackCancel = null;
			}
		}
		#endregion
	}
}
