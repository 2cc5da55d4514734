/*
 * Writes each value from the coin stream into this object's Text, formatted by ToUnit.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App.View
{
	/// <summary>
	/// コイン
	/// </summary>
	public class Coin : MonoBehaviour
	{
		/// <summary>起動時処理</summary>
		void Awake()
		{
			Text text = gameObject.GetText();
			
			// 持ちコイン更新
			Singleton<GameController>.Instance.StreamCoin
				.Subscribe(coin => {
					text.text = string.Format("{0}", coin.ToUnit(false, false));
				});
		}
	}
}
