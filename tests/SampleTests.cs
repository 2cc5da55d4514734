using System;
using System.Collections.Generic;
using System.IO;
using Start;
using StandIn;
using UnityEngine;
using UnityGame.App.Sample;
using Xunit;

namespace Tests
{
	public class SampleTests
	{
		static float X<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>().transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;

		[Fact]
		public void TheSampleSceneCountsFadesOpensPopupsSlidesFillsAndMovesTheSwipedSprite()
		{
			var logs = new List<string>();
			Action<string, string, LogType> log = (m, s, t) => logs.Add(m);
			var data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Application.logMessageReceived += log;
			try
			{
				var phone = Program.Boot(data, SystemLanguage.English, 1080, 1920, TextWriter.Null, "sample");
				void Do(params string[] commands) { foreach (var c in commands) Assert.True(phone.Run(c), c); }

				// The score ticks each second and shows in SamplePopup1; popups log their close, decide and cancel.
				Do("click ButtonPopup", "wait 2.5");
				Assert.Contains("open: SamplePopup1\nCanvasUI/SamplePopup1/UI/TextScore: 1\n", Device.Screen().Replace("\r", ""));
				Do("click ButtonClose", "wait 0.3", "click ButtonShare", "click ButtonDecide", "wait 0.3", "click ButtonShare", "click ButtonCancel", "wait 0.3");
				Assert.Equal(new[] { "ShowSamplePopup1 close", "ShowSamplePopup2 decide", "ShowSamplePopup2 close", "ShowSamplePopup2 cancel", "ShowSamplePopup2 close" },
					logs.FindAll(l => l.StartsWith("Show")));
				Assert.Contains("DelayAction test", logs);

				// The chained fade: black out and in, white out and in, about 3 s in all.
				Do("click ButtonFade", "wait 0.25");
				Assert.Contains("fade: black", Device.Screen());
				Do("wait 1.5");
				Assert.Contains("fade: white", Device.Screen());
				Do("wait 1.5");
				Assert.DoesNotContain("fade:", Device.Screen());

				// The fill slides in; a double tap on its alert shows one alert, whose answer is logged; review goes to Plugins.
				Do("click ButtonFill2");
				Assert.InRange(X<SampleFill2>(), 1, 1079);
				Do("wait 0.1", "click ButtonAlert", "click ButtonAlert", "alert 0", "click ButtonReview");
				Assert.Equal(0, X<SampleFill2>());
				Assert.Contains("CanvasUI/SampleFill2/UI/TextDpi: dpi:1", Device.Screen());
				Assert.Single(Sdk.Sent.FindAll(s => s.StartsWith("Plugins.ShowAlert test")));
				Assert.Contains("CallbackAlert decide", logs);
				Assert.Contains("Plugins.ShowReviewPage 1364756419", Sdk.Sent);
				Do("click ButtonClose", "wait 0.2");
				Assert.Equal(1080, X<SampleFill2>());
				Assert.DoesNotContain("SampleFill2", Device.Screen());

				// A swipe up, then left, sends the sprite to those edges (half its size inside).
				Do("drag 540 960 540 1500 0.3", "wait 0.6", "drag 540 960 100 960 0.3", "wait 0.6");
				Assert.Contains("sprite SampleSwipe: 60 1860", Device.Screen());
				Assert.Empty(Engine.Errors);
			}
			finally
			{
				Application.logMessageReceived -= log;
				try { Directory.Delete(data, true); } catch (IOException) { }
			}
		}
	}
}
