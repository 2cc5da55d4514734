/*
 * Plays whole rounds on a phone relaunched past the tutorial, driving it with tap, drag and wait
 * commands and reading the text dump of the screen. Some tests hook Engine.BeforeFrame to catch
 * sounds, effects and HUD shake that may be over by the time a command returns. Later tests
 * relaunch the same data folder with Boot to check what the save keeps, and how a damaged save or
 * a different system language changes the start.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityGame.App;
using Xunit;

namespace Tests
{
	/// <summary>A round from start to retry, played on the device.</summary>
	public class RoundTests
	{
		/// <summary>
		/// Converts a world position to a screen pixel string of whole numbers, in the "x y" form
		/// the drag command takes.
		/// </summary>
		static string Pixel(Vector3 world) { var p = Camera.main.WorldToScreenPoint(world); return $"{p.x:F0} {p.y:F0}"; }

		[Fact]
		public void ARoundOpensWithTheStageTextThenWaitsForATap()
		{
			using var phone = Phone.Played();
			var screen = phone.Screen();
			Assert.Contains("CanvasHud/Score: 0", screen);
			Assert.Contains("CanvasHud/StageName: STAGE 1 Outpost", screen);
			Assert.Contains("CanvasScenarioText/ScenarioText: The outpost is under attack!", screen);
			phone.Do("tap 540 1000", "wait 0.1");
			Assert.Contains("ScenarioText: All fighters, intercept!", phone.Screen());
			phone.Do("tap 540 1000", "wait 0.1");
			Assert.Contains("CanvasHud/StartText/TextLeft: TAP", phone.Screen());
			Assert.DoesNotContain("ScenarioText", phone.Screen());
			Assert.Equal(new[] { GameStatus.Init }, phone.Statuses);
			phone.Do("tap 540 1000", "wait 0.5");
			Assert.Equal(GameStatus.Play, phone.Statuses.Last());
			Assert.DoesNotContain("TextLeft", phone.Screen());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheShipFollowsTheDragInsideTheScreenAndItsShotsKillEnemiesForScore()
		{
			using var phone = Phone.Played();
			phone.StartRound();
			bool sound = false, effect = false;
			// Sampled before each frame, since the death sound and effect may end before the waits
			// return; the flags can only turn true, never back.
			Engine.BeforeFrame += () =>
			{
				sound |= Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip.name.StartsWith("SeEnemyDie"));
				effect |= Object.FindObjectsOfType<UnityGame.Core.Effect.EffectBase>().Any();
			};
			phone.Do("drag 540 360 300 900 0.5");
			Assert.Contains("player: 300 900", phone.Screen());
			// The target lies far off screen, yet the ship ends at 1080 170, so its position is
			// kept inside the screen.
			phone.Do("drag 300 900 5000 -500 0.5");
			Assert.Contains("player: 1080 170", phone.Screen());
			phone.Do("drag 1080 170 540 360 0.3", "wait 4");
			var screen = phone.Screen();
			Assert.Matches("Unit/Shell: [1-9]", screen);
			Assert.True(phone.Game.CrashedEnemyCount > 0);
			// Dropping carriage returns makes the line end match on any platform, and the newline
			// makes this match only a score that is exactly 0.
			Assert.DoesNotContain("CanvasHud/Score: 0\n", screen.Replace("\r", ""));
			Assert.True(sound && effect);
			// The enemies fade in from alpha 0 as they appear.
			Assert.Contains(Object.FindObjectsOfType<UnitEnemyBase>(), e => e.transform.Find("Body").GetComponent<SpriteRenderer>().color.a == 1);
			// The shooters of the second phase fire fans of enemy shells.
			phone.Do("wait 8");
			Assert.Matches("Unit/EnemyShell: [1-9]", phone.Screen());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TouchingAnEnemyBlinksTheShipAndTakesThePenaltyOffTheCountdown()
		{
			using var phone = Phone.Played();
			phone.StartRound();
			phone.Do("wait 2");
			// Picks the lowest enemy whose y is still above -3 as the one the ship will be dragged
			// into.
			var enemy = Object.FindObjectsOfType<UnitEnemyBase>().OrderBy(e => e.transform.position.y).First(e => e.transform.position.y > -3);
			var hud = GameObject.Find("CanvasHud").transform;
			var shake = 0f;
			// Keeps the largest HUD offset seen during the hit; it stays zero unless the screen
			// shakes.
			Engine.BeforeFrame += () => shake = Mathf.Max(shake, hud.localPosition.magnitude);
			var before = float.Parse(GameObject.FindWithTag("CountDown").GetComponent<UnityEngine.UI.Text>().text);
			// Drags the ship from its own pixel to one world unit below the enemy in 0.1 s, so
			// that the two touch.
			phone.Do($"drag {Pixel(GameObject.FindWithTag("Unit/Player").transform.position)} {Pixel(enemy.transform.position + Vector3.down)} 0.1", "wait 0.2");
			Assert.Contains(GameEvent.Death, phone.Events);
			var after = float.Parse(GameObject.FindWithTag("CountDown").GetComponent<UnityEngine.UI.Text>().text);
			// The drop must be at least 3 and at most 3.6, which leaves room for the countdown
			// time that passes while the drag and the wait run.
			Assert.InRange(before - after, 3f, 3.6f);
			Assert.Contains(GameObject.FindWithTag("Unit/Player").GetComponentsInChildren<SpriteRenderer>(), s => s.color.a < 1);
			Assert.True(shake > 0);
		}

		[Fact]
		public void TheCountdownEndsTheRoundAndTheScoreBecomesSavedCoins()
		{
			using var phone = Phone.Played();
			phone.StartRound();
			phone.Do("wait 31");
			Assert.Equal(GameStatus.GameOver, phone.Statuses.Last());
			var score = SaveManager.Instance.Game.Score;
			// Coins are a tenth of the score but never below 1: a score of 0 still gives 1, and a
			// score of 1234 gives 123.
			var coins = CustomInteger.Max(score * 0.1f, 1);
			Assert.Equal(coins, SaveManager.Instance.Game.Coin);
			phone.Do("wait 3");
			Assert.Contains("open: GameOver", phone.Screen());
			Assert.Contains("GameOver/UI/TextCoin: " + coins.ToUnit(), phone.Screen());
			phone.Do("click ButtonDecide", "wait 3");
			Assert.Contains("open: Result", phone.Screen());
			Assert.Contains("Result/UI/TextTotalCoin: " + coins.ToUnit(), phone.Screen());
			phone.Do("click ButtonRetry", "wait 0.5");
			// Skips the three statuses of the finished round; the retry then adds Retry and Init.
			Assert.Equal(new[] { GameStatus.Retry, GameStatus.Init }, phone.Statuses.Skip(3));
			Assert.Contains("CanvasHud/Score: 0", phone.Screen());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheSaveKeepsCoinsAndWeaponsAcrossLaunchesAndATamperedSaveStartsAnew()
		{
			using var phone = Phone.Played();
			phone.StartRound();
			phone.Do("wait 31");
			var coins = SaveManager.Instance.Game.Coin;
			Assert.True(File.Exists(Path.Combine(phone.DataPath, "game.bin")) && File.Exists(Path.Combine(phone.DataPath, "system.bin")));
			// The save file does not hold the field name as plain text.
			Assert.DoesNotContain("\"Coin\"", File.ReadAllText(Path.Combine(phone.DataPath, "game.bin")));
			phone.Boot();
			Assert.Equal(coins, SaveManager.Instance.Game.Coin);
			// Played saved a play count of 1, and the finished round brings it to 2.
			Assert.Equal(2, SaveManager.Instance.Game.PlayCount);
			Assert.Contains("CanvasHud/TotalCoin: " + coins.ToUnit(), phone.Screen());
			var file = Path.Combine(phone.DataPath, "game.bin");
			var bytes = File.ReadAllBytes(file);
			// Flips bits in the middle byte of the game save; the next launch must reject it and
			// start from defaults, with weapon 98 equipped first.
			bytes[bytes.Length / 2] ^= 0x5A;
			File.WriteAllBytes(file, bytes);
			phone.Boot();
			Assert.Equal(0, SaveManager.Instance.Game.PlayCount);
			Assert.Equal(new CustomInteger(0), SaveManager.Instance.Game.Coin);
			Assert.Equal(98, SaveManager.Instance.Game.EquipWeaponNo[0]);
		}

		[Fact]
		public void TheSystemLanguagePicksTheTextsAndTheFont()
		{
			using var phone = new Phone(SystemLanguage.Japanese);
			Assert.Contains("CanvasHud/StageName: ステージ1 前線基地", phone.Screen());
			Assert.Equal("Font_ja", GameObject.Find("StageName").GetComponent<UnityEngine.UI.Text>().font.name);
			// French shows the English text and font.
			phone.Boot(SystemLanguage.French);
			Assert.Contains("CanvasHud/StageName: STAGE 1 Outpost", phone.Screen());
			Assert.Equal("Font_en", GameObject.Find("StageName").GetComponent<UnityEngine.UI.Text>().font.name);
			foreach (var (language, name, font) in new[] { (SystemLanguage.Korean, "스테이지1 전선 기지", "Font_ko"), (SystemLanguage.Chinese, "第1关 前线基地", "Font_zh") })
			{
				phone.Boot(language);
				Assert.Contains("CanvasHud/StageName: " + name, phone.Screen());
				Assert.Equal(font, GameObject.Find("StageName").GetComponent<UnityEngine.UI.Text>().font.name);
				Assert.Empty(Engine.Errors);
			}
		}
	}
}
