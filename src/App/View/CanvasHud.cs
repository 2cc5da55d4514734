/*
 * Shows the HUD at full alpha whenever the game enters Init and fades it to 0 over 0.5 s on
 * GameOver.
 */
using System;
using UniRx;
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.View
{
	/// <summary>
	/// カンバスHUD
	/// </summary>
	public class CanvasHud : MonoBehaviour
	{
		/// <summary>起動時処理</summary>
		private void Awake()
		{
			// Needs a CanvasGroup on the same object.
			var canvas = GetComponent<CanvasGroup>();

			// ゲームコントローラー
			IObservable<GameStatus> status = Singleton<GameController>.Instance.StreamStatus;

			// 初期化中
			status
				.Where(s => s == GameStatus.Init)
					.Subscribe(_ =>
					{
						// カンバスONに
						canvas.alpha = 1f;
					});

			// ゲームオーバー
			status
				.Where(s => s == GameStatus.GameOver)
					.Subscribe(_ =>
					{
						// カンバスOFFに
						LeanTween.alphaCanvas(canvas, 0f, 0.5f);
					});
		}
	}
}
