/*
 * Sets the line spacing of this GameObject's Text once at start, choosing one of three inspector
 * values by the app's current language.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App
{
    /// <summary>
    /// 行間を言語に合わせて変更.
    /// </summary>
    public class TextLineSpacingSetter : MonoBehaviour
    {
        /// <summary>行間調整 日本語.</summary>
        [SerializeField] private float _ja = 1.00f;

        /// <summary>行間調整 英語.</summary>
        [SerializeField] private float _en = 1.00f;

        /// <summary>行間調整 中国語.</summary>
        [SerializeField] private float _zh = 1.00f;

        /// <summary>
        /// 開始処理.
        /// </summary>
        void Start()
        {
            var text = this.gameObject.GetText();
            if (text == null)
            {
                return;
            }

            // All three Chinese system languages use _zh, Japanese uses _ja, and every other
            // language, English included, falls back to _en.
            switch (AppLanguage.Language)
            {
                case SystemLanguage.Japanese:
                    text.lineSpacing = _ja;
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    text.lineSpacing = _zh;
                    break;
                default:
                    text.lineSpacing = _en;
                    break;
            }
        }
    }
}
