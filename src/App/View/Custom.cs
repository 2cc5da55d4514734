/*
 * A UI screen with no background image and the header text id "Text_Custom". It reports its open
 * and closed state as a bool stream through IPreview.OnActivated: true after OnOpen and false
 * after OnClose.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.App.View;

namespace UnityGame.App.View
{
	public class Custom : UIBase , IPreview
	{
		/// <summary>
		/// This is a plain Subject with no replay, so a subscriber added after the screen opened
		/// gets nothing until the next open or close.
		/// </summary>
		readonly private Subject<bool> _StreamActivated = new Subject<bool>();

		public Custom()
		{
		}

		/// <summary>
		/// 背景画像を有効にする.
		/// </summary>
		public override bool IsEnableBg
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// 画面名.
		/// </summary>
		protected override string HeaderTextId
		{
			get
			{
				return "Text_Custom";
			}
		}

		void Start()
		{
		}

		/// <summary>
		/// 画面が開き始める時や.
		/// </summary>
		public override void OnOpen()
		{
			base.OnOpen();
			// The value is pushed after the base open logic has run.
			_StreamActivated.OnNext(true);
		}

		/// <summary>
		/// 閉じられる時に呼ばれる.
		/// </summary>
		public override void OnClose()
		{
			base.OnClose();
			_StreamActivated.OnNext(false);
		}

		/// <summary>
		/// Preview有効イベント.
		/// </summary>
		public IObservable<bool> OnActivated()
		{
			return _StreamActivated;
		}
	}
}
