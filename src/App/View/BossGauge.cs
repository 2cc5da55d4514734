/*
 * Drives the boss health slider from GameController streams. On Init it hides and empties the
 * slider. On the boss event it shows the slider and slides it from 0 to 1 over _SlideSec. Vitality
 * values are written straight to the slider except while that slide runs, which a flag shared by
 * the closures tracks.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App.View
{
	/// <summary>
	/// ボスゲージ
	/// </summary>
	public class BossGauge : MonoBehaviour
	{
		/// <summary>カンバスグループ</summary>
		[SerializeField] private CanvasGroup _CanvasGroup = null;
		/// <summary>スライダー</summary>
		[SerializeField] private Slider _Slider = null;
		/// <summary>スライド秒数</summary>
		[SerializeField] private float _SlideSec = 0.5f;

		/// <summary>開始時処理</summary>
		void Start()
		{
			var gameController = Singleton<GameController>.Instance;

			// 初期化時処理
			gameController.StreamStatus
				.Where(s => s == GameStatus.Init)
				.Subscribe(_ =>
				{
					// 非表示
					_CanvasGroup.alpha = 0f;

					// ゲージ初期化
					_Slider.value = 0f;
				});

			// スライドフラグ
			bool isAnim = false;

			// Each boss event restarts the intro slide from 0.
			gameController.StreamEvent
				.Where(ge => ge == GameEvent.StageBoss)
				.Subscribe(_ =>
				{
					// スライド中
					isAnim = true;

					// 表示
					_CanvasGroup.alpha = 1f;

					// ゲージ初期化
					_Slider.value = 0f;
					
					// スライド
					LeanTween.value(0f, 1f, _SlideSec)
						// 更新時処理
						.setOnUpdate((float v) => _Slider.value = v)
						// 完了時処理
						.setOnComplete(() => isAnim = false);
				});

			// Values arriving during the slide are dropped, not queued, so the slider shows 1
			// until the next value after the slide ends.
			gameController.StreamBossVitality
				.Where(_ => isAnim == false)	// スライド中は処理を飛ばす
				.Subscribe(v =>{
					// ボス残ゲージ
					_Slider.value = v;
				});
		}
	}
}
