using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGame.App;
using Transition = UnityGame.App.DataLevelDesign.TransitionType;

namespace Start
{
	/// <summary>
	/// The data assets, as the asset files would hold them. World units assume the 1080x1920 portrait screen under an
	/// orthographic camera of half-height 9.6 (19.2 x 10.8 units, 100 px a unit). Enum members the code never names
	/// (Rarity, SpecialType, DamageRatioType, PurchaseItemType) are written as their index: the code uses them as indexes.
	/// Prefabs are asked for by name from <c>prefab</c>:
	/// "Phase/Wave" small and large enemies (No 1, 3, one 80) streaming in; "Phase/WaveShooter" shooters (No 2) with enemy
	/// shells; "Phase/Group" a fixed set of group formations (No 10, children No 11), the AllKillInPhase phase;
	/// "Phase/MiddleBoss", "Phase/MiddleBoss2" a director with ActionBoss (No 20, 22); "Phase/StageBoss", "Phase/StageBoss2"
	/// a director with ActionStageBoss (No 21, 23); "Phase/BonusEnemy" a generator of the diamond enemy (No 30);
	/// "Shell/{Normal|Laser|Refraction|Reflection|Through|BothSideLaser}" the UnitShell of that type;
	/// "Weapon/Sp1".."Weapon/Sp3" the UnitWeaponSp1..3 weapon and "Shell/Sp1".."Shell/Sp3" its UnitShell (Sp3's is FullScreen).
	/// </summary>
	public static class Data
	{
		/// <summary>One of each asset, made once and shared by every component that names it.</summary>
		public sealed class Assets
		{
			public DataGame Game; public DataLevelDesign LevelDesign; public DataEnemy Enemy; public DataShell Shell;
			public DataWeapon Weapon; public DataWeaponBasic WeaponBasic; public DataWeaponOrbit WeaponOrbit;
			public DataWeaponSpecial WeaponSpecial; public DataPlayer Player; public DataSystem System; public DataGacha Gacha;
		}

		public static Assets Create(Func<string, GameObject> prefab) => new Assets
		{
			Game = Game(prefab), LevelDesign = LevelDesign(prefab), Enemy = Enemy(), Shell = Shell(), Weapon = Weapon(prefab),
			WeaponBasic = WeaponBasic(), WeaponOrbit = WeaponOrbit(), WeaponSpecial = WeaponSpecial(prefab), Player = Player(),
			System = System(), Gacha = Gacha(),
		};

		static T Asset<T>(string name, Action<T> fill) where T : DataBase
		{
			var asset = ScriptableObject.CreateInstance<T>();
			asset.name = asset.Name = name;
			fill(asset);
			return asset;
		}

		/// <summary>
		/// Rates of a round. BonusEnemy: on the 3rd play, then every 5th after an encounter, between 3 s and 10 s of the round
		/// (later if the phase then has no bonus enemy).
		/// </summary>
		public static DataGame Game(Func<string, GameObject> prefab) => Asset<DataGame>("Game", a =>
		{
			a.ScoreToCoinRate = 0.1f;
			// Enough for weapon 98 from Lv 1 to Lv 10 in the tutorial (sum of 2 lv² + 20 for lv 1..9 = 750).
			a.TutorialCoin = 1000;
			a.PresentInterval = 3;
			a.PresentCoinRatio = 3f;
			a.PhaseSkipScoreCorrectionNum = 10;
			a.BonusEnemy = new DataGame.BonusEnemyData
			{
				FirstCount = 3, Interval = 5, AppearStartSec = 3f, AppearEndSec = 10f,
				Generatores = new List<GameObject> { prefab("Phase/BonusEnemy") },
			};
			a.RoundVitalRadix = 10;
			a.RoundScoreRadix = 10;
		});

		static DataLevelDesign.StageData Phase(Transition transition, float amount, float rate, GameObject phase, bool bonus = true) =>
			new DataLevelDesign.StageData { Transition = transition, Amount = amount, VitalityRate = rate, ScoreRate = rate, PrefabPhase = phase, IsBonusEnemy = bonus };

		static DataLevelDesign.PhaseSkipData Skip(int phaseNo, int skipNo, int spGaugeUsed) =>
			new DataLevelDesign.PhaseSkipData { PhaseNo = phaseNo, SkipNo = skipNo, SpGaugeUsed = spGaugeUsed };

		/// <summary>
		/// Two stages of eight phases: Score, Time, AllKillInPhase, Score, the middle boss (BossVitality, on to the next
		/// phase at 0), Score, Time, the stage boss (Immediately, last, so it stays). Score amounts are cumulative
		/// round scores before the stage's ScoreRate. Phase skips restart at phase 4, at the middle boss and at the stage boss.
		/// </summary>
		public static DataLevelDesign LevelDesign(Func<string, GameObject> prefab) => Asset<DataLevelDesign>("LevelDesign", a =>
		{
			GameObject wave = prefab("Phase/Wave"), shooter = prefab("Phase/WaveShooter"), group = prefab("Phase/Group");
			a.LevelDesign = new List<DataLevelDesign.LevelDesignData>
			{
				new DataLevelDesign.LevelDesignData
				{
					VitalityRate = 1f, ScoreRate = 1f,
					Level = new List<DataLevelDesign.StageData>
					{
						Phase(Transition.Score, 200, 1, wave),
						Phase(Transition.Time, 6, 1, shooter),
						Phase(Transition.AllKillInPhase, 0, 1, group),
						Phase(Transition.Score, 800, 2, shooter),
						Phase(Transition.BossVitality, 0, 1, prefab("Phase/MiddleBoss"), false),
						Phase(Transition.Score, 2500, 2, wave),
						Phase(Transition.Time, 8, 3, shooter),
						Phase(Transition.Immediately, 0, 1, prefab("Phase/StageBoss"), false),
					},
					PhaseSkip = new List<DataLevelDesign.PhaseSkipData> { Skip(4, 4, 0), Skip(5, 5, 1), Skip(8, 8, 2) },
				},
				new DataLevelDesign.LevelDesignData
				{
					VitalityRate = 3f, ScoreRate = 2f,
					Level = new List<DataLevelDesign.StageData>
					{
						Phase(Transition.Score, 300, 1, shooter),
						Phase(Transition.Time, 8, 1, wave),
						Phase(Transition.AllKillInPhase, 0, 2, group),
						Phase(Transition.Score, 1200, 2, shooter),
						Phase(Transition.BossVitality, 0, 1, prefab("Phase/MiddleBoss2"), false),
						Phase(Transition.Score, 4000, 3, wave),
						Phase(Transition.Time, 10, 3, shooter),
						Phase(Transition.Immediately, 0, 1, prefab("Phase/StageBoss2"), false),
					},
					PhaseSkip = new List<DataLevelDesign.PhaseSkipData> { Skip(4, 4, 0), Skip(5, 5, 1), Skip(8, 8, 2) },
				},
			};
		});

		static EnemyData Enemy(int no, int vitality, int score, float shellRate = 0.1f, bool boss = false, float shellRateEx = 1f) =>
			new EnemyData { No = no, Vitality = vitality, Score = score, ShellVitalityRate = shellRate, ShellScoreRate = shellRate, IsBoss = boss, ShellVitalityRateEx = shellRateEx, ShellScoreRateEx = shellRateEx };

		/// <summary>
		/// Enemies by No (the units' _DataNo): 1 small, 2 shooter, 3 large, 10 group formation, 11 its children
		/// (_DivisionDataNo), 20/21 middle and stage boss of stage 1, 22/23 of stage 2, 30 the diamond bonus enemy
		/// (Vitality = hits, Score = bonus coins), 80 a small one whose sprite hides from round 2 on (Enemy0080). Enemy shells
		/// take Vitality × ShellVitalityRate and Score × ShellScoreRate of their shooter (× the Ex rates for a ShooterInvoker
		/// with _IsUseExParameter).
		/// </summary>
		public static DataEnemy Enemy() => Asset<DataEnemy>("Enemy", a => a.EnemyList = new List<EnemyData>
		{
			Enemy(1, 30, 10),
			Enemy(2, 60, 30),
			Enemy(3, 150, 100, 0.05f),
			Enemy(10, 40, 20),
			Enemy(11, 20, 10),
			Enemy(20, 4000, 1000, 0.01f, true, 2f),
			Enemy(21, 8000, 3000, 0.01f, true, 2f),
			Enemy(22, 6000, 1500, 0.01f, true, 2f),
			Enemy(23, 12000, 5000, 0.01f, true, 2f),
			Enemy(30, 20, 50, 0f),
			Enemy(80, 30, 10),
		});

		/// <summary>
		/// Player shells: 1-6 one per shell type for weapons, 11-13 the specials'. Speeds in units a second; a Life of 0
		/// never expires (lasers, which live on the weapon). PoolNum is per barrel.
		/// </summary>
		public static DataShell Shell() => Asset<DataShell>("Shell", a => a.ShellList = new List<ShellData>
		{
			new ShellData { No = 1, PoolNum = 14, Type = ShellType.Normal, Speed = 20f, Life = 1.2f, Description = "Straight shot" },
			new ShellData { No = 2, PoolNum = 1, Type = ShellType.Laser, Speed = 40f, Life = 0f, IntervalHit = 0.1f, Length = 19.2f, Description = "Laser" },
			new ShellData { No = 3, PoolNum = 12, Type = ShellType.Refraction, Speed = 15f, Life = 1.5f, RefractionSec = 0.2f, Description = "Bends once" },
			new ShellData { No = 4, PoolNum = 8, Type = ShellType.Reflection, Speed = 10f, Life = 3f, IntervalHit = 0.2f, Description = "Bounces off the edges" },
			new ShellData { No = 5, PoolNum = 10, Type = ShellType.Through, Speed = 18f, Life = 1.5f, Description = "Pierces" },
			new ShellData { No = 6, PoolNum = 1, Type = ShellType.BothSideLaser, Speed = 40f, Life = 0f, IntervalHit = 0.1f, Length = 19.2f, CrossDistance = 9f, Description = "Laser both ways" },
			new ShellData { No = 11, PoolNum = 1, Type = ShellType.Through, Speed = 8f, Life = 2.5f, Description = "Special 1: one big shot" },
			new ShellData { No = 12, PoolNum = 20, Type = ShellType.Through, Speed = 25f, Life = 1f, Description = "Special 2: volleys up and down" },
			new ShellData { No = 13, PoolNum = 1, Type = ShellType.FullScreen, Speed = 0f, Life = 3f, IntervalHit = 0.1f, Description = "Special 3: the whole screen" },
		});

		static WeaponData Weapon(int no, string name, string nameEn, GameObject shell, int shellNo, string orbit, int rarity, int special, float interval, int damage, float scale) =>
			new WeaponData { No = no, Name = name, Name_en = nameEn, PrefabShell = shell, ShellNo = shellNo, OrbitName = orbit, Rarity = (Rarity)rarity, Special = (SpecialType)special, IntervalShot = interval, DamageRatio = (DamageRatioType)damage, Scale = scale };

		/// <summary>
		/// Weapons: 98 the starting one (slot 0 of a new save), 100 the tutorial's gacha weapon. Rarity 0-3, specials
		/// 0-2 (Sp1-Sp3), every shell type. Names split at the first space into two lines. Shell prefabs "Shell/{ShellType}".
		/// </summary>
		public static DataWeapon Weapon(Func<string, GameObject> prefab) => Asset<DataWeapon>("Weapon", a =>
		{
			GameObject normal = prefab("Shell/Normal"), laser = prefab("Shell/Laser");
			a.WeaponList = new List<WeaponData>
			{
				Weapon(98, "ノーマル ブラスター", "Normal Blaster", normal, 1, "Twin", 0, 0, 0.1f, 0, 1f),
				Weapon(99, "ニードル ガン", "Needle Gun", normal, 1, "Sweep", 0, 2, 0.08f, 0, 0.8f),
				Weapon(100, "ツイン レーザー", "Twin Laser", laser, 2, "LaserTwin", 2, 1, 0.1f, 2, 1f),
				Weapon(101, "バウンド ショット", "Bound Shot", prefab("Shell/Refraction"), 3, "Wide3", 1, 2, 0.15f, 1, 1f),
				Weapon(102, "リコシェ オーブ", "Ricochet Orb", prefab("Shell/Reflection"), 4, "Wide3", 2, 1, 0.5f, 2, 1f),
				Weapon(103, "ピアス ランス", "Pierce Lance", prefab("Shell/Through"), 5, "Single", 1, 0, 0.2f, 1, 1.2f),
				Weapon(104, "クロス ビーム", "Cross Beam", prefab("Shell/BothSideLaser"), 6, "Single", 3, 2, 0.1f, 3, 1f),
				Weapon(105, "スプレッド キャノン", "Spread Cannon", normal, 1, "Spread5", 1, 1, 0.2f, 1, 1f),
				Weapon(106, "スピン レーザー", "Spin Laser", laser, 2, "Spin4", 3, 0, 0.1f, 3, 1f),
			};
		});

		/// <summary>Damage = lv² × (DamageRatio − DamageRatioSub) + 10; next level costs lv² × 2 + 20.</summary>
		public static DataWeaponBasic WeaponBasic() => Asset<DataWeaponBasic>("WeaponBasic", a =>
		{
			a.CostRatio = 2f;
			a.CostInitValue = 20f;
			a.Damage = 10;
			a.DamageRatio = new List<float> { 2f, 3f, 4f, 6f };
			a.DamageRatioSub = new List<float> { 1f, 1.5f, 2f, 3f };
		});

		static BarrelData Barrel(float angle, float x, float y) => new BarrelData { Angle = angle, Offset = new Vector2(x, y) };

		/// <summary>
		/// Barrel layouts (angle 0 is up, clockwise positive; offsets in units). The code names no "fixed" action, so
		/// fixed layouts are Rotation at Speed 0.
		/// </summary>
		public static DataWeaponOrbit WeaponOrbit() => Asset<DataWeaponOrbit>("WeaponOrbit", a => a.Orbit = new List<OrbitData>
		{
			new OrbitData { Name = "Single", WeaponAction = WeaponActionType.Rotation, Speed = 0f, Barrel = new List<BarrelData> { Barrel(0, 0, 0.6f) } },
			new OrbitData { Name = "Twin", WeaponAction = WeaponActionType.Rotation, Speed = 0f, Barrel = new List<BarrelData> { Barrel(0, -0.3f, 0.5f), Barrel(0, 0.3f, 0.5f) } },
			new OrbitData { Name = "Wide3", WeaponAction = WeaponActionType.Rotation, Speed = 0f, Barrel = new List<BarrelData> { Barrel(-15, -0.3f, 0.4f), Barrel(0, 0, 0.6f), Barrel(15, 0.3f, 0.4f) } },
			new OrbitData { Name = "Spread5", WeaponAction = WeaponActionType.Delay, Speed = 0.03f, Barrel = new List<BarrelData> { Barrel(-30, 0, 0.5f), Barrel(-15, 0, 0.5f), Barrel(0, 0, 0.6f), Barrel(15, 0, 0.5f), Barrel(30, 0, 0.5f) } },
			new OrbitData { Name = "Sweep", WeaponAction = WeaponActionType.RotationPingPong, Angle = 60f, Speed = 90f, Barrel = new List<BarrelData> { Barrel(0, 0, 0.6f) } },
			new OrbitData { Name = "LaserTwin", WeaponAction = WeaponActionType.Rotation, Speed = 0f, Barrel = new List<BarrelData> { Barrel(0, -0.4f, 0.5f), Barrel(0, 0.4f, 0.5f) } },
			new OrbitData { Name = "Spin4", WeaponAction = WeaponActionType.Rotation, Speed = 120f, Barrel = new List<BarrelData> { Barrel(0, 0, 0.5f), Barrel(90, 0.5f, 0), Barrel(180, 0, -0.5f), Barrel(270, -0.5f, 0) } },
		});

		/// <summary>
		/// Specials by index = (int)SpecialType: 0 Sp1 one big shot, 1 Sp2 volleys up and down, 2 Sp3 the whole screen.
		/// Prefabs "Weapon/Sp{n}" (UnitWeaponSp{n}) and "Shell/Sp{n}".
		/// </summary>
		public static DataWeaponSpecial WeaponSpecial(Func<string, GameObject> prefab) => Asset<DataWeaponSpecial>("WeaponSpecial", a => a.Special = new List<SpecialData>
		{
			new SpecialData { Name = "WeaponSp1", PrefabWeapon = prefab("Weapon/Sp1"), PrefabShell = prefab("Shell/Sp1"), ShellNo = 11, DamageRate = 50f, GaugeCountRate = new List<float> { 1.5f, 2f, 2.5f }, GaugeEnemyNum = 30, ShotNum = 1, IntervalShot = 0f },
			new SpecialData { Name = "WeaponSp2", PrefabWeapon = prefab("Weapon/Sp2"), PrefabShell = prefab("Shell/Sp2"), ShellNo = 12, DamageRate = 10f, GaugeCountRate = new List<float> { 1.5f, 2f, 2.5f }, GaugeEnemyNum = 40, ShotNum = 10, IntervalShot = 0.1f },
			new SpecialData { Name = "WeaponSp3", PrefabWeapon = prefab("Weapon/Sp3"), PrefabShell = prefab("Shell/Sp3"), ShellNo = 13, DamageRate = 5f, GaugeCountRate = new List<float> { 1.5f, 2f, 2.5f }, GaugeEnemyNum = 50, ShotNum = 1, IntervalShot = 0f },
		});

		public static DataPlayer Player() => Asset<DataPlayer>("Player", a => a.PenaltySec = 3f);

		public static DataSystem System() => Asset<DataSystem>("System", a =>
		{
			a.ReviewPlayCount = new List<int> { 10, 30 };
			a.ReviewStageNo = new List<int> { 2 };
			a.ReviewMiddleBoss = new List<int> { 1 };
			a.AdPopupInterval = 5;
			a.AdPopupDelay = 1.5f;
			a.AdInterstitialInterval = 3;
		});

		/// <summary>The coin gacha (Gacha): Probability is one draw weight per Rarity index; a draw costs the next-level cost
		/// of the highest owned Lv times CostA. The other costs and the purchase list have no reader in src.</summary>
		public static DataGacha Gacha() => Asset<DataGacha>("Gacha", a =>
		{
			a.Probability = new[] { 60, 30, 9, 1 };
			a.CostA = 1.5f;
			a.COstN = 100;
			a.CostC = 10;
			a.SaleRate = 1f;
			a.PurchaseList = new List<PurchaseData>
			{
				new PurchaseData { Type = (PurchaseItemType)0, Num = 1, Price = 120 },
				new PurchaseData { Type = (PurchaseItemType)0, Num = 5, Price = 480 },
				new PurchaseData { Type = (PurchaseItemType)0, Num = 12, Price = 960 },
			};
		});
	}
}
