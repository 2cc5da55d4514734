using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityGame.App.View;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App
{
	/// <summary>
	/// 画面管理.
	/// Opens the screens asked for by Show, relays UI events, keeps the header texts of the open
	/// screens and holds the sprite tables of the UI.
	/// </summary>
	public class UIManager : PopupSystem
	{
		/// <summary>レアリティ画像 (index = Rarity)</summary>
		[SerializeField] private Sprite[] _SpriteRarity = null;

		/// <summary>スペシャル画像 (index = SpecialType)</summary>
		[SerializeField] private Sprite[] _SpriteSpecial = null;

		/// <summary>スペシャル画像大 (index = SpecialType)</summary>
		[SerializeField] private Sprite[] _SpriteSpecialBig = null;

		/// <summary>弾タイプ画像 (index = ShellType)</summary>
		[SerializeField] private Sprite[] _SpriteShellType = null;

		/// <summary>弾タイプ画像大 (index = ShellType)</summary>
		[SerializeField] private Sprite[] _SpriteShellTypeBig = null;

		/// <summary>UIイベント</summary>
		private readonly Subject<UIEvent> _StreamEvent = new Subject<UIEvent>();

		/// <summary>ヘッダ</summary>
		private readonly Subject<Header.Parameter> _StreamHeader = new Subject<Header.Parameter>();

		/// <summary>ガチャチケット枚数. Replays the current count to each subscriber.</summary>
		private readonly ReactiveProperty<int> _StreamGachaTicket = new ReactiveProperty<int>(0);

		/// <summary>ヘッダテキストを持つ開いている画面, in opening order.</summary>
		private readonly List<KeyValuePair<UIBase, string>> _Headers = new List<KeyValuePair<UIBase, string>>();

		/// <summary>
		/// インスタンス取得.
		/// </summary>
		public new static UIManager Instance
		{
			get
			{
				return Singleton<PopupSystem>.Instance as UIManager;
			}
		}

		/// <summary>UIイベント</summary>
		public IObservable<UIEvent> StreamEvent => _StreamEvent;

		/// <summary>ガチャチケット枚数</summary>
		public IObservable<int> StreamGachaTicket => _StreamGachaTicket;

		private void Awake()
		{
			// Nothing else subscribes to StreamPopup: every Show opens its screen here, at once, so
			// callbacks set on the returned param still reach the screen.
			StreamPopup.Subscribe(x => Open(x.Param0, x.Param1));
		}

		/// <summary>
		/// The UIBase whose object is named name, under the object tagged "CanvasUI" (inactive ones
		/// included), gets param and opens.
		/// </summary>
		private void Open(string name, PopupParam param)
		{
			var canvas = GameObject.FindWithTag("CanvasUI");
			var ui = canvas == null ? null : canvas.GetComponentsInChildren<UIBase>(true).FirstOrDefault(x => x.name == name);
			if (ui == null)
			{
				Debug.LogWarning("UIManager: no screen " + name);
				return;
			}

			ui.Open(param);
		}

		/// <summary>UIイベント送信</summary>
		public void SendEvent(UIEvent ev)
		{
			_StreamEvent.OnNext(ev);
		}

		/// <summary>
		/// ヘッダ: the text of the last opened screen that has one, with Hierarchy = the number of
		/// such screens below it; null when none is left.
		/// </summary>
		public IObservable<Header.Parameter> OnHeader()
		{
			return _StreamHeader;
		}

		/// <summary>
		/// Sets the header text of a screen, or removes it with null, and sends the top one to
		/// OnHeader when something changed.
		/// </summary>
		public void SetHeader(UIBase ui, string textId)
		{
			int index = _Headers.FindIndex(x => x.Key == ui);
			if (textId == null)
			{
				if (index < 0)
				{
					return;
				}
				_Headers.RemoveAt(index);
			}
			else if (index < 0)
			{
				_Headers.Add(new KeyValuePair<UIBase, string>(ui, textId));
			}
			else if (_Headers[index].Value == textId)
			{
				return;
			}
			else
			{
				_Headers[index] = new KeyValuePair<UIBase, string>(ui, textId);
			}

			int n = _Headers.Count;
			_StreamHeader.OnNext(n == 0 ? null : new Header.Parameter { TextId = _Headers[n - 1].Value, Hierarchy = n - 1 });
		}

		/// <summary>レアリティ画像</summary>
		public Sprite GetRaritySprite(Rarity rarity)
		{
			return GetSprite(_SpriteRarity, (int)rarity);
		}

		/// <summary>スペシャル画像</summary>
		public Sprite GetSpecialSprite(SpecialType type)
		{
			return GetSprite(_SpriteSpecial, (int)type);
		}

		/// <summary>スペシャル画像大</summary>
		public Sprite GetSpecialSpriteBig(SpecialType type)
		{
			return GetSprite(_SpriteSpecialBig, (int)type);
		}

		/// <summary>弾タイプ画像: the big one for the weapon details, the small one for lists.</summary>
		public Sprite GetShellType(ShellType type, bool isBig)
		{
			return GetSprite(isBig ? _SpriteShellTypeBig : _SpriteShellType, (int)type);
		}

		/// <summary>Null when the table has no entry at index.</summary>
		private static Sprite GetSprite(Sprite[] sprites, int index)
		{
			return sprites != null && 0 <= index && index < sprites.Length ? sprites[index] : null;
		}
	}
}
