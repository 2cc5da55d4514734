/*
 * Shows a popup rectangle ad over a background. DelayPopup waits AdPopupDelay seconds from the
 * data asset, turns the background on, then shows the popup ad and hides the regular rectangle ad.
 * OnClose runs the base close handling and swaps the two ads back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGame.Core.UI;
using UnityGame.Ad;
using UniRx;

namespace UnityGame.App.View
{
    /// <summary>
    /// 広告ポップアップ画面.
    /// </summary>
    public class PopupAd : UIBase
    {
        [SerializeField]
        private DataSystem _DataSystem = null;

        /// <summary>背景.</summary>
        [SerializeField]
        private GameObject _Bg = null;

        /// <summary>
        /// 起動時.
        /// </summary>
        private void Start()
        {
        }

        /// <summary>
        /// 遅らせて表示.
        /// </summary>
        private IEnumerator DelayPopup()
        {
            yield return new WaitForSeconds(_DataSystem.AdPopupDelay);

            _Bg.SetActive(true);

            AdRectanglePopup.Show();
            AdRectangle.Hide();
        }

        /// <summary>
        /// 閉じる時の処理. 
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();

            // Reverses the swap in DelayPopup, so the regular rectangle ad is shown again.
            AdRectanglePopup.Hide();
            AdRectangle.Show();
        }
    }
}
