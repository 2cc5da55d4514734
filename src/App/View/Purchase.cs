/*
 * Gacha screen with two info buttons. Each button opens a MessagePopup whose title and comment are
 * looked up by text ID, and plays the decide sound. Opening the screen plays the decide sound and
 * raises the EventSystem drag threshold to 50. Closing passes -1, which the close handler marks as
 * the default.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Utility;
using UniRx;
using UnityEngine.Events;

namespace UnityGame.App.View
{
    /// <summary>
    /// ガチャ画面.
    /// </summary>
    public class Purchase : UIBase
    {
        /// <summary>ガチャ紹介ボタン.</summary>
        [SerializeField]
        private Button _ButtonIntroduction = null;

        [SerializeField]
        private Button _ButtonNboSCTL = null;

        protected override string HeaderTextId { get { return "Text_Purchase"; } }

        /// <summary>
        /// 起動時.
        /// </summary>
        private void Start()
        {
            // ThrottleFirst ignores repeat clicks within 0.1 s, so a quick double tap opens only
            // one popup.
            _ButtonIntroduction.OnClickAsObservable()
                .ThrottleFirst(System.TimeSpan.FromSeconds(0.1f))
                .Subscribe(_ =>
                {
                    UIManager.Instance
                        .Show("MessagePopup", new PopupParam()
                            {
                                ArgmentObject = new MessagePopup.PopupParam()
                                {
                                    Title   = TextData.Get("Text_Gacha_Introduction_Title"),
                                    Comment = TextData.Get("Text_Gacha_Introduction_Comment")
                                }
                            }
                        );

                    this.PlaySeDecide();
                });

            // Same flow as the introduction button, using the NboSCTL title and comment IDs.
            _ButtonNboSCTL.OnClickAsObservable()
                .ThrottleFirst(System.TimeSpan.FromSeconds(0.1f))
                .Subscribe(_ =>
                {
                    UIManager.Instance
                        .Show("MessagePopup", new PopupParam()
                            {
                                ArgmentObject = new MessagePopup.PopupParam()
                                {
                                    Title   = TextData.Get("Text_Gacha_NboSCTL_Title"),
                                    Comment = TextData.Get("Text_Gacha_NboSCTL_Comment")
                                }
                            }
                        );

                    this.PlaySeDecide();
                });
        }

        /// <summary>
        /// 開く時の処理.
        /// </summary>
        public override void OnOpen()
        {
            base.OnOpen();
            this.PlaySeDecide();

            // This setting stays in effect after the screen closes, so it must stay paired with
            // the -1 reset in OnClose.
            EventSystemController.SetDragThreshold(50);
        }

        /// <summary>
        /// 閉じる時の処理.
        /// </summary>
        public override void OnClose()
        {
            // The base close runs before the threshold is restored.
            base.OnClose();

            // デフォルトに戻す.
            EventSystemController.SetDragThreshold(-1);
        }
    }
}
