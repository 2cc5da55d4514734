/*
 * Drives the header bar from UIManager streams. A non-null header parameter sets the title from
 * TextData; only at hierarchy 0 does it also show the result object and open the header. A null
 * parameter closes the header. On tall screens the bar is made taller by the safe-area margin and
 * moved down 66 units. On gacha show and hide it switches between the total-coin and gacha-ticket
 * displays by CanvasGroup alpha.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityEngine.UI;
using UniRx;
using UnityEngine.SceneManagement;

///////////////////////////////////////////////////
namespace UnityGame.App.View
{
    public class Header : UIBase
    {
        public override bool IsEnableBg
        {
            get
            {
                return false;
            }
        }

        [SerializeField]
        private Text _TextName = null;

        [SerializeField]
        private GameObject _Result = null;

        [SerializeField]
        private CanvasGroup _CGTotalCoin = null;

        [SerializeField]
        private CanvasGroup _CGGachaTicket = null;

        public class Parameter
        {
            public string TextId { get; set; }
            public int Hierarchy { get; set; }
        }


        private void Start()
        {
            UIManager.Instance.OnHeader().Subscribe(parameter => {

                if (parameter != null)
                {
                    _TextName.text = TextData.Get(parameter.TextId);
                    // At a deeper hierarchy the title text still changes, but the result object is
                    // hidden and OnOpen is not called.
                    _Result.SetActive(parameter.Hierarchy == 0);
                    if (parameter.Hierarchy == 0)
                    {
                        OnOpen();
                    }
                }
                else
                {
                    OnClose();
                }
            });
            if (UnityGame.Ad.AdUtility.IsVerticallyLong())
            {
                RectTransform rect = _UI.GetRectTransform();
                Vector2 size = rect.sizeDelta;
                size.y += UnityGame.Ad.AdUtility.SafeAreaMarginHeader;
                rect.sizeDelta = size;
                rect.AddAnchoredPositionY(-66);
            }

            //　コイン切り替え

            int ticket = 0;
            // The local ticket holds the latest count pushed here and is read by the two ShowGacha
            // subscriptions below. Their filters are complementary, so exactly one of them runs
            // per ShowGacha event: any positive count shows tickets, and zero or less shows coins.
            UIManager.Instance.StreamGachaTicket.Subscribe(x => ticket = x);

            // ガチャチケット枚数コイン
            UIManager.Instance.StreamEvent
                .Where(x => x == UIEvent.ShowGacha)
                .Where(_ => ticket > 0)
                .Subscribe(_ =>
                {
                _CGTotalCoin.alpha = 0;
                _CGGachaTicket.alpha = 1;
            });

            UIManager.Instance.StreamEvent
                .Where(x => x == UIEvent.ShowGacha)
                .Where(_ => ticket <= 0)
                .Subscribe(_ => {
                _CGTotalCoin.alpha = 1;
                _CGGachaTicket.alpha = 0;
            });

            UIManager.Instance.StreamEvent
                .Where(x => x == UIEvent.HideGacha)
                .Subscribe(_ => {
                _CGTotalCoin.alpha = 1;
                _CGGachaTicket.alpha = 0;
            });
            
        }
    }
}
