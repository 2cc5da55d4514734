using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Scenario;
using UnityGame.App.Tutorial;

namespace Start
{
	/// <summary>The additive scenes of the first-play tutorial and the story cut-scenes.</summary>
	public static class StoryScenes
	{
		static GameObject Sprite(string name, Transform parent, bool active = true, params Type[] components)
		{
			var go = Build.Object(name, parent, new[] { typeof(SpriteRenderer) }.Concat(components).ToArray());
			go.GetComponent<SpriteRenderer>().sprite = Build.Sprite(name);
			go.SetActive(active);
			return go;
		}

		/// <summary>A canvas of typed text (a Text with its TypefaceAnimator and line spacing) under a CanvasGroup.</summary>
		static (CanvasGroup group, Text text) TypedText(string canvas, string text)
		{
			var go = Build.UI(canvas, null, typeof(Canvas), typeof(CanvasScaler), typeof(CanvasGroup));
			var t = Build.Text(text, go.transform);
			t.gameObject.AddComponent<TypefaceAnimator>();
			t.gameObject.AddComponent<UnityGame.App.TextLineSpacingSetter>().Set("_en", 1.2f);
			return (go.GetComponent<CanvasGroup>(), t);
		}

		/// <summary>
		/// "Tutorial": the blocker (dimmed or clear, a collider that eats clicks), the circle and box holes whose
		/// TutorialRaycaster passes clicks to the highlighted button, the button effects and the typed text.
		/// </summary>
		public static void BuildTutorial()
		{
			var black = Sprite("Black", null, true, typeof(BoxCollider));
			black.GetComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			var circle = Build.Object("CircleMask", null, typeof(SphereCollider), typeof(SpriteMask), typeof(TutorialRaycaster));
			circle.SetActive(false);
			var box = Build.Object("BoxMask", null, typeof(BoxCollider), typeof(SpriteMask), typeof(TutorialRaycaster));
			box.SetActive(false);
			var effect2 = Build.Object("BtnEffect2", null);
			Sprite("Emphasis", effect2.transform);
			effect2.SetActive(false);
			var (group, _) = TypedText("CanvasTutorial", "TextTutorial");
			group.gameObject.SetActive(false);
			var effects = new[] { "CustomButton", "CommonButton", "LongButton", "LightA", "LightB" }.Select(n => Build.Sprite("Effect" + n)).ToArray();
			Build.Object("TutorialManager", null).AddComponent<TutorialManager>().Set("_DataGame", Program.Data.Game).Set("_Black", black)
				.Set("_CircleMask", circle).Set("_BoxMask", box).Set("_BoxView", Sprite("BoxView", null, false)).Set("_Canvas", group.gameObject)
				.Set("_BtnEffect", Sprite("BtnEffect", null, false)).Set("_BtnEffect2", effect2).Set("_SpriteEffect", effects);
		}

		/// <summary>
		/// "ScenarioEvent": its own camera, the map, black, human and death panels, the spinning markers, one map and
		/// human position per stage, and the typed text over a background.
		/// </summary>
		public static void BuildScenarioEvent()
		{
			var camera = Build.Object("ScenarioCamera", null, typeof(Camera)).GetComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 6.4f;
			GameObject Marker(string name, Transform parent)
			{
				var go = Build.Object(name, parent);
				Sprite(name + "Ring", go.transform);
				return go;
			}
			var map = Sprite("WorldMap", null, false);
			var human = Sprite("Human", null, false);
			var image = Sprite("ImageHuman", human.transform);
			var stages = Program.Data.LevelDesign.LevelDesign.Count;
			var positionMap = Enumerable.Range(0, stages).Select(i => Build.Object("MapStage" + (i + 1), map.transform)).ToArray();
			var positionHuman = Enumerable.Range(0, stages).Select(i => Build.Object("HumanStage" + (i + 1), image.transform)).ToArray();
			for (var i = 0; i < stages; i++)
			{
				positionMap[i].transform.localPosition = new Vector3(-3 + 2 * i, 1 - i, 0);
				positionHuman[i].transform.localPosition = new Vector3(-1 + i, 2 - i, 0);
			}
			var (group, text) = TypedText("CanvasScenario", "TextScenario");
			group.alpha = 0;
			var scenario = Build.Object("ScenarioEvent", null).AddComponent<ScenarioEvent>();
			scenario.Set("_WorldMap", map).Set("_Black", Sprite("Black", null)).Set("_Human", human).Set("_Death", Sprite("Death", null, false))
				.Set("_CanvasGroup", group).Set("_Text", text).Set("_Anim", text.GetComponent<TypefaceAnimator>()).Set("_Camera", camera)
				.Set("_TargetMap", Marker("TargetMap", map.transform)).Set("_ImageHuman", image).Set("_TargetHuman", Marker("TargetHuman", human.transform))
				.Set("_TargetHumanMini", Marker("TargetHumanMini", human.transform)).Set("_PositionMap", positionMap).Set("_PositionHuman", positionHuman)
				.Set("_HumanCenterPos", Enumerable.Range(0, stages).Select(i => new Vector2(0, 1)).ToArray());
		}
	}
}
