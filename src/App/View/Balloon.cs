/*
 * Fades a CanvasGroup in each time OnReceive fires, holds it for _ShowSec, then fades it out. Only
 * one tween id is kept, so a new receive or a disable cancels whichever stage is running.
 * Disabling also hides the group at once.
 */
using UnityGame.Core;
using UnityEngine.EventSystems;
using UnityEngine;

namespace UnityGame.App.View
{
	public class Balloon : MonoBehaviour, IReceiveEvent
	{
		private const float _AlphaSec = 0.3f;

		/// <summary>カンバスグループ</summary>
		private CanvasGroup _CanvasGroup;
		/// <summary> ユニークID</summary>
		private int _UniqueId;

		/// <summary>表示秒数</summary>
		[SerializeField] private float _ShowSec = 2f;

		/// <summary>開始時処理</summary>
		void Start()
		{
            // OnReceive and OnDisable both use this, so they need Start to have run first.
            _CanvasGroup = GetComponent<CanvasGroup>();
		}

		/// <summary>無効時処理</summary>
		private void OnDisable()
		{
			// テイン解除
			LeanTween.cancel(_UniqueId);

			// アルファ
			_CanvasGroup.alpha = 0f;
		}

		/// <summary>
		/// 受信
		/// </summary>
		void IReceiveEvent.OnReceive()
		{
			// テイン解除
			LeanTween.cancel(_UniqueId);

			// アルファ変更
			_UniqueId = LeanTween.alphaCanvas(_CanvasGroup, 1f, _AlphaSec).setOnComplete(() =>
			{
				// The fade-out's id replaces the fade-in's, so a later cancel stops the hold and
				// fade-out stage.
				_UniqueId = LeanTween.alphaCanvas(_CanvasGroup, 0f, _AlphaSec).setDelay(_ShowSec).setOnComplete(() =>
				{
					// IDクリア
					_UniqueId = -1;
				}).uniqueId;
			}).uniqueId;
		}
	}
}
