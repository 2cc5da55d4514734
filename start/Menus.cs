/*
 * Builds the remaining screens under the UI canvas and wires their buttons to each other. Build
 * first creates each screen, then the Result side buttons, because a persistent listener needs its
 * target component to exist already. For the same reason Custom and Equipment are built before
 * Enhancement, whose buttons target them, and the Preview comes last because it refers to
 * Enhancement, Custom and WeaponDetails. Label, Image and Button layer on Start.Build: images take
 * their sprite from the object's name unless given one, and buttons get a TextSetter caption child
 * named "Text". The weapon grid item and the ranking row are built through Engine.BuildPrefab and
 * handed to their screens as prefabs.
 */
using System;
using System.Collections;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.App;
using UnityGame.App.Anim;
using UnityGame.App.View;
using UnityGame.Core.UI;
using UnityGame.Touch;
using Ranking = UnityGame.App.View.Ranking;

namespace Start
{
	/// <summary>
	/// The screens between rounds under the UI canvas, as the scene file would hold them: each screen's root is active
	/// with its visuals under "UI", and buttons are wired to the screens' own methods as the inspector would. The
	/// Result screen gets its extra buttons (CUSTOM opens Custom and Enhancement together, GACHA, RANKING, SHOP) and
	/// the present offer; the Preview (CharacterPreview) is a world object far above the stage with its own camera.
	/// Button names are unique so that `click NAME` finds them; grid cells are clicked by `click PARENT/INDEX`.
	/// </summary>
	public static class Menus
	{
		/// <summary>
		/// Reads Program.Data on each use, as in GameScene.
		/// </summary>
		static Data.Assets D => Program.Data;

		static GameObject UI(string name, Transform parent, params Type[] components) => Start.Build.UI(name, parent, components);
		static Text Text(string name, Transform parent, string text = "") => Start.Build.Text(name, parent, text);

		/// <summary>A text that shows a TextData key (TextSetter).</summary>
		static Text Label(string name, Transform parent, string key)
		{
			// The text starts empty; its TextSetter holds the key to show.
			var t = Text(name, parent);
			t.gameObject.AddComponent<TextSetter>().Set("_VariableName", key);
			return t;
		}

		static Image Image(string name, Transform parent, string sprite = null)
		{
			var image = UI(name, parent).AddComponent<Image>();
			// Without a sprite argument, the sprite shares the object's name. Image("ResultMark")
			// uses ResultMark, while the three enhancement slots all pass "EquipmentSlot".
			image.sprite = Start.Build.Sprite(sprite ?? name);
			return image;
		}

		/// <summary>A button with a caption; each listener is (target, method) as the inspector's On Click list.</summary>
		static Button Button(string name, Transform parent, string key, params (UnityEngine.Object target, string method)[] listeners)
		{
			var image = Image(name, parent);
			var b = image.gameObject.AddComponent<Button>();
			// Assigning b.image makes the button's transition act on its own background image.
			b.image = image;
			// The caption child is always named "Text", and the sort buttons find it by that name.
			// With a null key there is no caption, so that lookup would find nothing.
			if (key != null) Label("Text", b.transform, key);
			// The listeners are persistent, so they sit in onClick as entries of an inspector list
			// would, in the order given.
			foreach (var (target, method) in listeners) b.onClick.AddPersistentListener(target, method);
			return b;
		}

		/// <summary>
		/// Returns its argument, so a call can be wrapped inline and still be assigned or passed
		/// on.
		/// </summary>
		static T Tag<T>(T c, string tag) where T : Component { c.gameObject.tag = tag; return c; }

		/// <summary>
		/// Makes n sprites numbered from 0: Sprites("SlotBg", 3) gives SlotBg0, SlotBg1 and
		/// SlotBg2.
		/// </summary>
		static Sprite[] Sprites(string name, int n) => Enumerable.Range(0, n).Select(i => Start.Build.Sprite(name + i)).ToArray();

		public static void Build(Transform canvas, Transform result, Camera camera)
		{
			Header(canvas);
			var custom = Start.Build.Screen<Custom>("Custom", canvas, out _);
			var equipment = Equipment(canvas);
			var enhancement = Enhancement(canvas, custom, equipment);
			var gacha = Gacha(canvas);
			var details = WeaponDetails(canvas);
			var ranking = Ranking(canvas);
			var purchase = Purchase(canvas);
			Popups(canvas);

			// The Result screen: its menu buttons (side content, sliding in as it opens), the ranking's rank-up mark and the present offer.
			var side = UI("SideButtons", result, typeof(SideContent)).transform;
			Tag(Button("ButtonCustom", side, "Text_Custom", (custom, "OnOpen"), (enhancement, "OnOpen")), "Tutorial/Result/Custom");
			Tag(Button("ButtonGacha", side, "Text_Gacha", (gacha, "OnOpen")), "Tutorial/Result/Gacha");
			var rank = Button("ButtonRanking", side, "Text_Ranking", (ranking, "OnOpen"));
			// The RankUp label inside the ranking button is handed to Ranking as its _BtnAnim
			// object.
			ranking.Set("_BtnAnim", Label("RankUp", rank.transform, "Text_RankUp").gameObject);
			Button("ButtonPurchase", side, "Text_Purchase", (purchase, "OnOpen"));
			// The loop covers every Button under Result, inactive ones included, so the retry
			// button is covered too. ButtonPresent is made after the loop and gets no
			// ResultButton.
			foreach (var b in result.GetComponentsInChildren<Button>(true))
			{
				b.gameObject.AddComponent<ResultButton>().Set("_Sec", 0.3f);
				// A button with no image takes the Image on its own object and a sprite named
				// after the button.
				if (b.image == null) (b.image = b.GetComponent<Image>()).sprite = Start.Build.Sprite(b.name);
			}
			var offer = Button("ButtonPresent", result, null);
			offer.gameObject.AddComponent<CanvasGroup>();
			// Present is placed under result's parent, next to the visuals, and controls the offer
			// button through _Present.
			var present = Start.Build.Object("Present", result.parent);
			present.AddComponent<Present>().Set("_DataGame", D.Game).Set("_Present", offer.gameObject).Set("_Text", Text("TextPresent", offer.transform));

			// Views of the result flow that live outside any screen.
			Start.Build.Object("AdInterstitialPresenter", canvas).AddComponent<AdInterstitialPresenter>().Set("_DataSystem", D.System);
			Start.Build.Object("Review", canvas).AddComponent<Review>().Set("_DataSystem", D.System);

			Preview(enhancement, custom, details);
		}

		static void Header(Transform canvas)
		{
			var header = Start.Build.Screen<Header>("Header", canvas, out var ui);
			var coin = UI("CoinGroup", ui, typeof(CanvasGroup));
			UI("TextTotalCoin", coin.transform, typeof(Text), typeof(TotalCoin), typeof(UnityGame.Utility.TextAdjuster));
			var ticket = UI("TicketGroup", ui, typeof(CanvasGroup));
			// The ticket group starts hidden at alpha 0, while the coin group starts visible.
			ticket.GetComponent<CanvasGroup>().alpha = 0;
			UI("TextTicket", ticket.transform, typeof(Text), typeof(GachaTicket));
			header.Set("_TextName", Text("TextName", ui)).Set("_Result", Image("ResultMark", ui).gameObject)
				.Set("_CGTotalCoin", coin.GetComponent<CanvasGroup>()).Set("_CGGachaTicket", ticket.GetComponent<CanvasGroup>());
		}

		/// <summary>Three weapon slots (a tap levels up, a hold levels up in batches), the hint balloon, the best-three button.</summary>
		static Enhancement Enhancement(Transform canvas, Custom custom, Equipment equipment)
		{
			var enhancement = Start.Build.Screen<Enhancement>("Enhancement", canvas, out var ui);
			// Back closes Custom as well, mirroring the CUSTOM button, which opens both screens.
			Tag(Button("ButtonBackEnhancement", ui, "Text_CmnBack", (enhancement, "OnClose"), (custom, "OnClose")), "Tutorial/Enhancement/Back");
			Tag(Button("ButtonEquipment", ui, "Text_Equipment", (equipment, "OnOpen")), "Tutorial/Enhancement/Equipment");
			var balloon = UI("Balloon", ui, typeof(CanvasGroup), typeof(Balloon));
			balloon.GetComponent<CanvasGroup>().alpha = 0;
			Label("TextBalloon", balloon.transform, "Text_Balloon");
			// Each slot gets its index 0 to 2 in _Slot, and all three share the one balloon.
			// ObservableLongPointerInterval supplies the hold behaviour.
			for (var i = 0; i < 3; i++)
			{
				var slot = Image("Slot" + i, ui, "EquipmentSlot");
				slot.gameObject.AddComponent<Button>().image = slot;
				slot.gameObject.AddComponent<CanvasGroup>();
				slot.gameObject.AddComponent<ObservableLongPointerInterval>();
				slot.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 200);
				var effect = Image("BgEffect", slot.transform);
				// The highlight effect starts hidden.
				effect.gameObject.SetActive(false);
				slot.gameObject.AddComponent<EquipmentSlot>().Set("_Slot", i).Set("_TextAtk", Text("TextAtk", slot.transform))
					.Set("_TextName", Text("TextName", slot.transform)).Set("_TextCost", Text("TextCost", slot.transform))
					.Set("_TextLv", Text("TextLv", slot.transform)).Set("_ImageRarity", Image("ImageRarity", slot.transform))
					.Set("_BgEffect", effect.gameObject).Set("_Balloon", balloon);
				if (i == 0) slot.gameObject.tag = "Tutorial/Enhancement/Enhancement";
			}
			var icon = Image("IconSp", ui);
			icon.gameObject.AddComponent<IconSp>();
			// The best-three button has no listeners; Enhancement receives it through
			// _BtnStrongest.
			enhancement.Set("_BtnStrongest", Button("ButtonStrongest", ui, "Text_Strongest")).Set("_IconSp", icon.GetComponent<IconSp>());
			return enhancement;
		}

		/// <summary>The parts a weapon item shows (WeaponSelectItem's fields): name, rarity, attack, barrels, shell type.</summary>
		static WeaponSelectItem Item(WeaponSelectItem item, Transform t)
		{
			// Barrels go under a child "Unit" when t has one, and otherwise under t itself.
			// Equipment's slots create Unit before this call, but the grid item does not.
			var unit = t.Find("Unit") ?? t;
			// The five barrel images take their default sprites Barrel0 to Barrel4. The
			// SpriteShell entries are numbered 1 to 6, paired with Barrel1 to Barrel6.
			item.Set("_TextName", Text("TextName", t)).Set("_ImageRarity", Image("ImageRarity", t)).Set("_TextAtk", Text("TextAtk", t))
				.Set("_ImageOrbit", Enumerable.Range(0, 5).Select(i => Image("Barrel" + i, unit)).ToArray())
				.Set("_ImageShellType", Image("ImageShellType", t))
				.Set("_SpriteShell", Start.Build.Items(typeof(WeaponSelectItem), "SpriteShell", true, Enumerable.Range(1, 6).Select(n => Start.Build.Item(typeof(WeaponSelectItem), "SpriteShell", ("No", n), ("Sprite", Start.Build.Sprite("Barrel" + n))))));
			var bg = Image("EnhancementBg", t);
			bg.gameObject.SetActive(false);
			var header = Image("EnhancementHeader", t);
			header.gameObject.SetActive(false);
			// Both enhancement parts start hidden, and the header can use the three sprites
			// EquippedSlot0 to EquippedSlot2.
			return item.Set("_EnhancementBg", bg.gameObject).Set("_EnhancementHeader", header).Set("_EnhancementHeaderSprite", Sprites("EquippedSlot", 3));
		}

		/// <summary>The weapon grid, the three slots and the sort buttons.</summary>
		static Equipment Equipment(Transform canvas)
		{
			var equipment = Start.Build.Screen<Equipment>("Equipment", canvas, out var ui);
			// The body fills the canvas; SafeAreaSetter shortens it to clear a tall screen's ends.
			ui.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
			ui.gameObject.AddComponent<SafeAreaSetter>().Set("_IsScaling", true);
			Tag(Button("ButtonBackEquipment", ui, "Text_CmnBack", (equipment, "OnClose")), "Tutorial/Equipment/Back");
			var slots = new WeaponSelectItemEquip[3];
			for (var i = 0; i < 3; i++)
			{
				var slot = Button("EquipSlot" + i, ui, null);
				var unit = UI("Unit", slot.transform);
				var effect = Image("BgEffect", slot.transform);
				effect.gameObject.SetActive(false);
				// Item returns its argument as a WeaponSelectItem, and the cast holds because the
				// object passed is a WeaponSelectItemEquip.
				slots[i] = (WeaponSelectItemEquip)Item(slot.gameObject.AddComponent<WeaponSelectItemEquip>().Set("_Slot", i), slot.transform);
				// A slot's background is the button's own image, and a slot that is not selected
				// is tinted 50% grey.
				slots[i].Set("_ImageBg", slot.image).Set("_Unit", unit).Set("_BgNonSelect", Sprites("SlotBg", 3)).Set("_BgSelected", Sprites("SlotBgSelected", 3))
					.Set("_NonSelectColor", new Color(0.5f, 0.5f, 0.5f, 1)).Set("_BgEffect", effect.gameObject);
			}
			// Only the third slot carries a tutorial tag.
			slots[2].tag = "Tutorial/Equipment/Slot2";
			var sorts = new[] { (SortType.Get, "Text_Sort_Get"), (SortType.Atk, "Text_Sort_Atk"), (SortType.Rarity, "Text_Sort_Rarity") };
			foreach (var (type, key) in sorts)
			{
				// Each button is named after its SortType, for example "SortAtk", which keeps
				// every name unique for click.
				var b = Button("Sort" + type, ui, key);
				b.gameObject.AddComponent<SortButton>().Set("_SpriteBg", Sprites("SortBg", 2)).Set("_ImageBg", b.image)
					.Set("_Text", b.transform.Find("Text").GetComponent<Text>()).Set("_SortType", type);
			}
			var list = UI("WeaponList", ui, typeof(GridLayoutGroup));
			list.tag = "Tutorial/Equipment/WeaponList";
			var grid = list.GetComponent<GridLayoutGroup>();
			// Cells are 300 by 360 with gaps of 20. A cell is reached with "click
			// WeaponList/INDEX", where INDEX is its sibling index.
			grid.cellSize = new Vector2(300, 360);
			grid.spacing = new Vector2(20, 20);
			var prefab = Engine.BuildPrefab(() =>
			{
				// The template is built without a parent; Equipment gets it as _PrefabScrollItem
				// and _Content as the grid.
				var item = Button("WeaponItem", null, null);
				item.gameObject.AddComponent<Animator>().runtimeAnimatorController = Emphasis();
				Item(item.gameObject.AddComponent<WeaponSelectItem>(), item.transform);
				return item.gameObject;
			});
			equipment.Set("_PrefabScrollItem", prefab).Set("_Content", list.GetComponent<RectTransform>()).Set("_Slots", slots);
			return equipment;
		}

		/// <summary>A list item waits; "IsEmphasis" plays a short flash and returns.</summary>
		static RuntimeAnimatorController Emphasis()
		{
			// Has the same shape as GameScene's Controller with back set, but is named
			// "WeaponItem".
			var c = new RuntimeAnimatorController { name = "WeaponItem" };
			c.States.Add(new AnimationClip { name = "Idle", isLooping = true });
			c.States.Add(new AnimationClip { name = "Emphasis", length = 0.5f });
			c.Triggers["IsEmphasis"] = "Emphasis";
			c.Next["Emphasis"] = "Idle";
			return c;
		}

		static Gacha Gacha(Transform canvas)
		{
			var gacha = Start.Build.Screen<Gacha>("Gacha", canvas, out var ui);
			var draw = Tag(Button("ButtonDraw", ui, "Text_Gacha_Draw"), "Tutorial/Gacha/Gacha");
			// The draw button has no listener; Gacha gets it and the cost text inside it.
			gacha.Set("_DataGacha", D.Gacha).Set("_BtnGacha", draw).Set("_TextCost", Text("TextCost", draw.transform));
			Tag(Button("ButtonBackGacha", ui, "Text_CmnBack", (gacha, "OnClose")), "Tutorial/Gacha/Back");
			return gacha;
		}

		/// <summary>A weapon's details; the cost shows on its background only for a weapon the gacha gave again.</summary>
		static WeaponDetails WeaponDetails(Transform canvas)
		{
			var details = Start.Build.Screen<WeaponDetails>("WeaponDetails", canvas, out var ui);
			var lv = Image("ImageLv", ui);
			Label("Text", lv.transform, "Text_Lv");
			var atk = Image("ImageAtk", ui);
			Label("Text", atk.transform, "Text_Atk");
			// The cost text is a child of CostBg, so hiding CostBg also hides the cost.
			var cost = Image("CostBg", ui);
			details.Set("_TextName", Text("TextName", ui)).Set("_ImageRarity", Image("ImageRarity", ui)).Set("_ImageSpecial", Image("ImageSpecial", ui))
				.Set("_ImageShellType", Image("ImageShellType", ui)).Set("_TextLv", Text("TextLv", ui)).Set("_TextAtk", Text("TextAtk", ui))
				.Set("_TextCost", Text("TextCost", cost.transform)).Set("_TextAcquired", Label("TextAcquired", ui, "Text_Acquired"))
				.Set("_CostBg", cost.gameObject).Set("_ImageLv", lv.gameObject).Set("_ImageAtk", atk.gameObject)
				.Set("_BtnEquipment", Tag(Button("ButtonEquip", ui, "Text_Equip_Do"), "Tutorial/WeaponDetail/Equipment"))
				.Set("_BtnEnhancement", Tag(Button("ButtonMaxLv", ui, "Text_Video_Max"), "Tutorial/WeaponDetail/Enhancement"));
			Tag(Button("ButtonBackDetails", ui, "Text_CmnBack", (details, "OnClose")), "Tutorial/WeaponDetail/Back");
			return details;
		}

		static Ranking Ranking(Transform canvas)
		{
			var ranking = Start.Build.Screen<Ranking>("Ranking", canvas, out var ui);
			var list = UI("RankingList", ui, typeof(VerticalLayoutGroup));
			// Rows stack 4 units apart, and each row is 1000 by 80 with a rank text and a score
			// text.
			list.GetComponent<VerticalLayoutGroup>().spacing = 4;
			var item = Engine.BuildPrefab(() =>
			{
				var go = UI("RankingItem", null);
				go.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 80);
				Text("TextRank", go.transform);
				Text("TextScore", go.transform);
				return go;
			});
			var mine = Text("TextMyRank", ui);
			// The player's own rank text is tinted (1, 0.8, 0).
			mine.color = new Color(1, 0.8f, 0, 1);
			ranking.Set("_TextMyRank", mine).Set("_TextMyScore", Text("TextMyScore", ui)).Set("_Content", list.GetComponent<RectTransform>()).Set("_PrefabItem", item);
			Button("ButtonBackRanking", ui, "Text_CmnBack", (ranking, "OnClose"));
			return ranking;
		}

		static Purchase Purchase(Transform canvas)
		{
			var purchase = Start.Build.Screen<Purchase>("Purchase", canvas, out var ui);
			// Both purchase buttons have no listeners and are handed to Purchase.
			purchase.Set("_ButtonIntroduction", Button("ButtonIntroduction", ui, "Text_Gacha_Introduction_Title"))
				.Set("_ButtonNboSCTL", Button("ButtonNboSCTL", ui, "Text_Gacha_NboSCTL_Title"));
			Button("ButtonBackPurchase", ui, "Text_CmnBack", (purchase, "OnClose"));
			return purchase;
		}

		/// <summary>CommonPopup (buttons in BtnType order: Decide, Cancel, Close), MessagePopup, and PopupAd, which nothing opens.</summary>
		static void Popups(Transform canvas)
		{
			var common = Start.Build.Screen<CommonPopup>("CommonPopup", canvas, out var ui);
			common.Set("_Text", Text("TextPopup", ui)).Set("_Btn", new System.Collections.Generic.List<GameObject>
			{
				Button("ButtonYes", ui, "Text_Yes", (common, "OnDecide")).gameObject,
				Button("ButtonNo", ui, "Text_No", (common, "OnCancel")).gameObject,
				Button("ButtonPopupClose", ui, "Text_Close", (common, "OnClose")).gameObject,
			});

			var message = Start.Build.Screen<MessagePopup>("MessagePopup", canvas, out ui);
			var comment = Text("TextComment", ui);
			// The comment box is 800 wide with a font size of 40.
			comment.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 0);
			comment.fontSize = 40;
			message.Set("_TextTitle", Text("TextTitle", ui)).Set("_TextComment", comment);
			Button("ButtonMessageClose", ui, "Text_Close", (message, "OnClose"));

			var ad = Start.Build.Screen<PopupAd>("PopupAd", canvas, out ui);
			var bg = Image("Bg", ui);
			// The ad background starts hidden; PopupAd gets it together with D.System.
			bg.gameObject.SetActive(false);
			ad.Set("_DataSystem", D.System).Set("_Bg", bg.gameObject);
			Button("ButtonPopupAdClose", ui, "Text_Close", (ad, "OnClose"));
		}

		/// <summary>
		/// The Preview: the equipped weapons (on the body, hidden until Custom or Enhancement opens) or the weapon shown in
		/// WeaponDetails fire far above the stage, seen by their own camera.
		/// </summary>
		static void Preview(Enhancement enhancement, Custom custom, WeaponDetails details)
		{
			var at = new Vector3(0, 100, 0);
			var cam = Start.Build.Object("PreviewCamera", null, typeof(Camera));
			// The preview camera sits at (0, 101, -10) with size 4, showing 8 units of height. The
			// main camera at y 0 with size 8 shows only y -8 to 8, so it never sees y 100.
			cam.transform.position = at + new Vector3(0, 1, -10);
			cam.GetComponent<Camera>().orthographicSize = 4;
			var preview = Start.Build.Object("Preview", null);
			preview.transform.position = at;
			// The body has its own Weapon, separate from the player's.
			var body = Start.Build.Object("Body", preview.transform, typeof(SpriteRenderer), typeof(Weapon));
			body.GetComponent<SpriteRenderer>().sprite = Start.Build.Sprite("PreviewShip");
			// _View lists the Enhancement and Custom screen objects; WeaponDetails is passed on
			// its own.
			preview.AddComponent<Preview>().Set("_View", new[] { enhancement.gameObject, custom.gameObject })
				.Set("_CameraPreview", cam.GetComponent<Camera>()).Set("_WeaponDetails", details);
		}
	}
}
