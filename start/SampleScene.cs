/*
 * Builds the sample UI scene in code, which Program.Boot registers as "Sample" in place of the
 * game's scenes. It makes a camera, a FadeManager, an EventSystem and a "CanvasUI" canvas. Under
 * the canvas go SampleUI with its test buttons and the popup and fill screens, and outside it a
 * swipeable sprite. Each screen gets its own close button, and most get an opener button placed
 * among SampleUI's buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGame.App;
using UnityGame.App.Sample;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Touch;

namespace Start
{
	/// <summary>The sample UI scene (`--scene sample`): SampleUI's test buttons, its popups and fills under the UI canvas,
	/// and a sprite that a swipe sends to the screen's edge. Buttons are wired as the inspector would.</summary>
	public static class SampleScene
	{
		public static void Build()
		{
			// The camera sits at z -10 so it sees the sprites at z 0; orthographic size 8 shows 16
			// world units from bottom to top.
			var camera = Start.Build.Object("Main Camera", null, typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 0, -10);
			camera.GetComponent<Camera>().orthographicSize = 8;
			Start.Build.Object("FadeManager", null, typeof(FadeManager));
			Start.Build.Object("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));

			var canvas = Start.Build.UI("CanvasUI", null, typeof(Canvas), typeof(CanvasScaler), typeof(UIManager));
			canvas.tag = "CanvasUI";
			// The canvas size matches the default 1080x1920 screen that Program uses.
			canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
			var c = canvas.transform;

			var sample = Start.Build.UI("SampleUI", c, typeof(SampleUI));
			var ui = sample.GetComponent<SampleUI>();
			Button("ButtonFade", sample.transform, ui, "OnClickTestFade");
			Button("ButtonPopup", sample.transform, ui, "OnClickTestPopup");
			Button("ButtonShare", sample.transform, ui, "OnClickTestShare");
			Button("ButtonPooler", sample.transform, ui, "OnClickTestPooler");

			// `root` is an out variable reused by each Screen call, so the Button and Text calls
			// after each screen attach to that screen's root.
			var popup1 = Start.Build.Screen<SamplePopup1>("SamplePopup1", c, out var root);
			popup1.Set("_SampleUI", sample);
			Start.Build.Text("TextScore", root);
			// Its close button sits at the top, which SafeAreaSetterEx keeps clear of a tall screen's top.
			popup1.gameObject.AddComponent<UnityGame.App.View.SafeAreaSetterEx>();
			Start.Build.Button("ButtonClose", root, popup1, "OnClose").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 400);

			var popup2 = Start.Build.Screen<SamplePopup2>("SamplePopup2", c, out root);
			Button("ButtonDecide", root, popup2, "OnDecide");
			Button("ButtonCancel", root, popup2, "OnCancel");
			Button("ButtonClose", root, popup2, "OnClose");

			var ad = Start.Build.Screen<SamplePopupAd>("SamplePopupAd", c, out root);
			Button("ButtonClose", root, ad, "OnClose");
			// The opener sits under SampleUI's transform beside the test buttons, but its click
			// goes to the ad popup's OnOpen.
			Button("ButtonPopupAd", sample.transform, ad, "OnOpen");

			var fill2 = Start.Build.Screen<SampleFill2>("SampleFill2", c, out root);
			Start.Build.Text("TextDpi", root);
			Start.Build.Text("TextScreen", root);
			Start.Build.UI("ButtonAlert", root, typeof(Image), typeof(Button));
			Start.Build.UI("ButtonReview", root, typeof(Image), typeof(Button));
			Button("ButtonClose", root, fill2, "OnClose");
			Button("ButtonFill2", sample.transform, fill2, "OnOpen");

			var fill3 = Start.Build.Screen<SampleFill3>("SampleFill3", c, out root);
			Button("ButtonClose", root, fill3, "OnClose");
			Button("ButtonFill3", sample.transform, fill3, "OnOpen");

			var swipe = Start.Build.Object("SampleSwipe", null, typeof(SpriteRenderer), typeof(Swipe), typeof(SampleSwipe));
			swipe.GetComponent<SpriteRenderer>().sprite = Start.Build.Sprite("SampleSwipe");
		}

		/// <summary>
		/// Handlers are passed by method name as a string, so renaming a handler means updating
		/// these names too.
		/// </summary>
		static void Button(string name, Transform parent, Object target, string method) => Start.Build.Button(name, parent, target, method);
	}
}
