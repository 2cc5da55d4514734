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
            UIManager _instance = UIManager.Instance;
            // A null parameter closes the header; a non-null one updates the title, and only
            // hierarchy 0 shows the result panel and opens the header.
            _instance.OnHeader().Subscribe(parameter => {

                if (parameter != null)
                {
                    _TextName.text = TextData.Get(parameter.TextId);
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
            // On tall screens the header grows by 132 and moves down by half of that, 66, so its
            // bottom edge moves down by the full 132.
            if (UnityGame.Ad.AdUtility.IsVerticallyLong())
            {
                RectTransform _rect_t = _UI.GetRectTransform();
                Vector2 v2 = _rect_t.sizeDelta;
                v2.y += UnityGame.Ad.AdUtility.SafeAreaMarginHeader;
                _rect_t.sizeDelta = v2;
                _rect_t.AddAnchoredPositionY(-66);
            }

            //　コイン切り替え

            int ticket = 0;
            // Holds the latest ticket count so the ShowGacha handlers below can choose between the
            // coin and ticket displays.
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

            // Zero or negative tickets fall back to showing coins.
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
