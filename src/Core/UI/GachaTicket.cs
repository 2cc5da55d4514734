/*
 * Keeps this object's text in step with the gacha ticket count published by UIManager.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App;

namespace UnityGame.Core.UI
{
	/// <summary>
	/// ガチャチケット情報表示.
	/// </summary>
	public class GachaTicket : MonoBehaviour
	{
		private void Awake()
		{
			var text = gameObject.GetText();

			UIManager.Instance.StreamGachaTicket.Subscribe(x =>
				{
					// Shows a leading space, then the count, then the localized unit text. AddTo
					// ends the subscription when this object is destroyed.
					text.text = string.Format(" {0}{1}", x, TextData.Get("Text_Gacha_Ticket_Unit"));
				}).AddTo(this);
		}
	}
}
