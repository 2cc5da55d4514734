using UnityEngine.UI;

namespace UnityGame.Core
{
	public static class TextExtension
	{
		/// <summary>
		/// Sets the text colour's alpha and keeps r, g and b.
		/// </summary>
		public static void SetColorA(this Text text, float a)
		{
			var color = text.color;
			color.a = a;
			text.color = color;
		}
	}
}
