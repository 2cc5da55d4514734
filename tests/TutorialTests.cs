using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGame.App;
using UnityGame.App.Tutorial;
using UnityGame.Core;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The first-play tutorial (a new save loads the additive "Tutorial" scene). The lesson is driven by the typed text
	/// (a tap completes or turns a page) and by clicks on the circle or box hole, which pass to the highlighted button.
	/// </summary>
	public class TutorialTests
	{
		static bool Loaded(string scene) => Enumerable.Range(0, SceneManager.sceneCount).Any(i => SceneManager.GetSceneAt(i).name == scene);

		static bool Active(string name) => GameObject.FindObjectsOfType<GameObject>().Any(g => g.name == name);

		/// <summary>Waits for the page that begins the text, then taps until the tutorial text is gone.</summary>
		static string Read(Phone phone, string first, float max = 40)
		{
			var screen = StoryTests.Until(phone, "CanvasTutorial/TextTutorial: " + first, max);
			for (var i = 0; i < 30 && Active("CanvasTutorial"); i++) phone.Do("tap 540 900", "wait 0.3");
			Assert.False(Active("CanvasTutorial"));
			return screen;
		}

		/// <summary>Waits until the hole (CircleMask or BoxMask) shows, then clicks it.</summary>
		static void Hole(Phone phone, string mask, int clicks = 1)
		{
			for (var t = 0f; !Active(mask) && t < 10; t += 0.1f) phone.Do("wait 0.1");
			for (var i = 0; i < clicks; i++) phone.Do("click " + mask, "wait 0.1");
		}

		/// <summary>Battle 1 of a new save: the stage text, the tap to start, the 30 s countdown, the GameOver screen.</summary>
		static void FirstBattle(Phone phone) => phone.Do("wait 2", "tap 500 500", "tap 500 500", "tap 500 500", "wait 0.5", "tap 540 600", "wait 35");

		[Fact]
		public void ANewSaveRunsBattle1ThenTheCoinBonusAndTheFirstLesson()
		{
			using var phone = new Phone();
			FirstBattle(phone);
			Assert.True(Loaded("Tutorial"));
			Assert.True(TutorialManager.IsTutorial);
			Assert.True(SaveManager.Instance.IsIgnoreSave);
			Assert.Contains("Firebase.LogEvent tutorial_begin", Sdk.Sent);
			Assert.False(Active("WeaponButton"));
			Assert.Contains("TextCoin: 1.06K", phone.Screen());
			phone.Do("click ButtonDecide", "wait 3.1");
			Assert.Contains("TextTutorial: Time's up!", phone.Screen());
			phone.Do("wait 1", "tap 540 900", "wait 0.3");
			Assert.Contains("TextTutorial: Here are 1000 bonus\\ncoins for you!", phone.Screen());
			Read(phone, "Here are");
			Assert.True(Active("CircleMask"));
			Assert.True(GameObject.Find("Black").GetComponent<SpriteRenderer>().enabled);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TutorialFinishedUnloadsTheTutorialSceneThoughIsTutorialIsAlreadyCleared()
		{
			using var phone = new Phone();
			phone.Do("wait 2");
			Assert.True(Loaded("Tutorial"));
			TutorialManager.IsTutorial = false;
			Singleton<GameController>.Instance.SendEvent(GameEvent.TutorialFinished);
			phone.Do("wait 0.1");
			Assert.False(Loaded("Tutorial"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheWholeLessonRunsOnTypedCommandsAndEndsByUnloadingTheTutorial()
		{
			using var phone = new Phone();
			FirstBattle(phone);
			phone.Do("click ButtonDecide");
			Read(phone, "Time's up!");
			var weapon = SaveManager.Instance.GetWeaponData(98);
			Hole(phone, "CircleMask");                                          // Result/Custom
			Read(phone, "Tap your weapon");
			Hole(phone, "BoxMask", 9);                                          // Enhancement/Enhancement, one Lv a click
			Assert.Equal(10UL, weapon.Lv);
			phone.Do("wait 0.4");
			Hole(phone, "BoxMask");                                             // Enhancement/Back
			phone.Do("wait 0.4");
			Hole(phone, "CircleMask");                                          // Result/Retry
			Read(phone, "Now fly again");
			phone.Do("tap 540 600");                                            // battle 2
			Read(phone, "The gauge is full!");
			var count = phone.Screen().Split('\n').First(l => l.StartsWith("CanvasHud/CountDown"));
			phone.Do("wait 2");
			Assert.Equal(0, Time.timeScale);
			Assert.Contains(count, phone.Screen());
			Hole(phone, "CircleMask");                                          // the special-attack button
			Assert.Equal(1, Time.timeScale);
			StoryTests.Until(phone, "open: GameOver", 10);
			phone.Do("wait 3", "click ButtonDecide");
			Read(phone, "Spend coins");
			Hole(phone, "CircleMask");                                          // Result/Gacha
			Hole(phone, "CircleMask");                                          // Gacha/Gacha: the draw gives weapon 100
			Read(phone, "You got a new weapon!");
			Assert.Contains(SaveManager.Instance.Game.WeaponList, w => w.No == 100);
			Hole(phone, "BoxMask");                                             // WeaponDetail/Back
			phone.Do("wait 0.4");
			Hole(phone, "BoxMask");                                             // Gacha/Back
			phone.Do("wait 0.4");
			Hole(phone, "CircleMask");                                          // Result/Custom
			phone.Do("wait 0.7");
			Hole(phone, "CircleMask");                                          // Enhancement/Equipment
			Hole(phone, "BoxMask");                                             // Equipment/Slot2
			phone.Do("wait 0.4");
			Hole(phone, "BoxMask");                                             // the weapon-100 item of Equipment/WeaponList
			phone.Do("wait 0.4");
			Hole(phone, "BoxMask");                                             // WeaponDetail/Equipment
			foreach (var back in new[] { "Equipment/Back", "Enhancement/Back" }) { phone.Do("wait 0.4"); Hole(phone, "BoxMask"); }
			Assert.Contains(100, SaveManager.Instance.Game.EquipWeaponNo);
			phone.Do("wait 0.4");
			Hole(phone, "CircleMask");                                          // Result/Retry
			Read(phone, "Up to three weapons");
			Assert.True(SaveManager.Instance.IsIgnoreSave);
			phone.Do("tap 540 600", "wait 35", "click ButtonDecide");           // battle 3
			Read(phone, "Tutorial complete!");
			Assert.False(SaveManager.Instance.IsIgnoreSave);
			Assert.False(TutorialManager.IsTutorial);
			phone.Do("click ButtonRetry");
			Read(phone, "Good luck, pilot!");
			phone.Do("wait 0.1");
			Assert.False(Loaded("Tutorial"));
			Assert.Contains("Firebase.LogEvent tutorial_complete", Sdk.Sent);
			phone.Boot();
			phone.Do("wait 2");
			Assert.False(Loaded("Tutorial"));
			Assert.Equal(10UL, SaveManager.Instance.GetWeaponData(98).Lv);
			Assert.Empty(Engine.Errors);
		}
	}
}
