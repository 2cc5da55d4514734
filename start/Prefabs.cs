using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App;
using UnityGame.App.Action;
using UnityGame.Core.Effect;

namespace Start
{
	/// <summary>
	/// The prefabs the game instantiates, built in code from src/'s components: shells, weapons, enemies, phases,
	/// effects, fonts. Each is an asset template (no scene, no messages) made once per boot and filled once the data
	/// assets exist, since prefabs and data refer to each other.
	/// </summary>
	public static class Prefabs
	{
		public const int LayerPlayer = 8, LayerPlayerShell = 9;
		static readonly Dictionary<string, GameObject> _Made = new Dictionary<string, GameObject>();
		static readonly List<string> _Unfilled = new List<string>();
		static Data.Assets _Data;

		/// <summary>The template of a prefab by name; filled as soon as the data assets exist.</summary>
		public static GameObject Get(string name)
		{
			if (_Made.TryGetValue(name, out var go)) return go;
			go = _Made[name] = Engine.BuildPrefab(() => new GameObject(name));
			if (_Data == null) _Unfilled.Add(name); else Fill(name, go);
			return go;
		}

		/// <summary>A new boot: the data assets (which ask for prefabs) and the prefabs they and Resources name.</summary>
		public static Data.Assets Create()
		{
			_Made.Clear(); _Unfilled.Clear(); _Data = null;
			var data = Data.Create(Get);
			_Data = data;
			foreach (var name in _Unfilled) Fill(name, _Made[name]);
			_Unfilled.Clear();
			foreach (var path in new[] { "Weapon/UnitWeaponNormal", "Weapon/UnitWeaponLaser", "Font/ja", "Font/zh", "Font/ko", "Font/en" })
			{
				var p = path;
				Engine.RegisterResource(p, () => Get(p));
			}
			Physics2D.IgnoreLayerCollision(LayerPlayer, LayerPlayerShell);
			Physics2D.IgnoreLayerCollision(LayerPlayerShell, LayerPlayerShell);
			return data;
		}

		static void Fill(string name, GameObject go)
		{
			Engine.BuildPrefab(() =>
			{
				var kind = name.Substring(0, name.IndexOf('/'));
				var what = name.Substring(name.IndexOf('/') + 1);
				switch (kind)
				{
					case "Shell": Shell(go, what); break;
					case "Weapon": Weapon(go, what); break;
					case "Phase": Phase(go, what); break;
					case "Enemy": Enemy(go, int.Parse(what)); break;
					case "ShellEm": EnemyShell(go, what); break;
					case "Effect": Effect(go, what); break;
					case "Font": go.AddComponent<FontAsset>().Set("_Font", new Font(what) { name = "Font_" + what }); break;
					default: throw new ArgumentException("no prefab " + name);
				}
				return go;
			});
		}

		static GameObject Child(GameObject parent, string name, params Type[] components) => Build.Object(name, parent.transform, components);

		static SpriteRenderer Sprite(GameObject go, string name, float w = 1, float h = 1)
		{
			var s = go.AddComponent<SpriteRenderer>();
			s.sprite = Build.Sprite(name);
			s.size = new Vector2(w, h);
			return s;
		}

		// ------------------------------------------------------------------ player shells and weapons
		static void Shell(GameObject go, string type)
		{
			var no = type switch { "Normal" => 1, "Laser" => 2, "Refraction" => 3, "Reflection" => 4, "Through" => 5, "BothSideLaser" => 6, "Sp1" => 11, "Sp2" => 12, _ => 13 };
			go.name = "Shell" + no;
			go.tag = "Unit/Shell";
			go.layer = LayerPlayerShell;
			go.AddComponent<UnitShell>().Set("_Asset", _Data.Shell);
			if (type.EndsWith("Laser"))
			{
				// The beam grows from the weapon: a sprite whose size the laser action sets, with a collider that follows it.
				// Its own body keeps the beam's touches off the player's (a child collider belongs to the nearest Rigidbody2D up).
				go.AddComponent<Rigidbody2D>().isKinematic = true;
				var beam = Child(go, "Beam");
				beam.layer = LayerPlayerShell;
				Sprite(beam, "LaserBeam", 0.4f, 1f);
				beam.AddComponent<BoxCollider2D>().Set("isTrigger", true).autoTiling = true;
				if (type == "Laser") go.AddComponent<UnityGame.App.Action.Shell.ShellParentRotation>();
				return;
			}
			if (type == "Sp3")
			{
				// The full-screen shell: child 0 holds the collider, a sprite with a scrolling material below it.
				var area = Child(go, "Area");
				area.layer = LayerPlayerShell;
				area.AddComponent<BoxCollider2D>().isTrigger = true;
				Sprite(Child(area, "Sprite"), "FullScreen").material.mainTexture = new Texture2D(64, 64);
				return;
			}
			Sprite(go, "Shell" + type, type == "Sp1" ? 2 : 0.3f, type == "Sp1" ? 2 : 0.6f);
			if (type == "Reflection") { var ball = Child(go, "Ball", typeof(CircleCollider2D)); ball.layer = LayerPlayerShell; ball.GetComponent<CircleCollider2D>().isTrigger = true; ball.GetComponent<CircleCollider2D>().radius = 0.3f; }
			else go.AddComponent<CircleCollider2D>().Set("isTrigger", true).radius = type == "Sp1" ? 1f : 0.2f;
		}

		static void Weapon(GameObject go, string what)
		{
			switch (what)
			{
				case "UnitWeaponNormal": go.AddComponent<UnitWeaponNormal>(); break;
				case "UnitWeaponLaser": go.AddComponent<UnitWeaponLaser>(); break;
				case "Sp1": go.AddComponent<UnitWeaponSp1>(); break;
				case "Sp3": go.AddComponent<UnitWeaponSp3>(); break;
				case "Sp2":
					// The flash: a canvas on the camera whose group's alpha the special raises.
					var canvas = Build.UI("CanvasSp2", go.transform, typeof(Canvas), typeof(CanvasGroup));
					canvas.GetComponent<CanvasGroup>().alpha = 0;
					Build.UI("Flash", canvas.transform, typeof(Image));
					go.AddComponent<UnitWeaponSp2>().Set("_Canvas", canvas.GetComponent<Canvas>()).Set("_CanvasGroup", canvas.GetComponent<CanvasGroup>());
					break;
			}
		}

		// ------------------------------------------------------------------ enemies
		static ActionGenerator Generator(GameObject go, ActionType type, ActionDataBase data, ActionConditionData.StartType start = ActionConditionData.StartType.Immediate, float value = 0)
		{
			var g = go.AddComponent<ActionGenerator>().Set("_ActionType", type).Set("_ActionConditionData", new ActionConditionData { Type = start, Value = value });
			var field = type switch
			{
				ActionType.Line => "_ActionLineData", ActionType.PingPong => "_ActionPingPongData", ActionType.ZigZag => "_ActionZigZagData",
				ActionType.Circle => "_ActionCircleData", ActionType.Spiral => "_ActionSpiralData", ActionType.Zone => "_ActionZoneData", _ => "_ActionCurveData",
			};
			g.Set(field, data);
			if (type != ActionType.Circle) g.Set("_ActionCircleData", new ActionCircleData());
			return g;
		}

		/// <summary>A part's reaction once the enemy's vitality rate falls to <paramref name="rate"/>.</summary>
		static T AtRate<T>(GameObject part, float rate) where T : ActionEventBase =>
			part.AddComponent<T>().Set("_ActionEventType", ActionEventBase.ActionEventType.VitalityRate).Set("_VitalityRate", rate);

		static ActionLineData Line(float angle, float speed) => new ActionLineData { Angle = angle, Speed = new ActionSpeedData { Speed = speed } };

		/// <summary>An enemy's shooter: a fan of enemy shells aimed down, every interval.</summary>
		static GameObject Shooter(GameObject enemy, int num, float range, float interval, bool ex = false)
		{
			var s = Child(enemy, "Shooter");
			s.AddComponent<Shooter>().Set("_PrefabShell", Get("ShellEm/Straight")).Set("_LoopCount", 0).Set("_Interval", interval)
				.Set("_ListAtk", new List<RadialData> { new RadialData { Angle = 270, Range = range, OneShotNum = num, Speed = 4, StartDelay = 0.5f } });
			s.AddComponent<ShooterInvoker>().Set("_IsUseExParameter", ex);
			return s;
		}

		/// <summary>Enemies by data No: the unit, its body and collider, and its movement.</summary>
		static void Enemy(GameObject go, int no)
		{
			go.name = "Enemy" + no;
			go.tag = "Unit/Enemy";
			var boss = no >= 20 && no < 30;
			UnitEnemyBase unit = no == 30 ? go.AddComponent<UnitEnemyDiamond>() : no == 10 ? go.AddComponent<UnitEnemyGroup>() : go.AddComponent<UnitEnemyDirector>();
			unit.Set("_Asset", _Data.Enemy).Set("_DataNo", no);
			go.AddComponent<EnemyProvider>();
			go.AddComponent<PoolSetter>();
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			var body = Child(go, "Body");
			Sprite(body, "Enemy" + no, boss ? 3 : 1, boss ? 3 : 1);
			body.AddComponent<CircleCollider2D>().Set("isTrigger", true).radius = boss ? 1.5f : no == 30 ? 0.6f : 0.5f;
			go.AddComponent<ActionGeneratorInvoker>();
			// The appear action: the unit starts it with its other enemy actions, fading its sprites in from alpha 0.
			go.AddComponent<ActionAppearAlpha>();
			switch (no)
			{
				case 10:
					// A formation: three members wait at its Set slots and fly apart when it is hit.
					for (var i = 0; i < 3; i++) Child(body, "Set" + i).transform.localPosition = new Vector3(i - 1, 0.8f);
					unit.Set("_PrefabEnemy", Get("Enemy/11")).Set("_DivisionDataNo", 11);
					// The middle member gets the slot's shooter, whose director ends its action when the member dies.
					var shooter = Shooter(body.transform.Find("Set1").gameObject, 2, 30, 2f);
					Generator(shooter, ActionType.Idol, null);
					shooter.AddComponent<ActionDirector>();
					Generator(go, ActionType.Line, Line(270, 2));
					Generator(Child(go, "Division"), ActionType.Line, Line(270, 3), ActionConditionData.StartType.Division);
					break;
				case 30:
					Generator(go, ActionType.PingPong, new ActionLinePingPongData { Angle = 0, Speed = 3, MoveSec = 1.5f, StartPos = 0.5f });
					go.AddComponent<UnityGame.Utility.InnerAdjuster>();
					break;
				default:
					if (boss)
					{
						Generator(go, ActionType.Line, Line(270, 2));
						go.AddComponent(no % 2 == 0 ? typeof(ActionBoss) : typeof(ActionStageBoss));
						go.AddComponent<ActionScaleHeartbeats>();
						// Its parts: the gun recoils at each volley; at half vitality the body's hit circle shrinks and the
						// armour fades out of play; at 30 % the wing slides out in front, paler, and the option trails it.
						Shooter(go, 8, 120, 2f, true).AddComponent<ActionEventMoveFrom>().Set("_Offset", new Vector2(0, 0.5f));
						AtRate<ActionEventColliderCircle>(body, 0.5f).Set("_IsRadius", true).Set("_Radius", 1f);
						var armor = Child(go, "Armor");
						armor.transform.localPosition = new Vector3(0, -1.5f);
						Sprite(armor, "Enemy" + no + "Armor", 2, 1);
						armor.AddComponent<CircleCollider2D>().Set("isTrigger", true).radius = 0.8f;
						AtRate<ActionEventDisappear>(armor, 0.5f);
						var wing = Child(go, "Wing");
						wing.transform.localPosition = new Vector3(1.5f, 0);
						Sprite(wing, "Enemy" + no + "Wing");
						AtRate<ActionEventMoveTo>(wing, 0.3f).Set("_Offset", new Vector2(1, 0));
						AtRate<ActionEventSpriteOrder>(wing, 0.3f).Set("_OrderInLayer", 1);
						AtRate<ActionEventAlpha>(wing, 0.3f).Set("_Alpha", 0.5f);
						var option = Child(go, "Option");
						option.transform.localPosition = new Vector3(1.5f, -1);
						Sprite(option, "Enemy" + no + "Option", 0.5f, 0.5f);
						option.AddComponent<ActionFollow>().Set("_Parent", wing.transform);
					}
					// A formation's member (11) waits at its slot until the division's line moves it.
					else if (no != 11) Generator(go, ActionType.Line, Line(270, no == 3 ? 1.5f : 2.5f));
					if (no == 1) go.AddComponent<ActionScalePingPong>();
					if (no == 2) Shooter(go, 3, 40, 2.5f);
					if (no == 3) go.AddComponent<ActionRotation>().Set("_Speed", 90f);
					if (no == 80) body.AddComponent<UnityGame.App.Enemy.Enemy0080>();
					break;
			}
			go.AddComponent<ActionDirector>();
			if (no == 11) go.AddComponent<ActionAdjustDir>();
		}

		static void EnemyShell(GameObject go, string type)
		{
			go.name = "ShellEm" + type;
			go.tag = "Unit/EnemyShell";
			if (type == "Curve") go.AddComponent<UnitShellEmCurve>(); else go.AddComponent<UnitShellEmStraight>();
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			Sprite(go, "EnemyShell", 0.3f, 0.3f);
			go.AddComponent<CircleCollider2D>().Set("isTrigger", true).radius = 0.15f;
		}

		// ------------------------------------------------------------------ phases
		/// <summary>A phase: its enemies laid out above the screen, coming down.</summary>
		static void Phase(GameObject go, string what)
		{
			void Put(int no, float x, float y) => UnityEngine.Object.Instantiate(Get("Enemy/" + no), go.transform).transform.localPosition = new Vector3(x, y);
			switch (what)
			{
				case "Wave":
					for (var row = 0; row < 6; row++)
						for (var i = 0; i < 5; i++) Put(row % 3 == 2 ? 3 : 1, -3 + i * 1.5f, 9 + row * 2.5f);
					Put(80, 0, 7.5f);
					break;
				case "WaveShooter":
					for (var row = 0; row < 5; row++)
						for (var i = 0; i < 3; i++) Put(row % 2 == 0 ? 2 : 1, -2.5f + i * 2.5f, 9 + row * 3f);
					break;
				case "Group":
					for (var i = 0; i < 3; i++) Put(10, -2.5f + i * 2.5f, 9 + i * 1.5f);
					break;
				case "MiddleBoss": Put(20, 0, 10); break;
				case "StageBoss": Put(21, 0, 10); break;
				case "MiddleBoss2": Put(22, 0, 10); break;
				case "StageBoss2": Put(23, 0, 10); break;
				case "BonusEnemy": Put(30, 0, 6); break;
			}
		}

		// ------------------------------------------------------------------ effects
		/// <summary>Effects by EffectType: the kill is a burst whose first ball shows only in the countdown's last seconds.</summary>
		static void Effect(GameObject go, string type)
		{
			Child(go, "Particle").AddComponent<ParticleSystem>()._Duration = 0.5f;
			if (type != nameof(EffectType.Kill)) { go.AddComponent<EffectParticle>(); return; }
			var ball = Child(go, "Ball1");
			ball.AddComponent<ParticleSystem>()._Duration = 0.5f;
			go.AddComponent<EffectBurst2>().Set("_Ball1", ball);
		}
	}
}
