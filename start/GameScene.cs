/*
 * Builds the game scene in code. Build runs five steps in order: the manager objects, the camera
 * with the background, the player, the HUD canvas, and the UI canvas with the GameOver and Result
 * screens. Screens then hands the UI canvas, Result's visuals and the camera to Menus.Build for
 * the remaining screens. Each component is set up by writing its private serialized fields through
 * Set, and asset data is read from Program.Data through D. ExecutionOrder maps script names to
 * order values, where lower runs earlier. BuildScenarioText builds the separate canvas of the
 * scenario scene and is called on its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.App;
using UnityGame.App.Scenario;
using UnityGame.App.View;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Touch;
using UnityGame.Utility;
using CountDownView = UnityGame.App.View.CountDown;

namespace Start
{
	/// <summary>Scene 1, the game: its systems, camera, player, HUD and screens, as the scene file would hold them.</summary>
	public static class GameScene
	{
		/// <summary>Script execution order (the project setting): data and save first; GameController's Start after
		/// every Start that subscribes to its streams; the HUD labels' Awake after GameController's; the Preview's Start
		/// after its body's Weapon has subscribed (it hides the body); InnerAdjuster's Update after the moves it corrects.</summary>
		public static readonly Dictionary<string, int> ExecutionOrder = new Dictionary<string, int>
		{
			["TextData"] = -100, ["SaveManager"] = -90, ["AdVideoIronSource"] = -80,
			["Preview"] = 5, ["GameController"] = 10,
			["Score"] = 20, ["TotalCoin"] = 20, ["Coin"] = 20, ["CanvasHud"] = 20, ["InnerAdjuster"] = 30,
		};

		/// <summary>
		/// D is a property, so each use reads Program.Data at that moment and nothing here keeps a
		/// copy of it.
		/// </summary>
		static Data.Assets D => Program.Data;

		/// <summary>
		/// Sets only the clip's name and its length in seconds. The default of 60 serves the music
		/// pools, and the sound-effect pools pass 0.5.
		/// </summary>
		static AudioClip Clip(string name, float length = 60) => new AudioClip { name = name, length = length };

		/// <summary>
		/// The steps run in a fixed order because Screens needs the camera that Camera returns and
		/// passes it on to Menus.Build.
		/// </summary>
		public static void Build()
		{
			Systems();
			var camera = Camera();
			Player();
			Hud();
			Screens(camera);
		}

		static void Systems()
		{
			// TextData's _Json is filled with the table from Texts.Create. The TextSetter labels
			// and StartText refer to keys in that table, such as "Text_TapToStart".
			Start.Build.Object("TextData", null).AddComponent<TextData>().Set("_Json", Texts.Create());
			Start.Build.Object("SaveManager", null, typeof(SaveManager));
			// GameController shares its object with IdentificationManager, which Build.Object adds
			// from the type list.
			var gc = Start.Build.Object("GameController", null, typeof(IdentificationManager));
			gc.AddComponent<GameController>().Set("_Asset", D.Game).Set("_AssetLevelDesign", D.LevelDesign);
			Start.Build.Object("WeaponManager", null).AddComponent<WeaponManager>().Set("_DataWeapon", D.Weapon).Set("_DataWeaponBasic", D.WeaponBasic)
				.Set("_DataWeaponOrbit", D.WeaponOrbit).Set("_DataWeaponSpecial", D.WeaponSpecial).Set("_ShellData", D.Shell);
			// Makes one SoundPool per Bgm enum name: a member N gives a clip "BgmN" with one
			// instance. Select is lazy, so the items are only made when Build.Items enumerates
			// them.
			var bgm = Enum.GetNames(typeof(SoundManager.Bgm)).Select(n => Start.Build.Item(typeof(SoundSystem), "SoundPool", ("Clip", Clip("Bgm" + n)), ("Num", 1)));
			// Sound effects get half-second clips named "Se" plus the member name, and two
			// instances each, where music has one.
			var se = Enum.GetNames(typeof(SoundManager.Se)).Select(n => Start.Build.Item(typeof(SoundSystem), "SoundPool", ("Clip", Clip("Se" + n, 0.5f)), ("Num", 2)));
			Start.Build.Object("SoundManager", null).AddComponent<SoundManager>().Set("_BgmCurve", AnimationCurve.Linear(0, 0, 1, 1))
				.Set("_PoolBgm", Start.Build.Items(typeof(SoundSystem), "SoundPool", false, bgm)).Set("_PoolSe", Start.Build.Items(typeof(SoundSystem), "SoundPool", false, se));
			var effects = typeof(UnityGame.Core.Effect.EffectSystem);
			// Makes one PoolData per EffectType name. Its prefab is loaded from "Effect/" plus
			// that name, with 20 instances.
			var pool = Start.Build.Items(effects, "PoolData", true, Enum.GetNames(typeof(EffectType)).Select(e => Start.Build.Item(effects, "PoolData", ("Prefab", Prefabs.Get("Effect/" + e)), ("Num", 20))));
			Start.Build.Object("EffectManager", null).AddComponent<EffectManager>().Set("_Prefabs", pool);
			Start.Build.Object("StageManager", null).AddComponent<StageManager>().Set("_AssetLevelDesign", D.LevelDesign).Set("_DataGame", D.Game);
			Start.Build.Object("Eventer", null, typeof(Eventer));
			Start.Build.Object("FadeManager", null, typeof(FadeManager));
			// Each pooler's tag is the same as its object's name.
			Start.Build.Object("Pooler/Shell", null).tag = "Pooler/Shell";
			Start.Build.Object("Pooler/Enemy", null, typeof(PoolManager)).tag = "Pooler/Enemy";
			Start.Build.Object("Pooler/ShellEnemy", null, typeof(PoolManager)).tag = "Pooler/ShellEnemy";
			Start.Build.Object("Ad", null, typeof(AdVideoIronSource), typeof(AdInterstitialIronSource), typeof(AdRectanglePopup), typeof(AdBanner), typeof(AdRectangle));
			Start.Build.Object("LocalNotification", null).AddComponent<LocalNotificationController>().Set("_MessageId", "Text_Notification");
			// Device.Click builds its PointerEventData from EventSystem.current, which this object
			// supplies.
			Start.Build.Object("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
		}

		static Camera Camera()
		{
			var go = Start.Build.Object("Main Camera", null, typeof(Camera));
			go.tag = "MainCamera";
			// The camera sits at z -10, looking toward the sprites at z 0.
			go.transform.position = new Vector3(0, 0, -10);
			var camera = go.GetComponent<Camera>();
			// An orthographic size of 8 shows 16 world units of height, from y -8 to 8 around the
			// camera.
			camera.orthographicSize = 8;
			go.AddComponent<CameraZoom>();
			go.AddComponent<OuterScreenSetter>();
			// The background is built here, so it always exists alongside the camera.
			Background();
			return camera;
		}

		static SpriteRenderer BgSprite(string name, Transform parent, Sprite sprite, float x = 0)
		{
			var r = Start.Build.Object(name, parent).AddComponent<SpriteRenderer>();
			r.sprite = sprite;
			// The sprite is offset only on local x; the upper sprites use this for their side
			// copies.
			r.transform.localPosition = new Vector3(x, 0, 0);
			return r;
		}

		/// <summary>
		/// The background: the lower sprite, a UV-scrolled layer, the upper sprites (centre, left, right; each a BgScroller
		/// that takes its alpha from BgSetter) and a particle system, with one BgSetter setting per stage of the level
		/// design (stage 2: its sprites, twice the particles). The scene shows stage 1's, alpha included, which BgSetter
		/// leaves until another stage has been shown.
		/// </summary>
		static void Background()
		{
			// The root carries BgAction and, once the stages are known, BgSetter.
			var bg = Start.Build.Object("Background", null, typeof(BgAction));
			var t = bg.transform;
			// Makes one sprite pair per level-design entry, named by 1-based index, so entry 0
			// gives BgLower1 and BgUpper1. Indexing stages[0] below needs at least one entry.
			var stages = D.LevelDesign.LevelDesign.Select((_, i) => (lower: Start.Build.Sprite("BgLower" + (i + 1)), upper: Start.Build.Sprite("BgUpper" + (i + 1)))).ToList();
			var lower = BgSprite("BgLower", t, stages[0].lower);
			Start.Build.Object("BgScroll", t, typeof(MeshRenderer)).AddComponent<ScrollUV>().Set("_Speed", new Vector2(0, 0.05f));
			// Three copies of the same upper sprite sit at x -4.5, 0 and 4.5.
			var upper = new List<SpriteRenderer> { BgSprite("BgUpperCenter", t, stages[0].upper), BgSprite("BgUpperLeft", t, stages[0].upper, -4.5f), BgSprite("BgUpperRight", t, stages[0].upper, 4.5f) };
			// Each scroller gets a vertical speed of 0.1, a slow speed of 0.02 and an alpha of
			// 0.8.
			foreach (var u in upper) u.gameObject.AddComponent<BgScroller>().Set("_Scroll", new Vector2(0, 0.1f)).Set("_ScrollSlow", new Vector2(0, 0.02f)).Set("_Alpha", 0.8f);
			var particle = Start.Build.Object("BgParticle", t).AddComponent<ParticleSystem>();
			var main = particle.main;
			main.loop = true;
			// ParticleRatio rises by one per stage, so the third entry gets 3.
			var settings = stages.Select((s, i) => Start.Build.Item(typeof(BgSetter), "StageSetting", ("BgLower", s.lower), ("BgUpper", s.upper), ("ParticleRatio", 1f + i)));
			bg.AddComponent<BgSetter>().Set("_StageSettings", Start.Build.Items(typeof(BgSetter), "StageSetting", false, settings))
				.Set("_SpriteBgLower", lower).Set("_SpriteBgUpper", upper).Set("_Particle", particle);
		}

		/// <summary>
		/// Places the player at (0, -5). Its tag "Unit/Player" is what Device.Screen looks up with
		/// FindWithTag.
		/// </summary>
		static void Player()
		{
			var go = Start.Build.Object("Player", null);
			go.tag = "Unit/Player";
			go.layer = Prefabs.LayerPlayer;
			go.transform.position = new Vector3(0, -5, 0);
			// The rigidbody is kinematic and the collider, with radius 0.5, is a trigger, so
			// contacts come in as trigger events rather than pushes.
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			var c = go.AddComponent<CircleCollider2D>();
			c.isTrigger = true;
			c.radius = 0.5f;
			go.AddComponent<Drag2D>();
			go.AddComponent<Weapon>();
			go.AddComponent<UnitPlayer>().Set("_Asset", D.Player);
			// The visible sprite and the Animation live on the child "Body", not on the root.
			var body = Start.Build.Object("Body", go.transform, typeof(SpriteRenderer), typeof(Animation));
			body.GetComponent<SpriteRenderer>().sprite = Start.Build.Sprite("Player");
		}

		/// <summary>An animator whose states follow each other: the first waits, a trigger leads to the next.</summary>
		static RuntimeAnimatorController Controller(string idle, string trigger, string state, float length, bool back)
		{
			// Makes two states: the first loops, and the trigger leads to the second. With back
			// set, the second returns to the first when done. For example, DamageScreen loops
			// Idle, "IsPlay" plays the 0.3 s Play and comes back, while StartText's Play stays put
			// because back is false.
			var c = new RuntimeAnimatorController { name = idle + state };
			c.States.Add(new AnimationClip { name = idle, isLooping = true });
			c.States.Add(new AnimationClip { name = state, length = length });
			c.Triggers[trigger] = state;
			if (back) c.Next[state] = idle;
			return c;
		}

		static GameObject UI(string name, Transform parent, params Type[] components) => Start.Build.UI(name, parent, components);
		static Text Text(string name, Transform parent, string text = "") => Start.Build.Text(name, parent, text);

		static void Hud()
		{
			var canvas = UI("CanvasHud", null, typeof(Canvas), typeof(CanvasScaler), typeof(CanvasAspectSetter), typeof(CanvasGroup), typeof(CanvasHud), typeof(DamageShake)).transform;
			// The canvases match the screen's height; CanvasAspectSetter makes them match its width on a tall screen.
			canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
			// The field name _Amout is written as the component spells it: a 20-unit x offset,
			// 0.05 s, 3 loops.
			canvas.GetComponent<DamageShake>().Set("_Amout", new Vector2(20, 0)).Set("_Sec", 0.05f).Set("_Loop", 3);
			// The top and bottom groups, which SafeAreaSetter moves off the ends of a tall screen.
			var top = UI("Top", canvas, typeof(SafeAreaSetter)).GetComponent<RectTransform>();
			// Top and Bottom start 860 units above and below the canvas centre.
			top.anchoredPosition = new Vector2(0, 860);
			var bottom = UI("Bottom", canvas, typeof(SafeAreaSetter)).GetComponent<RectTransform>();
			bottom.anchoredPosition = new Vector2(0, -860);
			UI("Score", canvas, typeof(Text), typeof(Score));
			UI("TotalCoin", canvas, typeof(Text), typeof(TotalCoin));
			UI("Coin", canvas, typeof(Text), typeof(Coin));
			UI("StageName", canvas, typeof(Text), typeof(StageName));
			// CountDown carries both the App CountDown and the View CountDown, aliased as
			// CountDownView because the two names clash.
			var time = UI("CountDown", canvas, typeof(Text), typeof(UnityGame.App.CountDown), typeof(CountDownView));
			time.tag = "CountDown";
			var gauge = UI("WeaponGauge", bottom, typeof(Image), typeof(WeaponGauge));
			// The gauge and the button carry different tutorial tags: WeaponGaugeFull and
			// WeaponGauge.
			gauge.tag = "Tutorial/Hud/WeaponGaugeFull";
			gauge.GetComponent<Image>().type = Image.Type.Filled;
			UI("WeaponButton", bottom, typeof(Image), typeof(Button), typeof(WeaponButton)).tag = "Tutorial/Hud/WeaponGauge";
			var damage = UI("DamageScreen", canvas, typeof(Image), typeof(Animator), typeof(DamageScreen));
			// The damage overlay starts as fully transparent red, alpha 0.
			damage.GetComponent<Image>().color = new Color(1, 0, 0, 0);
			damage.GetComponent<Animator>().runtimeAnimatorController = Controller("Idle", "IsPlay", "Play", 0.3f, true);
			var start = UI("StartText", canvas, typeof(CanvasGroup), typeof(Animator));
			start.GetComponent<Animator>().runtimeAnimatorController = Controller("Wait", "IsEnd", "Play", 0.2f, false);
			start.AddComponent<StartText>().Set("_VariableName", "Text_TapToStart")
				.Set("_TextLeft", Text("TextLeft", start.transform)).Set("_TextRight", Text("TextRight", start.transform));
			var boss = UI("BossGauge", top, typeof(CanvasGroup));
			// BossGauge gets the CanvasGroup on its own object and a Slider from a child.
			boss.AddComponent<BossGauge>().Set("_CanvasGroup", boss.GetComponent<CanvasGroup>()).Set("_Slider", UI("Slider", boss.transform, typeof(Slider)).GetComponent<Slider>());
			var phase = UI("PhaseGauge", top, typeof(Slider));
			var all = UI("GaugeAll", phase.transform).GetComponent<RectTransform>();
			// GaugeAll is 800 wide and 20 tall, and ImageBoss1 sits 10 units right of its anchor.
			all.sizeDelta = new Vector2(800, 20);
			var boss1 = UI("ImageBoss1", phase.transform, typeof(Image)).GetComponent<RectTransform>();
			boss1.anchoredPosition = new Vector2(10, 0);
			phase.AddComponent<PhaseGauge>().Set("_GaugeAll", all).Set("_ImageBoss1", boss1);
		}

		static void Screens(Camera camera)
		{
			var canvas = UI("CanvasUI", null, typeof(Canvas), typeof(CanvasScaler), typeof(CanvasAspectSetter));
			canvas.tag = "CanvasUI";
			// The UI canvas uses a reference size of 1080 by 1920 and, at match 1, follows the
			// screen's height.
			canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
			canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
			var manager = canvas.AddComponent<UIManager>();
			var sprites = new[] { "_SpriteRarity", "_SpriteSpecial", "_SpriteSpecialBig", "_SpriteShellType", "_SpriteShellTypeBig" };
			// The text after the seven characters of "_Sprite" is the sprite prefix, with eight
			// sprites per field: "_SpriteRarity" gives Rarity0 to Rarity7.
			foreach (var f in sprites) manager.Set(f, Enumerable.Range(0, 8).Select(i => Start.Build.Sprite(f.Substring(7) + i)).ToArray());
			var c = canvas.transform;

			// Screen returns the screen component and, through out, the transform that holds its
			// visuals; ui is reused for each screen below.
			var over = Start.Build.Screen<GameOver>("GameOver", c, out var ui);
			var bonus = UI("BonusEnemy", ui);
			over.Set("_TextScore", Text("TextScore", ui)).Set("_TextBonusEnemy", Text("TextBonusEnemy", bonus.transform)).Set("_TextCoin", Text("TextCoin", ui))
				.Set("_BtnDecide", Start.Build.Button("ButtonDecide", ui, over, "OnDecide"));

			var result = Start.Build.Screen<Result>("Result", c, out ui);
			var coin = UI("CoinGroup", ui, typeof(CanvasGroup));
			result.Set("_CanvasGroupCoin", coin.GetComponent<CanvasGroup>()).Set("_CoinMoveTarget", UI("CoinTarget", ui).transform)
				.Set("_TextAddCoin", Text("TextAddCoin", coin.transform)).Set("_TextTotalCoin", Text("TextTotalCoin", ui));
			// Retry is wired to Result's OnDecide, just as GameOver's decide button is wired to
			// GameOver's.
			var retry = Start.Build.Button("ButtonRetry", ui, result, "OnDecide").gameObject;
			retry.tag = "Tutorial/Result/Retry";
			// The footer, OffsetY (250) up from the bottom; AnchorFooter raises it on a tall screen.
			retry.AddComponent<AnchorFooter>().GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 250);
			// Menus.Build receives Result's visuals as the parent of the side buttons and the
			// present offer.
			Menus.Build(c, ui, camera);
		}

		/// <summary>The additive scene that shows the story's lines; a tap advances.</summary>
		public static void BuildScenarioText()
		{
			// The scenario canvas is a separate root; ScenarioText gets the one text it writes to.
			var canvas = UI("CanvasScenarioText", null, typeof(Canvas));
			var text = Text("ScenarioText", canvas.transform);
			canvas.AddComponent<ScenarioText>().Set("_Text", text);
		}
	}
}
