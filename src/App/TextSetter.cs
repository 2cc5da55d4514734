/*
 * Fills this GameObject's Text once at start with a localized string from TextData, and replaces
 * its font when TextData supplies one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App
{
    /// <summary>
    /// テキスト設定.
    /// </summary>
    public class TextSetter : MonoBehaviour
    {
        /// <summary>共通テキスト.</summary>
        private enum CommonText
        {
            /// <summary>なし.</summary>
            None = 0,
            /// <summary>スコア（横画面用）.</summary>
            Score = 01,
            /// <summary>共通・戻る.</summary>
            CmnBack = 02
        }

        /// <summary>共通テキスト.</summary>
        [SerializeField] private CommonText _CommonText = CommonText.None;

        /// <summary>指定変数名.</summary>
        [SerializeField] private string _VariableName = "";

        /// <summary>
        /// 開始処理.
        /// </summary>
        private void Start()
        {
            var text = this.gameObject.GetText();

            switch (_CommonText)
            {
                case CommonText.None:
                    // With None, the inspector's _VariableName is the lookup key.
                    text.text = TextData.Get(_VariableName);
                    break;
                default:
                    // Other values build the key from the enum name, so Score looks up
                    // "Text_Score" and CmnBack looks up "Text_CmnBack".
                    text.text = TextData.Get("Text_" + _CommonText.ToString());
                    break;
            }

            var font = TextData.Font;
            // Unity's object truth test skips a null or destroyed font, leaving the current one.
            if (font)
            {
                text.font = font;
            }
        }
    }
}
