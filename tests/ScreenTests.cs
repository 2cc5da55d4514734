/*
 * Drives the screens reached from Result after a played round: Custom with its Enhancement and
 * Equipment views, weapon details, Gacha, Ranking, the shop, the present and review offers,
 * interstitials and the pause notification. Each test edits the save before launch through Played,
 * plays one round to Result with Round, then clicks buttons by name and reads the screen dump, the
 * recorded SDK calls and the save. Several tests relaunch with Boot to show that a change was
 * saved on closing. Rows puts ranking entries on the server before a round posts to it.
 */
using System;
using System.Linq;
using NCMB;
using StandIn;
using UnityEngine;
using UnityGame.Ad;
using UnityGame.App;
using Xunit;

namespace Tests
{
	/// <summary>The screens between rounds: opened from the Result screen and played by the device's commands.</summary>
	public class ScreenTests
	{
		static Phone Played(Action<SaveManager> edit = null)
		{
			var phone = Phone.Played(edit);
			phone.Do("wait 2");
			return phone;
		}

		/// <summary>
		/// Replaces the owned list outright, so only the weapons named here are owned.
		/// </summary>
		static void Own(SaveManager save, params (int no, ulong lv)[] weapons) =>
			save.Game.WeaponList = weapons.Select(w => new SaveManager.WeaponData { No = w.no, Lv = w.lv }).ToList();

		/// <summary>A round left alone until the countdown ends, then on to the Result screen.</summary>
		static void Round(Phone phone) =>
			phone.Do("tap 500 500", "tap 500 500", "tap 500 500", "wait 0.5", "tap 540 600", "wait 35", "click ButtonDecide", "wait 3");

		/// <summary>Ranking rows of other players on the server.</summary>
		static void Rows(params (int score, string id)[] rows)
		{
			foreach (var (score, id) in rows)
			{
				var row = new NCMBObject("Ranking");
				// Each row is marked valid and given a play count of 9; the save passes no
				// callback.
				row["Score"] = score; row["UserId"] = id; row["Invalid"] = false; row["PlayCount"] = 9;
				row.SaveAsync(null);
			}
		}

		static CustomInteger Coins => GameController.Instance.TotalCoin;
		static ulong Lv(int no) => SaveManager.Instance.GetWeaponData(no).Lv;

		/// <summary>The names in the weapon grid, in its order.</summary>
		static string Grid() => string.Join(",", GameObject.Find("WeaponList").transform.Cast<Transform>()
			.Select(t => t.Find("TextName").GetComponent<UnityEngine.UI.Text>().text.Split('\n')[0]));

		[Fact]
		public void CustomOpensEnhancementWhereATapBuysALevelThePreviewFiresAndClosingSaves()
		{
			using var phone = Played();
			Round(phone);
			phone.Do("click ButtonCustom", "wait 1");
			var screen = phone.Screen();
			Assert.Contains("Header/UI/TextName: POWER UP", screen);
			Assert.Contains("Slot0/TextName: Normal Blaster", screen);
			Assert.Contains("Slot0/TextAtk: 220", screen);
			// The cost of 22 is the level 1 price of weapon 98: 1 × 1 × 2 + 20.
			Assert.Contains("Slot0/TextCost: -22", screen);
			Assert.Contains("Slot0/TextLv: 1", screen);
			Assert.Matches("Unit/Shell: [1-9]", screen);
			Assert.True(GameObject.Find("Preview").transform.Find("Body/Weapon98"));
			// The rectangle ad is hidden while Enhancement is open and shown again after it
			// closes.
			Assert.False(AdRectangle.IsShow);
			var coins = Coins;
			phone.Do("click Slot0", "wait 0.2");
			Assert.Contains("Slot0/TextLv: 2", phone.Screen());
			Assert.Equal(coins - 22, Coins);
			phone.Do("click ButtonBackEnhancement", "wait 0.5");
			Assert.DoesNotContain("Enhancement", phone.Screen().Split('\n')[1]);
			Assert.True(AdRectangle.IsShow);
			Assert.Empty(Engine.Errors);
			// Relaunching shows that the level and the coins were saved when Enhancement closed.
			phone.Boot();
			phone.Do("wait 2");
			Assert.Equal(2ul, Lv(98));
			Assert.Equal(coins - 22, Coins);
		}

		[Fact]
		public void HoldingASlotLevelsUpInBatchesTheCoinsPayForATapIsRefusedWhenShortAndFiveTapsShowTheHint()
		{
			// Thirty million coins and weapon 98 at Lv 1000 leave room for batches of levels.
			using var phone = Played(s => { s.Game.Coin = new CustomInteger(30000000); s.Game.WeaponList[0].Lv = 1000; });
			Round(phone);
			// Ticks at 1.0, 1.3 ... 2.8 s: one level each for the first second, then batches of Lv/100 while the coins last.
			phone.Do("click ButtonCustom", "wait 1", "press Slot0 3");
			Assert.Equal(1014ul, Lv(98));
			var coins = Coins;
			// The next level costs 2 × 1014 × 1014 + 20 = 2056412, more than is left, so the taps
			// below cannot buy it.
			Assert.True(coins < new CustomInteger(2 * 1014 * 1014 + 20));
			// The four refused taps change nothing and show no hint; the fifth shows the hint, and
			// it is gone 3 s later.
			phone.Do("click Slot0", "click Slot0", "click Slot0", "click Slot0", "wait 0.5");
			Assert.Equal(1014ul, Lv(98));
			Assert.Equal(coins, Coins);
			Assert.DoesNotContain("TextBalloon", phone.Screen());
			phone.Do("click Slot0", "wait 0.5");
			Assert.Contains("Balloon/TextBalloon: Hold to power up in a row!", phone.Screen());
			phone.Do("wait 2.5");
			Assert.DoesNotContain("TextBalloon", phone.Screen());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void StrongestEquipsTheThreeBestWeaponsAndClosingSavesThem()
		{
			// Weapons 106, 104 and 100 hold the three highest levels of the five owned.
			using var phone = Played(s => Own(s, (98, 1), (100, 30), (104, 40), (106, 50), (99, 1)));
			Round(phone);
			phone.Do("click ButtonCustom", "wait 1", "click ButtonStrongest", "wait 1");
			var screen = phone.Screen();
			Assert.Contains("Slot0/TextName: Spin Laser", screen);
			Assert.Contains("Slot1/TextName: Cross Beam", screen);
			Assert.Contains("Slot2/TextName: Twin Laser", screen);
			phone.Do("click ButtonBackEnhancement", "wait 0.5");
			Assert.Empty(Engine.Errors);
			phone.Boot();
			phone.Do("wait 2");
			// After the relaunch, the saved equip order matches slots 0 to 2 as Strongest filled
			// them.
			Assert.Equal(new[] { 106, 104, 100 }, SaveManager.Instance.Game.EquipWeaponNo);
		}

		[Fact]
		public void EquipmentSortsTheGridShowsDetailsAndEquipsOrSwapsIntoTheChosenSlot()
		{
			using var phone = Played(s => Own(s, (98, 25), (99, 20), (104, 3)));
			Round(phone);
			phone.Do("click ButtonCustom", "wait 0.5", "click ButtonEquipment", "wait 0.5");
			// Owning 104 at Lv 3, 99 at Lv 20 and 98 at Lv 25 gives three different orders for
			// default, attack and rarity.
			Assert.Equal("Cross,Needle,Normal", Grid());
			phone.Do("click SortAtk", "wait 0.2");
			Assert.Equal("Normal,Needle,Cross", Grid());
			phone.Do("click SortRarity", "wait 0.2");
			Assert.Equal("Cross,Normal,Needle", Grid());

			// No slot chosen: the details only.
			phone.Do("click WeaponList/0", "wait 0.5");
			var screen = phone.Screen();
			// The dump writes the line break in the name as a backslash and n.
			Assert.Contains("WeaponDetails/UI/TextName: Cross\\nBeam", screen);
			Assert.DoesNotContain("ButtonEquip/", screen);
			phone.Do("click ButtonBackDetails", "wait 0.5");

			// Slot 1 chosen, then a weapon: equip it there.
			phone.Do("click EquipSlot1", "wait 0.2", "click WeaponList/2", "wait 0.5", "click ButtonEquip", "wait 0.5");
			Assert.Contains("EquipSlot1/TextName: Needle\\nGun", phone.Screen());
			// Slot 0 chosen, then the weapon of slot 1: the two swap.
			phone.Do("click EquipSlot0", "wait 0.2", "click WeaponList/2", "wait 0.5", "click ButtonEquip", "wait 0.5");
			screen = phone.Screen();
			Assert.Contains("EquipSlot0/TextName: Needle\\nGun", screen);
			Assert.Contains("EquipSlot1/TextName: Normal\\nBlaster", screen);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EquipmentSortsWeaponsOfEqualAttackByLevel()
		{
			// Normal Blaster at Lv 1 and Cross Beam at Lv 2 both reach 220.
			using var phone = Played(s => Own(s, (104, 2), (98, 1), (99, 1)));
			Round(phone);
			phone.Do("click ButtonCustom", "wait 0.5", "click ButtonEquipment", "wait 0.5", "click SortAtk", "wait 0.2");
			// The tie at 220 goes to the higher level, so Cross at Lv 2 comes before Normal at Lv
			// 1.
			Assert.Equal("Cross,Normal,Needle", Grid());
		}

		[Fact]
		public void WeaponDetailsRaisesAWeaponToTheHighestOwnedLevelThroughARewardedVideo()
		{
			using var phone = Played(s => Own(s, (98, 1), (99, 30)));
			Round(phone);
			// The video raises weapon 98 from Lv 1 to Lv 30, the highest level owned, which weapon
			// 99 holds here.
			phone.Do("click ButtonCustom", "wait 0.5", "click ButtonEquipment", "wait 0.5", "click WeaponList/1", "wait 0.5", "click ButtonMaxLv", "wait 0.5");
			Assert.Contains("CommonPopup/UI/TextPopup: Watch a video to raise it to Lv 30?", phone.Screen());
			phone.Do("click ButtonYes", "wait 1.5");
			Assert.Contains("IronSource.showRewardedVideo", Sdk.Sent);
			Assert.Contains("WeaponDetails/UI/TextLv: 30", phone.Screen());
			Assert.Empty(Engine.Errors);
			phone.Boot();
			phone.Do("wait 2");
			// The raised level survives a relaunch.
			Assert.Equal(30ul, Lv(98));
		}

		[Fact]
		public void GachaDrawsAWeaponForCoinsAndShowsItInWeaponDetails()
		{
			using var phone = Played();
			Round(phone);
			phone.Do("click ButtonGacha", "wait 0.5");
			// A draw costs 33 coins, and the drawn weapon is appended last to the owned list.
			Assert.Contains("Gacha/UI/ButtonDraw/TextCost: 33", phone.Screen());
			var coins = Coins;
			phone.Do("click ButtonDraw", "wait 0.5");
			var screen = phone.Screen();
			Assert.Equal(coins - 33, Coins);
			Assert.Contains("Header/UI/TextName: GACHA RESULT", screen);
			var drawn = SaveManager.Instance.Game.WeaponList.Last();
			// Spaces in the name appear as line breaks in the details text.
			var name = WeaponManager.GetWeaponData(drawn.No, drawn.Lv).Weapon.WeaponName.Replace(" ", "\\n");
			Assert.Contains("WeaponDetails/UI/TextName: " + name, screen);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void GachaGivesAnOwnedWeaponAsAcquiredRefusesShortCoinsAndTheHeaderShowsTickets()
		{
			// With these nine owned, the draw comes back as already owned and the list stays at
			// nine.
			using var phone = Played(s => Own(s, (98, 1), (99, 1), (100, 1), (101, 1), (102, 1), (103, 1), (104, 1), (105, 1), (106, 1)));
			Round(phone);
			// Gives two tickets by setting the private ticket property of UIManager through
			// reflection.
			var tickets = (UniRx.ReactiveProperty<int>)typeof(UIManager).GetField("_StreamGachaTicket", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(UIManager.Instance);
			tickets.Value = 2;
			phone.Do("click ButtonGacha", "wait 0.5", "click ButtonDraw", "wait 0.5");
			var screen = phone.Screen();
			// While there are tickets, the header shows them in place of the coin group.
			Assert.Contains("Header/UI/TicketGroup/TextTicket:  2 tickets", screen);
			Assert.DoesNotContain("CoinGroup", screen);
			Assert.Contains("WeaponDetails/UI/TextAcquired: ALREADY OWNED", screen);
			Assert.DoesNotContain("WeaponDetails/UI/TextLv", screen);
			Assert.Equal(9, SaveManager.Instance.Game.WeaponList.Count);
			phone.Do("click ButtonBackDetails", "wait 0.5", "click ButtonBackGacha", "wait 0.5");
			Assert.Contains("Header/UI/CoinGroup", phone.Screen());

			// Short of coins: the draw button is off and a draw is refused.
			GameController.Instance.TotalCoin = new CustomInteger(10);
			phone.Do("click ButtonGacha", "wait 0.5", "click ButtonDraw", "wait 0.5");
			Assert.False(GameObject.Find("ButtonDraw").GetComponent<UnityEngine.UI.Button>().interactable);
			Assert.DoesNotContain("WeaponDetails", phone.Screen().Split('\n')[1]);
			// The refused draw costs nothing.
			Assert.Equal(new CustomInteger(10), Coins);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void RankingPostsTheFirstGameOverAndListsTheTopWithThePlayersRank()
		{
			using var phone = Played();
			// The player's score falls between these two rows, so the player ranks second.
			Rows((90000, "a"), (10, "b"));
			Round(phone);
			// Exactly three ranking saves: the two rows set up above and the post of the first
			// game over.
			Assert.Single(Sdk.Sent.Where(s => s.StartsWith("NCMB.SaveAsync Ranking")).Skip(2));
			phone.Do("click ButtonRanking", "wait 0.5");
			var screen = phone.Screen();
			Assert.Contains("Ranking/UI/TextMyRank: No.2", screen);
			Assert.Contains("RankingItem(Clone)/TextRank: No.3", screen);
			Assert.Contains("RankingItem(Clone)/TextScore: 90K", screen);
			Assert.False(AdRectangle.IsShow);
			Assert.Equal(2, SaveManager.Instance.Game.Rank);
			phone.Do("click ButtonBackRanking", "wait 0.5");

			// The next game over is not posted (the first, then every fifth).
			phone.Do("click ButtonRetry", "wait 1");
			Round(phone);
			// The second game over adds no post, so the count stays at 3.
			Assert.Equal(3, Sdk.Sent.Count(s => s.StartsWith("NCMB.SaveAsync Ranking")));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TwoFetchesBeforeTheAnswerListTheRankingOnceAndAFailedLookupTellsThePost()
		{
			using var phone = Played();
			Rows((90, "a"), (10, "b"));
			var ranking = new UnityGame.App.Ranking();
			// Both fetches start before any time passes, yet the list holds a and b once each.
			ranking.FetchRanking(null);
			ranking.FetchRanking(null);
			phone.Do("wait 0.1");
			Assert.Equal(new[] { "a", "b" }, ranking.RankingList.Select(r => r.Guid));
			NCMBObject.ServerDown = true;
			var failed = false;
			// With the server down, the failure callback has already run when PostRanking returns,
			// since no wait comes between them.
			ranking.PostRanking(50, null, () => failed = true);
			Assert.True(failed);
		}

		[Fact]
		public void PurchaseInfoButtonsOpenTheMessagePopupWithTheirTexts()
		{
			using var phone = Played();
			Round(phone);
			// Each info button fills the shared message popup with its own title and text.
			phone.Do("click ButtonPurchase", "wait 0.5", "click ButtonIntroduction", "wait 0.5");
			var screen = phone.Screen();
			Assert.Contains("Header/UI/TextName: SHOP", screen);
			Assert.Contains("MessagePopup/UI/TextTitle: About the gacha", screen);
			Assert.Contains("MessagePopup/UI/TextComment: One ticket gets you one weapon.", screen);
			phone.Do("click ButtonMessageClose", "wait 0.5", "click ButtonNboSCTL", "wait 0.5");
			Assert.Contains("MessagePopup/UI/TextComment: Seller: Sample\\nContact: support@example.com", phone.Screen());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ThePresentOfferPaysThroughARewardedVideoOnItsGame()
		{
			// A present interval of 2 puts the present offer on this round's Result.
			using var phone = Played(s => s.Game.PresentInterval = 2);
			Round(phone);
			Assert.Contains("ButtonPresent/TextPresent: x3", phone.Screen());
			var coins = Coins;
			var earned = GameController.Instance.GetPresentCoin;
			phone.Do("click ButtonPresent", "wait 0.5");
			Assert.Contains("CommonPopup/UI/TextPopup: Watch a video for " + earned.ToUnit() + " more coins?", phone.Screen());
			phone.Do("click ButtonYes", "wait 1.5");
			Assert.Equal(coins + earned, Coins);
			Assert.DoesNotContain("TextPresent", phone.Screen());
			// Watching pays the amount shown, hides the offer and resets the interval to 0.
			Assert.Equal(0, SaveManager.Instance.Game.PresentInterval);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AnInterstitialFollowsEveryThirdResultAndNoPresentIsOfferedOffItsGame()
		{
			// With the count starting at 1, the first Result shows no interstitial and no present;
			// the second shows the interstitial and resets the count to 0.
			using var phone = Played(s => s.Game.Ad.InterstitialCount = 1);
			Round(phone);
			Assert.DoesNotContain("IronSource.showInterstitial", Sdk.Sent);
			Assert.DoesNotContain("TextPresent", phone.Screen());
			phone.Do("click ButtonRetry", "wait 1");
			Round(phone);
			Assert.Contains("IronSource.showInterstitial", Sdk.Sent);
			Assert.Equal(0, SaveManager.Instance.Game.Ad.InterstitialCount);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheReviewPromptAsksTwiceOnItsPlayCountAndOpensTheStorePage()
		{
			// A play count of 9 before the round brings up the review prompt; two yeses open the
			// store page and set IsReview.
			using var phone = Played(s => s.Game.PlayCount = 9);
			Round(phone);
			Assert.Contains("CommonPopup/UI/TextPopup: Are you enjoying the game?", phone.Screen());
			phone.Do("click ButtonYes", "wait 0.5");
			Assert.Contains("CommonPopup/UI/TextPopup: Would you rate us in the store?", phone.Screen());
			phone.Do("click ButtonYes", "wait 0.5");
			Assert.Contains("Plugins.ShowReviewPage YOUR_APP_STORE_ID", Sdk.Sent);
			Assert.True(SaveManager.Instance.Config.IsReview);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ANoToTheReviewPromptThanksWithASingleButton()
		{
			// At a play count of 29 the prompt shows too; a no gives a thank-you with only a CLOSE
			// button and leaves IsReview false.
			using var phone = Played(s => s.Game.PlayCount = 29);
			Round(phone);
			phone.Do("click ButtonNo", "wait 0.5");
			var screen = phone.Screen();
			Assert.Contains("CommonPopup/UI/TextPopup: Thank you for your feedback.", screen);
			Assert.Contains("CommonPopup/UI/ButtonPopupClose/Text: CLOSE", screen);
			Assert.DoesNotContain("ButtonYes", screen);
			Assert.False(SaveManager.Instance.Config.IsReview);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PauseSchedulesTheLocalNotificationAndResumeCancelsIt()
		{
			using var phone = Played();
			phone.Do("pause");
			// Pausing schedules local notification 1 with the return message; resuming cancels
			// that same ID, as the last plugin call.
			Assert.EndsWith(": Your ship is ready. Come back and fight! in 1", Sdk.Sent.Last(s => s.StartsWith("Plugins.SendLocalNotification 1 ")));
			phone.Do("resume");
			Assert.Equal("Plugins.CancelLocalNotification 1", Sdk.Sent.Last(s => s.StartsWith("Plugins.")));
			Assert.Empty(Engine.Errors);
		}
	}
}
