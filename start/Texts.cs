using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The text table (TextData's _Json): {"Text": {key: Japanese, key_en: English}}. A backslash-n in a text (written
	/// "\\n" below) is the line break TextData turns into a real one. Scenario keys are Text_Scenario_Stage{s}_R{round}_{event}_{i}.
	/// </summary>
	public static class Texts
	{
		static readonly string[,] Table =
		{
			// Keys the code names.
			{ "Text_Score", "スコア", "SCORE" },
			{ "Text_CmnBack", "もどる", "BACK" },
			{ "Text_StageName1", "ステージ1 前線基地", "STAGE 1 Outpost" },
			{ "Text_StageName2", "ステージ2 軌道要塞", "STAGE 2 Orbital Fort" },
			{ "Text_StageName3", "ステージ3 氷の衛星", "STAGE 3 Ice Moon" },
			{ "Text_StageName4", "ステージ4 小惑星帯", "STAGE 4 Asteroid Belt" },
			{ "Text_StageName5", "ステージ5 深宇宙", "STAGE 5 Deep Space" },
			{ "Text_StageName6", "ステージ6 敵母艦", "STAGE 6 Mothership" },
			{ "Text_StageName7", "ステージ7 最終決戦", "STAGE 7 Final Battle" },
			{ "Text_Equip", "強化", "POWER UP" },
			{ "Text_Equipment", "装備", "EQUIPMENT" },
			{ "Text_GachaResult", "ガチャ結果", "GACHA RESULT" },
			{ "Text_Custom", "カスタム", "CUSTOM" },
			{ "Text_Purchase", "ショップ", "SHOP" },
			{ "Text_Ranking", "ランキング", "RANKING" },
			{ "Text_Ranking_Unit", "{n}位", "No.{n}" },
			{ "Text_Review1", "ゲームを楽しんでいますか？", "Are you enjoying the game?" },
			{ "Text_Review2", "よろしければレビューをお願いします！", "Would you rate us in the store?" },
			{ "Text_Review3", "ご意見ありがとうございました。", "Thank you for your feedback." },
			{ "Text_Video_Text", "動画を見て{0}コインをもらいますか？", "Watch a video for {0} more coins?" },
			{ "Text_Video_Enhancement", "動画を見てLv{lv}まで強化しますか？", "Watch a video to raise it to Lv {lv}?" },
			{ "Text_Gacha_Ticket_Unit", "枚", " tickets" },
			{ "Text_Gacha_Introduction_Title", "ガチャについて", "About the gacha" },
			{ "Text_Gacha_Introduction_Comment", "チケット1枚で武器を1つ入手できます。", "One ticket gets you one weapon." },
			{ "Text_Gacha_NboSCTL_Title", "特定商取引法に基づく表記", "Legal notice" },
			{ "Text_Gacha_NboSCTL_Comment", "販売者：サンプル\\n連絡先：support@example.com", "Seller: Sample\\nContact: support@example.com" },
			// Labels of the screens between rounds (TextSetter._VariableName).
			{ "Text_Strongest", "おまかせ装備", "BEST 3" },
			{ "Text_Balloon", "長押しで連続強化！", "Hold to power up in a row!" },
			{ "Text_Sort_Get", "入手順", "NEWEST" },
			{ "Text_Sort_Atk", "攻撃力順", "ATK" },
			{ "Text_Sort_Rarity", "レア度順", "RARITY" },
			{ "Text_Lv", "Lv", "LV" },
			{ "Text_Atk", "攻撃力", "ATK" },
			{ "Text_Acquired", "入手済み", "ALREADY OWNED" },
			{ "Text_Equip_Do", "装備する", "EQUIP" },
			{ "Text_Video_Max", "動画でLv最大", "MAX LV (VIDEO)" },
			{ "Text_Gacha_Draw", "ガチャを回す", "DRAW" },
			{ "Text_RankUp", "ランクアップ！", "RANK UP!" },
			{ "Text_Yes", "はい", "YES" },
			{ "Text_No", "いいえ", "NO" },
			{ "Text_Close", "閉じる", "CLOSE" },
			// Keys named by serialized fields (StartText._VariableName needs a space; LocalNotificationController._MessageId;
			// TextSetter._VariableName labels).
			{ "Text_TapToStart", "タップで スタート", "TAP TO START" },
			{ "Text_Notification", "出撃準備完了！戻ってきてください。", "Your ship is ready. Come back and fight!" },
			{ "Text_Retry", "リトライ", "RETRY" },
			{ "Text_Gacha", "ガチャ", "GACHA" },
			{ "Text_Coin", "コイン", "COIN" },
			{ "Text_Time", "タイム", "TIME" },
			// Tutorial pages 1-9 ({0} is DataGame.TutorialCoin).
			{ "Text_Tutorial_1_0", "時間切れ！", "Time's up!" },
			{ "Text_Tutorial_1_1", "ボーナス{0}コインを\\nプレゼント！", "Here are {0} bonus\\ncoins for you!" },
			{ "Text_Tutorial_1_2", "カスタムで武器を強化しよう。", "Tap CUSTOM to power up." },
			{ "Text_Tutorial_2_0", "武器をタップして強化！", "Tap your weapon to level it up!" },
			{ "Text_Tutorial_2_1", "Lv10まで上げよう。", "Raise it to Lv 10." },
			{ "Text_Tutorial_3_0", "強くなった武器で再出撃！", "Now fly again with a stronger gun!" },
			{ "Text_Tutorial_4_0", "ゲージが満タンだ！", "The gauge is full!" },
			{ "Text_Tutorial_4_1", "ボタンで必殺技を撃とう！", "Tap the button for a special attack!" },
			{ "Text_Tutorial_5_0", "コインでガチャを回そう。", "Spend coins on the gacha." },
			{ "Text_Tutorial_6_0", "新しい武器を手に入れた！", "You got a new weapon!" },
			{ "Text_Tutorial_6_1", "さっそく装備しよう。", "Let's equip it." },
			{ "Text_Tutorial_7_0", "武器は3つまで同時に撃てる！", "Up to three weapons fire at once!" },
			{ "Text_Tutorial_8_0", "チュートリアル完了！", "Tutorial complete!" },
			{ "Text_Tutorial_8_1", "強化してステージを進もう。", "Power up and clear the stages." },
			{ "Text_Tutorial_9_0", "健闘を祈る！", "Good luck, pilot!" },
			// Stage 1, round 1: texts between phases (Eventer).
			{ "Text_Scenario_Stage1_R1_Start_0", "前線基地に敵襲！", "The outpost is under attack!" },
			{ "Text_Scenario_Stage1_R1_Start_1", "全機、迎撃せよ！", "All fighters, intercept!" },
			{ "Text_Scenario_Stage1_R1_Phase2_Start_0", "敵が撃ってくるぞ。弾も撃ち落とせる！", "They shoot back. Shoot their shots down!" },
			{ "Text_Scenario_Stage1_R1_Phase2_Retry_0", "敵の弾は撃ち落とせる。", "Enemy shots can be shot down." },
			{ "Text_Scenario_Stage1_R1_Phase4_Start_0", "敵の数が増えてきた。", "More enemies are coming." },
			{ "Text_Scenario_Stage1_R1_Boss1_Encounter_Start_0", "大型機が接近中！", "A large craft approaches!" },
			{ "Text_Scenario_Stage1_R1_Boss1_Encounter_Retry_0", "大型機を倒せば先へ進める。", "Beat the large craft to go on." },
			{ "Text_Scenario_Stage1_R1_Boss1_Kill_Start_0", "大型機を撃破！", "Large craft down!" },
			{ "Text_Scenario_Stage1_R1_Boss1_Kill_Retry_0", "その調子だ！", "Keep it up!" },
			{ "Text_Scenario_Stage1_R1_Boss2_Encounter_Start_0", "敵の指揮艦だ！", "The enemy flagship!" },
			{ "Text_Scenario_Stage1_R1_Boss2_Encounter_Retry_0", "指揮艦を倒せばステージクリアだ。", "Sink the flagship to clear the stage." },
			{ "Text_Scenario_Stage1_R1_Clear_0", "基地を守り抜いた！", "The outpost is safe!" },
			// Stage 2, round 1: the cut-scene after stage 1 (ScenarioEvent, prefix Scenario), texts, and the ending.
			{ "Text_Scenario_Stage2_R1_Scenario1_Map_0", "敵は軌道要塞から来ていた。", "The enemy came from an orbital fort." },
			{ "Text_Scenario_Stage2_R1_Scenario1_Map_1", "我々は宇宙へ向かう。", "We head into orbit." },
			{ "Text_Scenario_Stage2_R1_Scenario1_Human_0", "司令「要塞を落とせ」", "Commander: Take the fort down." },
			{ "Text_Scenario_Stage2_R1_Scenario2_Black_0", "そして出撃の時が来た。", "And so the time to launch came." },
			{ "Text_Scenario_Stage2_R1_Start_0", "軌道要塞に突入する！", "Breaking into the orbital fort!" },
			{ "Text_Scenario_Stage2_R1_Boss1_Encounter_Start_0", "防衛機が出てきた！", "The fort's guard is out!" },
			{ "Text_Scenario_Stage2_R1_Boss2_Encounter_Start_0", "要塞の中枢だ！", "The core of the fort!" },
			{ "Text_Scenario_Stage2_R1_Clear_0", "要塞を破壊した！", "The fort is destroyed!" },
			{ "Text_Scenario_Stage2_R1_Ending1_Black_0", "戦いは終わった。", "The battle is over." },
			{ "Text_Scenario_Stage2_R1_Ending1_Black_1", "空に静けさが戻った。", "The sky is quiet again." },
			{ "Text_Scenario_Stage2_R1_Ending2_Human_0", "司令「よくやった」", "Commander: Well done." },
			{ "Text_Scenario_Stage2_R1_Ending2_Death_0", "散った仲間に敬礼を。", "A salute to the fallen." },
		};

		/// <summary>The table as the JSON TextAsset TextData reads.</summary>
		public static TextAsset Create()
		{
			var text = new Dictionary<string, string>();
			for (var i = 0; i < Table.GetLength(0); i++)
			{
				text[Table[i, 0]] = Table[i, 1];
				text[Table[i, 0] + "_en"] = Table[i, 2];
			}
			var options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			return new TextAsset(JsonSerializer.Serialize(new Dictionary<string, object> { ["Text"] = text }, options)) { name = "Text" };
		}
	}
}
