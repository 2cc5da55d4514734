/*
 * Button that offers bonus coins for watching a rewarded video. It starts hidden and
 * non-interactive, and is hidden again on GameStatus.Init. On the Result UI event it appears only
 * if game.IsPresent is true and a video is reported as loaded, sliding in from the right. A click
 * opens a two-button confirmation popup. Confirming plays the video, and the video callback hides
 * the button, applies the reward through CalcPresent and sends UIEvent.Present.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Ad;
using UniRx;

namespace UnityGame.App.View
{
    /// <summary>
    /// プレゼント.
    /// </summary>
    public class Present : MonoBehaviour
    {
        /// <summary>アニメーション座標オフセット.</summary>
        private const float AnimOffset = 500.0f;

        /// <summary>アニメーション時間.</summary>
        private const float AnimSec = 0.7f;

        /// <summary>ボタンのみ表示になるまで.</summary>
        private const float AnimDelay = 0.5f;

        [SerializeField]
        private DataGame _DataGame = null;

        /// <summary>親.</summary>
        [SerializeField]
        private GameObject _Present = null;

        /// <summary>テキスト.</summary>
        [SerializeField]
        private Text _Text = null;

        /// <summary>
        /// 起動時.
        /// </summary>
        private void Start()
        {
            var game  = Singleton<GameController>.Instance;

            var canvas    = _Present.GetComponent<CanvasGroup>();
            var btn       = _Present.GetButton();
            var rect      = _Present.GetRectTransform();
            var defaultPos = rect.anchoredPosition.x;

            // Holds the last value from StreamLoad. It starts false, so a Result event that comes
            // before any load report shows nothing.
            var isVideoLoaded = false;

            // With no Button component the click handler is never wired. ThrottleFirst drops
            // clicks within 0.1 s of the first, which prevents duplicate popups.
            _Present.GetComponent<Button>()?
                .OnClickAsObservable()
                .ThrottleFirst(System.TimeSpan.FromSeconds(0.1f))
                .Subscribe(_ => 
                {
                    UIManager.Instance
                        .Show("CommonPopup", new PopupParam()
                            {
                                ArgmentObject = new CommonPopup.PopupParam()
                                {
                                    Type = CommonPopup.PopupType.Double,
                                    Text = string.Format(TextData.Get("Text_Video_Text"), game.GetPresentCoin.ToUnit())
                                }
                            })
                        .SetDecide(() => 
                        {
                            // The reward steps run in the callback handed to the video ad, not
                            // straight after this call.
                            AdVideoIronSource.Show(() =>
                            {
                                canvas.alpha = 0.0f;
                                // Hiding and disabling the button first stops the reward from
                                // being claimed twice from one result.
                                btn.interactable = false;
                                game.CalcPresent();

                                UIManager.Instance.SendEvent(UIEvent.Present);
                            });
                            
                        });

                    SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
                });

            // 初期化時.
            game.StreamStatus
                .Where(s => s == GameStatus.Init)
                .Subscribe(_ =>
                {
                    canvas.alpha = 0.0f;
                    btn.interactable = false;
                });
            
            // ロード時.
            AdVideoIronSource.StreamLoad
                .Subscribe(b => isVideoLoaded = b);

            // リザルト表示時.
            UIManager.Instance.StreamEvent
                .Where(x => x == UIEvent.Result)
                .Where(_ => game.IsPresent)
                .Where(_ => isVideoLoaded)
                .Subscribe(_ =>
                {
                    canvas.alpha = 1.0f;
                    btn.interactable = true;

                    // Starts 500 units to the right of the layout position, e.g. x = 500 when the
                    // default is 0, then eases back after 0.5 s over 0.7 s. EaseOutBack overshoots
                    // slightly before it settles.
                    rect.SetAnchoredPositionX(defaultPos + AnimOffset);
                    LeanTween.moveX(rect, defaultPos, AnimSec)
                        .setDelay(AnimDelay)
                        .setEaseOutBack();
                });

            // Hidden at startup regardless of the streams; only the Result subscription makes it
            // visible.
            canvas.alpha = 0.0f;
            btn.interactable = false;

            // The label shows the configured ratio, e.g. "x2" for a ratio of 2.
            _Text.text = string.Format("x{0}", _DataGame.PresentCoinRatio);
        }
    }
}
