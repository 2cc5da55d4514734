// Stand-in for Unity's immediate-mode GUI (GUI, GUIUtility, GUIStyle, GUIStyleState), which only the debug menu and the
// fade draw with in OnGUI: nothing is drawn and no GUI button is ever pressed.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text, GUIStyle style) => false;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
	}

	public class GUIStyleState { public Color textColor; }
	public class GUIStyle { public int fontSize; public GUIStyleState normal = new GUIStyleState(); }
}
