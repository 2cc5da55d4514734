/*
 * Checks the number rules a round rests on, mostly by calling them directly: CustomInteger
 * arithmetic, unit text and rank packing, the one-coin floor, the catch-up below the phase-skip
 * score, weapon level formulas, eased movers, the spin reset, the music fade and a pooled shot's
 * hit memory. Tests that need the engine still start from a played phone, so the managers and data
 * exist.
 */
using System.Linq;
using StandIn;
using UniRx;
using UnityEngine;
using UnityGame.App;
using UnityGame.App.Action;
using Xunit;

namespace Tests
{
	/// <summary>The rules a round rests on: the big number, coins from score, the phase-skip catch-up, weapon levels.</summary>
	public class RuleTests
	{
		[Fact]
		public void CustomIntegerKeepsWholeNumbersAndShowsThemInUnits()
		{
			CustomInteger a = 100;
			// Results drop the fraction: 100 × 0.29 is 29, and 100 / 3 is 33.
			Assert.Equal(new CustomInteger(29), a * 0.29f);
			Assert.Equal(new CustomInteger(33), a / 3);
			Assert.True(a * 1e20 > a * 1e19 && CustomInteger.Max(a, 5) == a && CustomInteger.Min(a, 5) == 5);
			Assert.Equal(0.25f, CustomInteger.Rate(25, 100));
			// A rate against zero gives 0 instead of dividing.
			Assert.Equal(0f, CustomInteger.Rate(25, 0));
			Assert.Equal("999", new CustomInteger(999).ToUnit());
			// Units keep three significant digits: 1234 shows as 1.23K and 45678 as 45.6K, while
			// 1500000 drops its trailing zero to 1.5M.
			Assert.Equal("1.23K", new CustomInteger(1234).ToUnit());
			Assert.Equal("45.6K", new CustomInteger(45678).ToUnit());
			Assert.Equal("1.5M", new CustomInteger(1500000).ToUnit());
			// With both flags set, 45678 shows as -45K, with a sign and no decimals.
			Assert.Equal("-45K", new CustomInteger(45678).ToUnit(true, true));
			Assert.Equal("1234", new CustomInteger(1234).ToAtk(false));
		}

		[Fact]
		public void RankPackingKeepsTheOrderOfScoresBeyondAnInt()
		{
			var scores = new[] { 0, 5, 99999999, 123456789, 1e15, 3e15, 1e27 }.Select(v => new CustomInteger(v)).ToList();
			var ranks = scores.Select(s => s.ToRank()).ToList();
			// Packed ranks must sort in the same order as the scores, up to 1e27.
			Assert.Equal(ranks.OrderBy(r => r), ranks);
			Assert.Equal(new CustomInteger(99999999), CustomInteger.FromRank(99999999));
			// Large scores lose their last digits in packing: 123456789 comes back as 123456780,
			// while 99999999 returns whole.
			Assert.Equal(new CustomInteger(123456780), CustomInteger.FromRank(scores[3].ToRank()));
		}

		[Fact]
		public void ARoundWithoutScoreStillEarnsOneCoin()
		{
			using var phone = Phone.Played();
			// A zero rate makes every score worth 0 coins, so the 1 coin comes only from the
			// floor.
			Start.Program.Data.Game.ScoreToCoinRate = 0;
			phone.StartRound();
			phone.Do("wait 31");
			Assert.Equal(new CustomInteger(1), SaveManager.Instance.Game.Coin);
		}

		[Fact]
		public void BelowThePhaseSkipScoreEachAddCatchesUpByATenth()
		{
			using var phone = Phone.Played();
			CustomInteger score = null;
			phone.Game.StreamScore.Subscribe(s => score = s);
			// With a phase-skip score of 1000, each add made below it raises the score by a tenth
			// of 1000: the first add of 10 gives 100, ten adds reach 1000, and the next add of 10
			// counts normally, giving 1010.
			phone.Game.PhaseSkip = new DataLevelDesign.PhaseSkipData { Score = 1000 };
			phone.Game.AddScore(10);
			Assert.Equal(new CustomInteger(100), score);
			for (var i = 0; i < 9; i++) phone.Game.AddScore(10);
			Assert.Equal(new CustomInteger(1000), score);
			phone.Game.AddScore(10);
			Assert.Equal(new CustomInteger(1010), score);
		}

		[Fact]
		public void WeaponDamageAndCostGrowWithTheSquareOfTheLevel()
		{
			using var phone = Phone.Played();
			// Weapon 98: ratio 2, sub 1, base 10; cost ratio 2, base 20.
			var lv1 = WeaponManager.GetWeaponData(98, 1);
			var lv3 = WeaponManager.GetWeaponData(98, 3);
			// At level 3 the damage is 3 × 3 × (2 − 1) + 10 = 19, and the next level costs 3 × 3 ×
			// 2 + 20 = 38.
			Assert.Equal(new CustomInteger(3 * 3 * (2 - 1) + 10), lv3.Damage);
			Assert.Equal(new CustomInteger(3 * 3 * 2 + 20), lv3.NextCost);
			Assert.True(lv3.Dps > lv1.Dps);
			Assert.Equal(("Normal", "Blaster"), (lv1.Name1, lv1.Name2));
			ulong add = 3;
			// With add at 3 and a large budget, the sum covers levels 1 to 3; with a budget of
			// 100, the count in add is cut down to 1.
			Assert.Equal(lv1.NextCost + WeaponManager.GetWeaponData(98, 2).NextCost + lv3.NextCost, WeaponManager.GetCostSum(1, ref add, 1000000));
			add = 100;
			WeaponManager.GetCostSum(1, ref add, 100);
			Assert.Equal(1UL, add);
		}

		[Theory]
		[InlineData(typeof(ActionLine))]
		[InlineData(typeof(ActionCurve))]
		public void AMoveThatSlowsEasesFromFullSpeedWhenItsSlowingBegins(System.Type type)
		{
			using var phone = Phone.Played();
			var speed = new ActionSpeedData { Speed = 6, IsDeceleration = true, UntilDecelerationSec = 1, DecelerationSpeedSec = 1 };
			var mover = (IAction)new GameObject("Mover").AddComponent(type);
			mover.SetData(type == typeof(ActionLine) ? new ActionLineData { Angle = 90, Speed = speed } : new ActionCurveData { Angle = 90, Rate = 0, Speed = speed });
			mover.StartAction();
			var body = ((Component)mover).transform;
			// Measures the speed along y over one 0.1 s wait.
			float Speed() { var y = body.position.y; phone.Do("wait 0.1"); return (body.position.y - y) / 0.1f; }
			phone.Do("wait 0.9");
			Assert.InRange(Speed(), 5.9f, 6f);
			// Just into the slowing second it is still near full speed, and it comes to rest at its end.
			Assert.InRange(Speed(), 5f, 6f);
			phone.Do("wait 1");
			// Past the slowing second, the mover has stopped.
			Assert.InRange(Speed(), 0f, 0.01f);
		}

		[Fact]
		public void AFinishedSpinStopsUnrotated()
		{
			using var phone = Phone.Played();
			phone.StartRound();
			var spin = Object.FindObjectsOfType<ActionRotation>().First();
			spin.FinishAction();
			phone.Do("wait 0.2");
			// After the finish, the body's z angle is back to 0.
			Assert.Equal(0f, spin.transform.Find("Body").eulerAngles.z);
		}

		[Fact]
		public void AMusicStoppedWithAFadeAndPlayedAgainPlaysOnAtFullVolume()
		{
			using var phone = Phone.Played();
			phone.Do("wait 2");
			var sound = SoundManager.Instance;
			sound.PlayBgm(SoundManager.Bgm.Menu, 0);
			sound.StopBgm(SoundManager.Bgm.None, 1);
			phone.Do("wait 0.5");
			sound.PlayBgm(SoundManager.Bgm.Menu, 1);
			phone.Do("wait 2");
			var playing = sound.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).ToList();
			Assert.Single(playing);
			// After a faded stop and a faded replay, exactly one source plays, and its volume is
			// 1.
			Assert.Equal(1f, playing[0].volume);
		}

		[Fact]
		public void AnEnemyShotPooledAgainTakesTheHitIdsOfItsEarlierLife()
		{
			using var phone = Phone.Played();
			phone.StartRound();
			phone.Do("wait 10");
			var shot = UnityEngine.Object.FindObjectsOfType<UnitShellEmBase>().First();
			var hit = new DamageParameter { HitID = 7, Damage = 1 };
			// The first hit with an ID gives 0 and a repeat of it gives the damage; after
			// Invalidation and Activation, the same ID gives 0 again.
			Assert.Equal(new CustomInteger(0), shot.OnDamage(hit));
			Assert.Equal(hit.Damage, shot.OnDamage(hit));
			shot.Invalidation();
			shot.Activation(() => { });
			Assert.Equal(new CustomInteger(0), shot.OnDamage(hit));
		}
	}
}
