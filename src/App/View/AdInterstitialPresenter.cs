/*
 * On each Result UI event, increments a saved interstitial counter. Outside the tutorial, once the
 * counter reaches the configured interval, it resets the counter, saves, and shows the ad 1 s
 * later.
 */
using UniRx;
using UnityEngine;

namespace UnityGame.App.View
{
	/// <summary>
	/// 広告インステ管理
	/// </summary>
	public class AdInterstitialPresenter : MonoBehaviour
	{
		/// <summary>データシステム</summary>
		[SerializeField] private DataSystem _DataSystem = null;

		/// <summary>開始時処理</summary>
		private void Start()
		{
			// リザルト後
			UIManager.Instance.StreamEvent
				.Where(x => x == UIEvent.Result)
				.Subscribe(_ =>
				{
					// For example, with an interval of 3, every third result shows an ad; results
					// during the tutorial still count.
					SaveManager save = SaveManager.Instance;

					// カウントアップ
					++save.Game.Ad.InterstitialCount;

					// チュートリアル中は表示しない
					if (Tutorial.TutorialManager.IsTutorial == false
						&& save.Game.Ad.InterstitialCount >= _DataSystem.AdInterstitialInterval)
					{
						// カウントリセット
						save.Game.Ad.InterstitialCount = 0;
						// Invoke below finds ShowAd by its string name, so renaming that method
						// silently stops the ad.
						save.Save();

						// 広告表示
						Invoke("ShowAd", 1f);
					}
				});
		}

		/// <summary>
		/// 広告表示
		/// </summary>
		public void ShowAd()
		{
			Ad.AdInterstitialIronSource.Show();
		}
	}
}
