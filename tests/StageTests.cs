/*
 * Drives whole stages through the test phone: each test builds a save past the tutorial, edits it
 * or the loaded data assets, taps to start a round, steps time in small waits and checks
 * GameController's streams, the HUD, the music, the save and Engine.Errors. Saved boots the phone
 * and subscribes to GameController.Instance only once scene 1 is up, so the events a test collects
 * start with the tap. Changes to Start.Program.Data made after boot take effect because the round
 * reads them only when the tap starts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGame.App;
using UnityGame.App.Action;
using UnityGame.App.Tutorial;
using UnityGame.Core;
using UnityGame.Core.Effect;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Every test owns its phone through a using declaration, so its data folder is deleted when
	/// the test ends, even on failure.
	/// </summary>
	public class StageTests
	{
		/// <summary>
		/// A phone past the tutorial whose save <paramref name="edit"/> changed (the phase texts up to the saved progress
		/// already told), relaunched up to the tap to start; <paramref name="seen"/> gets the game's events and statuses.
		/// </summary>
		static Phone Saved(Action<SaveManager.GameData> edit, List<string> seen = null)
		{
			// The scenario flag is raised to the saved progress phase but never below 2; with
			// ProgressPhaseNo 0 it becomes 2, with 7 it stays 7.
			var phone = Phone.Played(s => { edit(s.Game); s.Game.ScenarioFlag.PhaseNo = Math.Max(2, s.Game.ProgressPhaseNo); });
			// The 1.8 s wait comes before the subscriptions so that GameController.Instance is the
			// instance of the relaunched scene, not one from the boot before it.
			phone.Do("wait 1.8");
			if (seen != null)
			{
				GameController.Instance.StreamEvent.Subscribe(e => seen.Add(e.ToString()));
				GameController.Instance.StreamStatus.Subscribe(s => seen.Add(s.ToString()));
			}
			// The further 0.2 s makes about 2 s in all, enough to reach the tap to start.
			phone.Do("wait 0.2");
			return phone;
		}

		/// <summary>Weapon <paramref name="no"/> at <paramref name="lv"/>, owned and in <paramref name="slot"/>.</summary>
		static void Equip(SaveManager.GameData g, int no, ulong lv, int slot = 0)
		{
			// Removing first keeps one entry per weapon number, so equipping the same weapon twice
			// only changes its level.
			g.WeaponList.RemoveAll(w => w.No == no);
			g.WeaponList.Add(new SaveManager.WeaponData { No = no, Lv = lv });
			// A slot past the end is appended rather than set; with one equipped weapon, slot 1
			// appends and slot 0 replaces.
			if (slot < g.EquipWeaponNo.Count) g.EquipWeaponNo[slot] = no; else g.EquipWeaponNo.Add(no);
		}

		static void Progress(SaveManager.GameData g, int stageIndex, int phaseIndex) { g.ProgressStageIndex = stageIndex; g.ProgressPhaseIndex = phaseIndex; }

		/// <summary>Plays on in steps of 0.1 s until <paramref name="done"/> (at most <paramref name="sec"/>).</summary>
		static void Until(Phone phone, Func<bool> done, float sec)
		{
			// done is checked before each step, so a condition already met costs no wait; sec 2
			// allows at most about 20 steps.
			for (var t = 0f; t < sec && !done(); t += 0.1f) phone.Do("wait 0.1");
			Assert.True(done(), "not reached in " + sec + " s");
		}

		/// <summary>
		/// PlayingBgm is cast to the Bgm enum so assertions can compare names such as "Boss1".
		/// </summary>
		static SoundManager.Bgm Bgm => (SoundManager.Bgm)SoundManager.Instance.PlayingBgm;
		/// <summary>
		/// GetComponentInChildren also looks at the named object itself, so the component may sit
		/// on it or on any child.
		/// </summary>
		static T Hud<T>(string name) where T : Component => GameObject.Find(name).GetComponentInChildren<T>();

		[Fact]
		public void EveryTransitionAdvancesThePhaseWithTheGaugeAndTheMusic()
		{
			using var phone = Saved(g => Equip(g, 99, 30));
			var phases = new List<(int index, SoundManager.Bgm bgm)>();
			var allKillEnemies = 0;
			// Each gauge change is stored with the music playing at that moment, which pairs every
			// phase with its BGM.
			GameController.Instance.StreamPhaseGauge.Subscribe(p => phases.Add((p.CurrentPhaseIndex, Bgm)));
			GameController.Instance.StreamPhaseEnemyNum.Subscribe(n => allKillEnemies = Math.Max(allKillEnemies, n));
			phone.Do("tap 540 600");
			Until(phone, () => phases.Count > 0 && phases.Last().index == 7, 30);
			// Score, Time, AllKillInPhase (its formations and their split members counted), Score, the middle boss
			// (BossVitality), Score, Time, the stage boss (Immediately, the last); the music follows.
			Assert.Equal(Enumerable.Range(0, 8), phases.Select(p => p.index).Distinct());
			// Grouping by phase index and taking the last entry gives the music each of phases 1
			// to 7 ended on, seven values.
			Assert.Equal(new[] { "FirstHalf", "FirstHalf", "FirstHalf", "Boss1", "LatterHalf", "LatterHalf", "Boss2" },
				phases.Where(p => p.index > 0).GroupBy(p => p.index).Select(g => g.Last().bgm.ToString()));
			// The maximum seen, not the last value, is kept, because the count falls back as
			// enemies die.
			Assert.True(allKillEnemies >= 3);
			Assert.Equal(0, GameController.Instance.PhaseEnemyNum);
			// The formations' members went back to the pool without their slots' shooters, which went back to their slots.
			Assert.Empty(GameObject.FindWithTag("Pooler/Enemy").GetComponentsInChildren<UnityGame.App.Action.Shooter>(true));
			phone.Do("wait 0.5");
			// The 2 means two decimal places of precision.
			Assert.Equal(1f, Hud<Slider>("PhaseGauge").value, 2);
			Assert.Contains("Unit/Enemy: 1", phone.Screen());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AGameOverInTheTwoFramesOfAnImmediatelyPhaseSpawnsNoNextPhase()
		{
			using var phone = Saved(g => { });
			// The edit lands after boot but before the tap, so the first phase of the round
			// already uses Immediately.
			Start.Program.Data.LevelDesign.LevelDesign[0].Level[0].Transition = DataLevelDesign.TransitionType.Immediately;
			var game = GameController.Instance;
			var phases = new List<int>();
			game.StreamPhaseGauge.Subscribe(p => phases.Add(p.CurrentPhaseIndex));
			// GameOver is sent from inside the Play notification, so it lands within the frames an
			// Immediately phase takes to move on.
			game.StreamStatus.Where(s => s == GameStatus.Play).Subscribe(_ => game.SendStatus(GameStatus.GameOver));
			phone.Do("tap 540 600", "wait 0.5");
			// Only phase 0 is reported; a spawned next phase would have added index 1.
			Assert.Equal(new[] { 0 }, phases);
			Assert.DoesNotContain("Unit/Enemy", phone.Screen());
		}

		[Fact]
		public void TheMiddleBossesOptionKeepsToItsWingAndAnActionWithoutAConditionLeavesItsSwitchAlone()
		{
			using var phone = Saved(g => { Progress(g, 0, 4); Equip(g, 99, 30); });
			// An idle action put on the boss by hand has no data, so no start condition.
			Start.Program.Data.LevelDesign.LevelDesign[0].Level[4].PrefabPhase.GetComponentInChildren<ActionDirector>(true).gameObject.AddComponent<ActionIdol>();
			var vitality = 1f;
			GameController.Instance.StreamBossVitality.Subscribe(v => vitality = v);
			phone.Do("tap 540 600", "wait 1");
			var boss = GameObject.Find("Enemy20").transform;
			Transform wing = boss.Find("Wing"), option = boss.Find("Option");
			// The boss comes down; the option, a step behind, stands on its place below the wing each frame.
			for (var i = 0; i < 30; i++)
			{
				phone.Do("wait 0.016");
				// Checked over 30 steps of 0.016 s, the option must stay within 0.01 of one unit
				// below the wing in every step, not only at the end.
				Assert.True((option.position - wing.position - new Vector3(0, -1)).magnitude < 0.01f, "off by " + (option.position - wing.position));
			}
			Until(phone, () => vitality < 0.9f, 10);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AFormationsMembersFlyOnTheDivisionActionBesideAnActionTheyAlreadyHold()
		{
			using var phone = Saved(g => { });
			var levels = Start.Program.Data.LevelDesign.LevelDesign[0].Level;
			// Phase 0 is given phase 2's prefab, the AllKillInPhase formation phase, so formation
			// members appear right after the tap.
			levels[0].PrefabPhase = levels[2].PrefabPhase;
			Start.Prefabs.Get("Enemy/11").AddComponent<ActionIdol>();
			phone.Do("tap 540 600");
			// A member has flown off once its parent no longer starts with "Set".
			Transform Member() => UnityEngine.Object.FindObjectsOfType<UnitEnemyBase>().FirstOrDefault(u => u.name.StartsWith("Enemy11") && !u.transform.parent.name.StartsWith("Set"))?.transform;
			Until(phone, () => Member() != null, 10);
			var member = Member();
			var at = member.position;
			phone.Do("wait 0.2");
			// The division's line, 3 units a second.
			Assert.InRange((member.position - at).magnitude, 0.45f, 0.65f);
		}

		[Fact]
		public void TheLastStagesBossZoomsOutTiltsTheBackgroundShowsItsHealthAndItsKillClearsTheRound()
		{
			var seen = new List<string>();
			using var phone = Saved(g => { Progress(g, 1, 7); Equip(g, 98, 20); }, seen);
			var camera = Camera.main;
			var effects = 0;
			// The burst count is read at the StageClear event itself, before the effects can
			// finish.
			GameController.Instance.StreamEvent.Where(e => e == GameEvent.StageClear).Subscribe(_ => effects = UnityEngine.Object.FindObjectsOfType<EffectBurst2>().Length);
			var health = new List<float>();
			phone.Do("tap 540 600", "wait 0.7");
			// The stage boss (Immediately) comes in: the camera zooms out, the background tilts, the gauge slides in.
			Assert.Equal(new[] { "Play", "StageBoss", "BossAppear" }, seen);
			Assert.Equal(9.6f, camera.orthographicSize, 2);
			Assert.Equal(330f, GameObject.Find("Background").transform.eulerAngles.z, 1);
			Assert.Equal(1f, Hud<CanvasGroup>("BossGauge").alpha);
			var slider = Hud<Slider>("BossGauge");
			var hit = GameObject.Find("Enemy23").transform.Find("Body").GetComponent<CircleCollider2D>();
			var shrunkAt = -1f;
			// The slider is sampled every step; shrunkAt keeps the gauge value from the first step
			// the hit circle's radius is under 1.5.
			Until(phone, () => { health.Add(slider.value); if (shrunkAt < 0 && hit.radius < 1.5f) shrunkAt = slider.value; return seen.Contains("StageClear"); }, 15);
			// The gauge followed the health down; the boss's hit circle shrank at half health; the kill burst, cleared the
			// stage and the boss left.
			Assert.True(health.Count(v => v > 0.1f && v < 0.9f) > 3);
			Assert.InRange(shrunkAt, 0.4f, 0.5f);
			// Each sample is paired with the next, so the gauge must never rise.
			Assert.True(health.Zip(health.Skip(1), (a, b) => b <= a).All(x => x));
			Assert.True(effects >= 10);
			// The first three entries are Play, StageBoss and BossAppear, so the next two are the
			// clear and the boss leaving.
			Assert.Equal(new[] { "StageClear", "BossDissapear" }, seen.Skip(3).Take(2));
			phone.Do("wait 0.8");
			Assert.Equal(8f, camera.orthographicSize, 2);
			Assert.Equal(0f, GameObject.Find("Background").transform.eulerAngles.z, 1);
			// After the last stage: the next round from stage 1, saved.
			phone.Boot();
			phone.Do("wait 2");
			Assert.Equal((1, 0, 0), (SaveManager.Instance.Game.ProgressRound, SaveManager.Instance.Game.ProgressStageIndex, SaveManager.Instance.Game.ProgressPhaseIndex));
			Assert.Contains("StageName: STAGE 1 Outpost", phone.Screen());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AStageClearFadesToWhiteTellsTheClearTextTalliesAndTheNextRoundIsTheNextStage()
		{
			var seen = new List<string>();
			using var phone = Saved(g => { Progress(g, 0, 7); Equip(g, 98, 40); }, seen);
			phone.Do("tap 540 600");
			Until(phone, () => seen.Contains("StageClear"), 10);
			// The stage index has already moved to 1 in the save by the time StageClear is seen,
			// with the round still 0.
			Assert.Equal((0, 1), (SaveManager.Instance.Game.ProgressRound, SaveManager.Instance.Game.ProgressStageIndex));
			Assert.True(FadeManager.Instance.IsFading);
			phone.Do("wait 3");
			// GameOver came behind the white fade; the clear text is told, and the tally waits for it.
			Assert.Contains("GameOver", seen);
			var screen = phone.Screen();
			Assert.Contains("ScenarioText: The outpost is safe!", screen);
			Assert.DoesNotContain("open: GameOver", screen);
			// The tap moves past the clear text; the tally opens only after it.
			phone.Do("tap 500 500", "wait 2.5");
			Assert.Equal("StageClearEventFinished", seen.Last());
			Assert.Equal(SoundManager.Bgm.Menu, Bgm);
			screen = phone.Screen();
			Assert.Contains("open: GameOver", screen);
			phone.Do("click ButtonDecide", "wait 1", "click ButtonRetry", "wait 0.5");
			// The next round is on stage 2, whose story plays first, on stage 2's background: its sprites, double the particles.
			Assert.Contains("StageName: STAGE 2 Orbital Fort", phone.Screen());
			var bg = GameObject.Find("Background");
			Assert.Equal(("BgLower2", "BgUpper2", 20f), (bg.transform.Find("BgLower").GetComponent<SpriteRenderer>().sprite.name,
				bg.transform.Find("BgUpperCenter").GetComponent<SpriteRenderer>().sprite.name, bg.GetComponentInChildren<ParticleSystem>().emission.rateOverTimeMultiplier));
			Assert.Contains(Engine.Scenes, s => s.Name == "ScenarioEvent" && s.IsLoaded);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(98, "WeaponSp1", 11)]
		[InlineData(100, "WeaponSp2", 12)]
		[InlineData(99, "WeaponSp3", 13)]
		public void KillsFillTheGaugeAndTheButtonFiresTheSlot0Special(int weapon, string special, int shell)
		{
			var seen = new List<string>();
			// When the tested special is not weapon 99, weapon 99 also goes into slot 1, so slot 0
			// still holds the tested one.
			using var phone = Saved(g => { Equip(g, weapon, 30); if (weapon != 99) Equip(g, 99, 30, 1); }, seen);
			var button = GameObject.Find("WeaponButton").GetComponent<Button>();
			var gauge = GameObject.Find("WeaponGauge").GetComponent<Image>();
			Assert.NotNull(GameObject.Find(special));
			phone.Do("tap 540 600");
			Assert.False(button.interactable);
			Assert.Equal(0f, gauge.fillAmount);
			Until(phone, () => button.interactable, 20);
			Assert.Equal(1f, gauge.fillAmount);
			phone.Do("click WeaponButton");
			Assert.Equal("SpecialAttack", seen.Last());
			Assert.False(button.interactable);
			Assert.InRange(gauge.fillAmount, 0.5f, 1f);
			// Each special fires its own shell, found by name among objects tagged Unit/Shell,
			// e.g. Shell11 for weapon 98.
			Until(phone, () => GameObject.FindGameObjectsWithTag("Unit/Shell").Any(s => s.name == "Shell" + shell), 2);
			Until(phone, () => seen.Contains("SpecialAttackFinished"), 6);
			Assert.InRange(gauge.fillAmount, 0f, 0.1f);
			Assert.False(button.interactable);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheBonusEnemyComesOnTheThirdPlayAndItsKillGivesTheBonusCoins()
		{
			var seen = new List<string>();
			// With BonusEnemyInterval at 2, this play is the one on which the bonus enemy appears.
			using var phone = Saved(g => { g.BonusEnemyInterval = 2; Equip(g, 105, 1); Equip(g, 99, 1, 1); }, seen);
			phone.Do("tap 540 600");
			Until(phone, () => GameObject.Find("Enemy30") != null, 10);
			Assert.True(SaveManager.Instance.Game.BonusEnemyEncount);
			Until(phone, () => GameObject.Find("Enemy30") == null, 15);
			Assert.Equal(50.0, GameController.Instance.BonusEnemyCoin.Value);
			Until(phone, () => seen.Contains("GameOver"), 35);
			phone.Do("wait 1.2");
			Assert.Contains("BonusEnemy/TextBonusEnemy: 50", phone.Screen());
			phone.Boot();
			phone.Do("wait 2");
			// After the encounter the interval is saved back at 0 with the encounter flag set.
			Assert.Equal((0, true), (SaveManager.Instance.Game.BonusEnemyInterval, SaveManager.Instance.Game.BonusEnemyEncount));
			Assert.Empty(Engine.Errors);
			// Armed on the stage boss, the last phase, it waits past the end of the phase list without a fault.
			using var last = Saved(g => { Progress(g, 0, 7); g.BonusEnemyInterval = 2; });
			last.Do("tap 540 600", "wait 11");
			Assert.Null(GameObject.Find("Enemy30"));
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(2, 0, 0, 200)]
		[InlineData(3, 3, 200, 800)]
		[InlineData(4, 4, 800, 1000)]
		[InlineData(7, 7, 2500, 3000)]
		public void TheSavedPhaseStartsTheLatestSkipReachedWithTheScoreOfTheScorePhaseBeforeIt(int saved, int start, int score, int lowest)
		{
			// Columns are the saved phase, the phase the round starts at, the first skip's score
			// and the lowest score; saved 3 starts at 3 with 200 and lowest 800, saved 2 falls
			// back to 0 with no skip.
			using var phone = Saved(g => Progress(g, 0, saved));
			var skips = new List<DataLevelDesign.PhaseSkipData>();
			var phases = new List<int>();
			GameController.Instance.StreamPhaseSkip.Subscribe(skips.Add);
			GameController.Instance.StreamPhaseGauge.Subscribe(p => phases.Add(p.CurrentPhaseIndex));
			phone.Do("tap 540 600");
			Assert.Equal(start, phases.First());
			// With no skip reported the score counts as 0, and a null lowest score as -1 below.
			Assert.Equal(score, skips.Count == 0 ? 0 : skips[0].Score.Value);
			Assert.Equal(lowest, GameController.Instance.LowestScore == null ? -1 : GameController.Instance.LowestScore.Value);
		}

		[Fact]
		public void TheRoundRadixesScaleVitalityScoreAndTheLowestScore()
		{
			using var phone = Saved(g => g.ProgressRound = 2);
			phone.Do("tap 540 600", "wait 0.1");
			var game = GameController.Instance;
			// Round 2 gives rates of 100 and a lowest score of 20000.
			Assert.Equal((100.0, 100.0, 20000.0), (game.EnemyVitilityRate.Value, game.EnemyScoreRate.Value, game.LowestScore.Value));
			var enemy = GameObject.Find("Enemy1").GetComponent<UnitEnemyBase>();
			// Enemy1 in round 2 has 3000 vitality and a score of 1000.
			Assert.Equal((3000.0, 1000.0), (enemy.VitalityMax.Value, enemy.Score.Value));
			Assert.Equal(1000.0, UnityEngine.Object.FindObjectOfType<StageManager>().GetRoundScoreRadix(3).Value);
		}

		[Fact]
		public void TheBossGaugeIsTheSumOfTheLiveBossesAndTheLastOneGoneSaysSo()
		{
			using var phone = Saved(g => { });
			var game = GameController.Instance;
			var vitality = new List<float>();
			game.StreamBossVitality.Subscribe(vitality.Add);
			// Boss 1 at 0.5 makes the gauge 0.5; boss 2 at 0.25 makes it 0.75; boss 1 at 0.25
			// makes it 0.5.
			Assert.False(game.SetBossVitalityRate(1, 0.5f));
			Assert.False(game.SetBossVitalityRate(2, 0.25f));
			Assert.False(game.SetBossVitalityRate(1, 0.25f));
			// Boss 1 leaving at 0 leaves only boss 2, so 0.25; boss 2 leaving last returns true
			// and adds no further value.
			Assert.False(game.SetBossVitalityRate(1, 0, false));
			Assert.True(game.SetBossVitalityRate(2, 0, false));
			// The leading 1f is in the list before any call above.
			Assert.Equal(new[] { 1f, 0.5f, 0.75f, 0.5f, 0.25f }, vitality);
		}

		[Fact]
		public void TheSpecialGaugeGrowsWithEachUseAndAPhaseSkipRestoresTheUses()
		{
			var seen = new List<string>();
			using var phone = Saved(g => Progress(g, 0, 4), seen);
			var game = GameController.Instance;
			var gauge = 0f;
			game.StreamWeaponGauge.Subscribe(v => gauge = v);
			phone.Do("tap 540 600");
			// The saved skip has used the special once: 30 kills × 1.5.
			game.CrashedEnemyCount = 9;
			Assert.Equal(0.2f, gauge, 3);
			// 45 kills fill the gauge before the special is sent by hand.
			game.CrashedEnemyCount = 45;
			game.SendEvent(GameEvent.SpecialAttack);
			Until(phone, () => seen.Contains("SpecialAttackFinished"), 6);
			// Counted from the end of the special, now 30 × 2.
			game.CrashedEnemyCount += 15;
			Assert.Equal(0.25f, gauge, 3);
		}
	}
}
