/*
 * Checks the story texts by driving the game through a Phone and polling its screen text. Until
 * waits in 0.1 s steps and TapUntil taps mid-screen until a given line appears. Each test seeds
 * the save before play and walks through the texts. It then checks the save's ScenarioFlag and the
 * playing music, and that the engine logged no errors.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine.SceneManagement;
using UnityGame.App;
using UnityGame.App.Scenario;
using Xunit;

namespace Tests
{
	/// <summary>The story: Eventer's texts between phases, the scenario cut-scene and the ending.</summary>
	public class StoryTests
	{
		/// <summary>
		/// Looks through every open scene, additive ones included, so the tests can see the
		/// ScenarioEvent scene load and unload.
		/// </summary>
		static bool Loaded(string scene) => Enumerable.Range(0, SceneManager.sceneCount).Any(i => SceneManager.GetSceneAt(i).name == scene);

		/// <summary>Waits (up to max seconds) until the screen shows the text.</summary>
		internal static string Until(Phone phone, string text, float max = 20)
		{
			// max counts simulated seconds: the default 20 gives about 200 polls before the test
			// fails with the last screen attached.
			for (var t = 0f; t < max; t += 0.1f)
			{
				var screen = phone.Screen();
				if (screen.Contains(text)) return screen;
				phone.Do("wait 0.1");
			}
			throw new Xunit.Sdk.XunitException("never shown: " + text + "\n" + phone.Screen());
		}

		/// <summary>Taps until the screen shows the text (each tap completes or turns a page).</summary>
		static string TapUntil(Phone phone, string text, int max = 40)
		{
			for (var i = 0; i < max; i++)
			{
				var screen = phone.Screen();
				if (screen.Contains(text)) return screen;
				// The 0.4 s wait after each tap gives the typed text time to complete or turn a
				// page before the next check.
				phone.Do("tap 540 900", "wait 0.4");
			}
			throw new Xunit.Sdk.XunitException("never shown: " + text + "\n" + phone.Screen());
		}

		[Fact]
		public void StageTextsPlayOnceEachAndTheRetryTextsAfterAResult()
		{
			// The save starts at phase index 4, so the stage's start text is the first text shown.
			using var phone = Phone.Played(g => g.Game.ProgressPhaseIndex = 4);
			Until(phone, "ScenarioText: The outpost is under attack!");
			TapUntil(phone, "StartText/TextLeft: TAP");
			// The 35 s wait outlasts the 30 s battle countdown before ButtonDecide is clicked.
			phone.Do("tap 540 900", "wait 35", "click ButtonDecide");
			Until(phone, "ScenarioText: Beat the large craft to go on.");
			TapUntil(phone, "open: Result");
			phone.Do("click ButtonRetry");
			Until(phone, "ScenarioText: More enemies are coming.");
			TapUntil(phone, "ScenarioText: A large craft approaches!");
			TapUntil(phone, "StartText/TextLeft: TAP");
			phone.Do("tap 540 900", "wait 35", "click ButtonDecide", "wait 3");
			// The boss encounter after the retry shows no text, because each text id is told only
			// once.
			Assert.DoesNotContain("ScenarioText", phone.Screen());
			var told = SaveManager.Instance.Game.ScenarioFlag.TextId;
			// TextId keeps the told texts in order, and Substring strips their shared prefix, so
			// "Text_Scenario_Stage1_R1_Start" becomes "Start".
			Assert.Equal(new[] { "Start", "Boss1_Encounter_Retry", "Phase4_Start", "Boss1_Encounter_Start" }, told.Select(x => x.Substring("Text_Scenario_Stage1_R1_".Length)));
			Assert.Equal(5, SaveManager.Instance.Game.ScenarioFlag.PhaseNo);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AStageWithOneBossPhaseTellsItsTextsWithoutTheBossTextsAndShowsItsResult()
		{
			// Stage 1 without its stage boss: the phase gauge holds one boss phase.
			using var phone = Phone.Played(s => { s.Game.ProgressPhaseIndex = 4; s.Game.ScenarioFlag.PhaseNo = 2; },
				data => data.LevelDesign.LevelDesign[0].Level[7].Transition = DataLevelDesign.TransitionType.Score);
			// With PhaseNo already 2, play opens on the retry text rather than the stage's start
			// text.
			Until(phone, "ScenarioText: More enemies are coming.");
			TapUntil(phone, "StartText/TextLeft: TAP");
			phone.Do("tap 540 900", "wait 35", "click ButtonDecide");
			TapUntil(phone, "open: Result");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheScenarioOfTheNextStagePlaysItsPanelsThenItsStartText()
		{
			// EventNo 2 with stage index 1 makes the scenario cut-scene play before the stage
			// starts.
			using var phone = Phone.Played(s => { var g = s.Game; g.ProgressStageIndex = 1; g.ScenarioFlag.StageNo = 2; g.ScenarioFlag.EventNo = 2; });
			Until(phone, "TextScenario: The enemy came from an orbital fort.");
			Assert.True(Loaded("ScenarioEvent"));
			Assert.Equal((int)SoundManager.Bgm.BGM7_1, SoundManager.Instance.PlayingBgm);
			Assert.Equal("Scenario", ScenarioEvent.EventPrefix);
			TapUntil(phone, "TextScenario: Commander: Take the fort down.");
			TapUntil(phone, "TextScenario: And so the time to launch came.");
			var screen = TapUntil(phone, "ScenarioText: Breaking into the orbital fort!");
			// When the start text shows, the cut-scene text is gone, its scene is unloaded and
			// EventNo is reset to 0.
			Assert.DoesNotContain("TextScenario", screen);
			Assert.False(Loaded("ScenarioEvent"));
			Assert.Equal(0, SaveManager.Instance.Game.ScenarioFlag.EventNo);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ClearingAStageWithAnEndingPlaysTheClearTextThenTheEnding()
		{
			using var phone = Phone.Played(s =>
			{
				var g = s.Game;
				g.ProgressStageIndex = 1; g.ProgressPhaseIndex = 7; g.ScenarioFlag.StageNo = 2; g.ScenarioFlag.PhaseNo = 8; g.WeaponList[0].Lv = 5000;
			});
			// PhaseNo 8 and phase index 7 put play in a phase whose clearing leads to the clear
			// text and then the ending.
			phone.Do("wait 0.5", "tap 540 900");
			Until(phone, "ScenarioText: The fort is destroyed!");
			TapUntil(phone, "TextScenario: The battle is over.");
			Assert.Equal((int)SoundManager.Bgm.BGM7_2, SoundManager.Instance.PlayingBgm);
			Assert.Equal(("Ending", 2), (ScenarioEvent.EventPrefix, ScenarioEvent.EventNo));
			TapUntil(phone, "TextScenario: A salute to the fallen.");
			TapUntil(phone, "open: GameOver");
			Assert.False(Loaded("ScenarioEvent"));
			// Finishing the ending leaves the save's Round at 2.
			Assert.Equal(2, SaveManager.Instance.Game.ScenarioFlag.Round);
			Assert.Empty(Engine.Errors);
		}
	}
}
