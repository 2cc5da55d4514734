using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGame.App;
using UnityGame.Utility;

namespace Start
{
	/// <summary>The scenes of the build, made in code as the scene files would hold them.</summary>
	public static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene("Init", BuildInit);
			Engine.RegisterScene("Game", GameScene.Build);
			Engine.RegisterScene("ScenarioText", GameScene.BuildScenarioText);
			Engine.RegisterScene("Tutorial", StoryScenes.BuildTutorial);
			Engine.RegisterScene("ScenarioEvent", StoryScenes.BuildScenarioEvent);
		}

		/// <summary>Scene 0: the boot object and the splash that outlives the load.</summary>
		static void BuildInit()
		{
			Build.Object("Init", null, typeof(Init));
			var canvas = Build.UI("CanvasSplash", null, typeof(Canvas), typeof(CanvasScaler));
			var image = Build.UI("Splash", canvas.transform, typeof(Image));
			canvas.AddComponent<Splash>().Set("_Splash", image.transform);
		}

	}
}
