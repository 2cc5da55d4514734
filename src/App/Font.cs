/*
 * On Start, FontSetter gives this GameObject's Text the shared TextData.Font. It changes nothing
 * when either the Text or the font is null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App
{
	public class FontAsset : MonoBehaviour
	{
		[SerializeField]
		private Font	_Font = null;

		public Font Data{ get { return _Font; } }
	}

	public class FontSetter : MonoBehaviour
	{
		
		void Start()
		{
			Text text = this.gameObject.GetText();
			if (text == null){
				return;
			}
			Font font = TextData.Font;
			if (font == null){
				return;
			}
			text.font = font;
		}


	}
}
