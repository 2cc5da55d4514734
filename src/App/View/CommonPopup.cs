/*
 * Common popup that shows one or two buttons and a message. OnOpen reads PopupParam from the open
 * argument and hides all buttons. It then shows Close for Single, or Decide and Cancel for Double,
 * and sets the text from a text id or raw text. If the rectangle ad was visible, it is swapped for
 * the banner and the swap is remembered, so OnClose reverses exactly that.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.Core.UI;
using UnityGame.Utility;

namespace UnityGame.App.View
{
	/// <summary>
	/// 共通ポップアップ
	/// </summary>
	public class CommonPopup : UIBase
	{
		/// <summary>表示タイプ</summary>
		public enum PopupType
		{
			/// <summary>単数ボタン</summary>
			Single,
			/// <summary>複数ボタン</summary>
			Double,
		}

		/// <summary>ボタンタイプ</summary>
		private enum BtnType
		{
			/// <summary>はい</summary>
			Decide = 0,
			/// <summary>いいえ</summary>
			Cancel = 1,
			/// <summary>閉じる</summary>
			Close = 2
		}

		/// <summary>
		/// 起動パラメータ
		/// </summary>
		public class PopupParam
		{
			/// <summary>タイプ</summary>
			public PopupType Type { get; set; }
			/// <summary>テキストID</summary>
			public string TextId { get; set; }
			/// <summary>テキスト</summary>
			public string Text { get; set; }
		}

		[SerializeField] private Text _Text = null;
		/// <summary>
		/// Indexed by BtnType values, so the list needs at least three entries in the order Decide,
		/// Cancel, Close.
		/// </summary>
		[SerializeField] private List<GameObject> _Btn = null;

		/// <summary>
		/// True only while this popup has hidden the rectangle ad.
		/// </summary>
		private bool _IsShowAdRectangle = false;

		/// <summary>
		/// 背景有効化
		/// </summary>
		public override bool IsEnableBg
		{
			get { return true; }
		}

		/// <summary>
		///  ヘッダテキストID
		/// </summary>
		override protected string HeaderTextId
		{
			get { return null; }
		}

		/// <summary>開く時処理</summary>
		public override void OnOpen()
		{
			base.OnOpen();

			// The argument must be a PopupParam; as gives null for anything else, and param.Type
			// then throws.
			PopupParam param = _PopupParam.ArgmentObject as PopupParam;

			// ボタン全非表示
			_Btn.ForEach(btn => btn.SetActive(false));

			// 指定のボタン表示・位置変更
			switch (param.Type)
			{
				case PopupType.Single:
					_Btn[(int)BtnType.Close].SetActive(true);
					break;

				case PopupType.Double:
					_Btn[(int)BtnType.Decide].SetActive(true);
					_Btn[(int)BtnType.Cancel].SetActive(true);
					break;
			}

			// A text id takes priority over raw text; if both are empty, the previous text stays.
			if (!string.IsNullOrEmpty(param.TextId))
			{
				_Text.text = TextData.Get(param.TextId);
			}
			else if (!string.IsNullOrEmpty(param.Text))
			{
				_Text.text = param.Text;
			}

			// メニュー広告
			_IsShowAdRectangle = AdRectangle.IsShow;
			if (_IsShowAdRectangle)
			{
				AdBanner.Show();
				AdRectangle.Hide();
			}
		}

		/// <summary>
		/// 閉じる時処理
		/// </summary>
		public override void OnClose()
		{
			base.OnClose();

			// メニュー広告
			if (_IsShowAdRectangle)
			{
				// Cleared first so a repeated close does not swap the ads again.
				_IsShowAdRectangle = false;
				AdBanner.Hide();
				AdRectangle.Show();
			}
		}
	}
}
