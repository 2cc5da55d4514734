/*
 * Turns a fixed table of translated texts into the JSON TextAsset that TextData reads. Each row
 * holds a key and four translations. Create walks the rows in order and puts four entries per row
 * into one flat dictionary, suffixing the key for each language but Japanese. It then wraps that
 * dictionary under "Text" and serializes it with System.Text.Json. The only state is the readonly
 * table, so Create can be called any number of times, and each call builds a new TextAsset.
 */
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The text table (TextData's _Json): {"Text": {key: Japanese, key_en: English, key_zh: Chinese, key_ko: Korean}}.
	/// A backslash-n in a text (written "\\n" below) is the line break TextData turns into a real one.
	/// Scenario keys are Text_Scenario_Stage{s}_R{round}_{event}_{i}.
	/// </summary>
	public static class Texts
	{
		/// <summary>
		/// The columns are key, Japanese, English, Chinese and Korean, in that order, and Create
		/// reads them by position, so a swapped column ships under the wrong language suffix. A
		/// rectangular array makes every row hold exactly five strings, so a missing translation
		/// must be written as a string, not left out. Placeholders such as {0}, {n} and {lv} pass
		/// through untouched, because Create formats nothing. Each row's placeholders must match
		/// across all four columns for whatever fills them in.
		/// </summary>
		static readonly string[,] Table =
		{
			// Keys the code names.
			{ "Text_Score", "スコア", "SCORE", "分数", "점수" },
			{ "Text_CmnBack", "もどる", "BACK", "返回", "뒤로" },
			{ "Text_StageName1", "ステージ1 前線基地", "STAGE 1 Outpost", "第1关 前线基地", "스테이지1 전선 기지" },
			{ "Text_StageName2", "ステージ2 軌道要塞", "STAGE 2 Orbital Fort", "第2关 轨道要塞", "스테이지2 궤도 요새" },
			{ "Text_StageName3", "ステージ3 氷の衛星", "STAGE 3 Ice Moon", "第3关 冰之卫星", "스테이지3 얼음 위성" },
			{ "Text_StageName4", "ステージ4 小惑星帯", "STAGE 4 Asteroid Belt", "第4关 小行星带", "스테이지4 소행성대" },
			{ "Text_StageName5", "ステージ5 深宇宙", "STAGE 5 Deep Space", "第5关 深空", "스테이지5 심우주" },
			{ "Text_StageName6", "ステージ6 敵母艦", "STAGE 6 Mothership", "第6关 敌方母舰", "스테이지6 적 모함" },
			{ "Text_StageName7", "ステージ7 最終決戦", "STAGE 7 Final Battle", "第7关 最终决战", "스테이지7 최종 결전" },
			{ "Text_Equip", "強化", "POWER UP", "强化", "강화" },
			{ "Text_Equipment", "装備", "EQUIPMENT", "装备", "장비" },
			{ "Text_GachaResult", "ガチャ結果", "GACHA RESULT", "扭蛋结果", "뽑기 결과" },
			{ "Text_Custom", "カスタム", "CUSTOM", "自定义", "커스텀" },
			{ "Text_Purchase", "ショップ", "SHOP", "商店", "상점" },
			{ "Text_Ranking", "ランキング", "RANKING", "排行榜", "랭킹" },
			{ "Text_Ranking_Unit", "{n}位", "No.{n}", "第{n}名", "{n}위" },
			{ "Text_Review1", "ゲームを楽しんでいますか？", "Are you enjoying the game?", "你喜欢这个游戏吗？", "게임을 즐기고 계신가요?" },
			{ "Text_Review2", "よろしければレビューをお願いします！", "Would you rate us in the store?", "如果可以，请给我们评价！", "괜찮으시다면 리뷰를 부탁드립니다!" },
			{ "Text_Review3", "ご意見ありがとうございました。", "Thank you for your feedback.", "感谢你的意见。", "의견 감사합니다." },
			{ "Text_Video_Text", "動画を見て{0}コインをもらいますか？", "Watch a video for {0} more coins?", "观看视频再获得{0}金币吗？", "동영상을 보고 {0}코인을 더 받을까요?" },
			{ "Text_Video_Enhancement", "動画を見てLv{lv}まで強化しますか？", "Watch a video to raise it to Lv {lv}?", "观看视频强化到Lv{lv}吗？", "동영상을 보고 Lv{lv}까지 강화할까요?" },
			{ "Text_Gacha_Ticket_Unit", "枚", " tickets", "张", "장" },
			{ "Text_Gacha_Introduction_Title", "ガチャについて", "About the gacha", "关于扭蛋", "뽑기에 대하여" },
			{ "Text_Gacha_Introduction_Comment", "チケット1枚で武器を1つ入手できます。", "One ticket gets you one weapon.", "一张券可获得一件武器。", "티켓 1장으로 무기 1개를 얻을 수 있습니다." },
			{ "Text_Gacha_NboSCTL_Title", "特定商取引法に基づく表記", "Legal notice", "法律声明", "법적 고지" },
			{ "Text_Gacha_NboSCTL_Comment", "販売者：サンプル\\n連絡先：support@example.com", "Seller: Sample\\nContact: support@example.com", "销售者：样本\\n联系方式：support@example.com", "판매자: 샘플\\n연락처: support@example.com" },
			// Labels of the screens between rounds (TextSetter._VariableName).
			{ "Text_Strongest", "おまかせ装備", "BEST 3", "自动装备", "자동 장비" },
			{ "Text_Balloon", "長押しで連続強化！", "Hold to power up in a row!", "长按连续强化！", "길게 눌러 연속 강화!" },
			{ "Text_Sort_Get", "入手順", "NEWEST", "获得顺序", "획득순" },
			{ "Text_Sort_Atk", "攻撃力順", "ATK", "攻击力顺序", "공격력순" },
			{ "Text_Sort_Rarity", "レア度順", "RARITY", "稀有度顺序", "희귀도순" },
			{ "Text_Lv", "Lv", "LV", "Lv", "Lv" },
			{ "Text_Atk", "攻撃力", "ATK", "攻击力", "공격력" },
			{ "Text_Acquired", "入手済み", "ALREADY OWNED", "已拥有", "보유 중" },
			{ "Text_Equip_Do", "装備する", "EQUIP", "装备", "장착" },
			{ "Text_Video_Max", "動画でLv最大", "MAX LV (VIDEO)", "看视频升到最高Lv", "동영상으로 최대 Lv" },
			{ "Text_Gacha_Draw", "ガチャを回す", "DRAW", "抽扭蛋", "뽑기" },
			{ "Text_RankUp", "ランクアップ！", "RANK UP!", "等级提升！", "랭크 업!" },
			{ "Text_Yes", "はい", "YES", "是", "예" },
			{ "Text_No", "いいえ", "NO", "否", "아니요" },
			{ "Text_Close", "閉じる", "CLOSE", "关闭", "닫기" },
			// Keys named by serialized fields (StartText._VariableName needs a space; LocalNotificationController._MessageId;
			// TextSetter._VariableName labels).
			{ "Text_TapToStart", "タップで スタート", "TAP TO START", "点击 开始", "탭하여 시작" },
			{ "Text_Notification", "出撃準備完了！戻ってきてください。", "Your ship is ready. Come back and fight!", "出击准备完毕！快回来吧。", "출격 준비 완료! 돌아와 주세요." },
			{ "Text_Retry", "リトライ", "RETRY", "重试", "재도전" },
			{ "Text_Gacha", "ガチャ", "GACHA", "扭蛋", "뽑기" },
			{ "Text_Coin", "コイン", "COIN", "金币", "코인" },
			{ "Text_Time", "タイム", "TIME", "时间", "시간" },
			// Tutorial pages 1-9 ({0} is DataGame.TutorialCoin).
			{ "Text_Tutorial_1_0", "時間切れ！", "Time's up!", "时间到！", "시간 종료!" },
			{ "Text_Tutorial_1_1", "ボーナス{0}コインを\\nプレゼント！", "Here are {0} bonus\\ncoins for you!", "送你{0}枚\\n奖励金币！", "보너스 {0}코인을\\n선물합니다!" },
			{ "Text_Tutorial_1_2", "カスタムで武器を強化しよう。", "Tap CUSTOM to power up.", "点自定义来强化武器吧。", "커스텀에서 무기를 강화하세요." },
			{ "Text_Tutorial_2_0", "武器をタップして強化！", "Tap your weapon to level it up!", "点击武器进行强化！", "무기를 탭해서 강화!" },
			{ "Text_Tutorial_2_1", "Lv10まで上げよう。", "Raise it to Lv 10.", "把它升到Lv10吧。", "Lv10까지 올려 봅시다." },
			{ "Text_Tutorial_3_0", "強くなった武器で再出撃！", "Now fly again with a stronger gun!", "用变强的武器再次出击！", "강해진 무기로 다시 출격!" },
			{ "Text_Tutorial_4_0", "ゲージが満タンだ！", "The gauge is full!", "能量槽满了！", "게이지가 가득 찼다!" },
			{ "Text_Tutorial_4_1", "ボタンで必殺技を撃とう！", "Tap the button for a special attack!", "点按钮发动必杀技！", "버튼을 눌러 필살기를 쏘자!" },
			{ "Text_Tutorial_5_0", "コインでガチャを回そう。", "Spend coins on the gacha.", "用金币抽扭蛋吧。", "코인으로 뽑기를 해 봅시다." },
			{ "Text_Tutorial_6_0", "新しい武器を手に入れた！", "You got a new weapon!", "得到了新武器！", "새 무기를 얻었다!" },
			{ "Text_Tutorial_6_1", "さっそく装備しよう。", "Let's equip it.", "马上装备吧。", "바로 장착해 봅시다." },
			{ "Text_Tutorial_7_0", "武器は3つまで同時に撃てる！", "Up to three weapons fire at once!", "最多可同时发射三件武器！", "무기는 3개까지 동시에 쏠 수 있다!" },
			{ "Text_Tutorial_8_0", "チュートリアル完了！", "Tutorial complete!", "教程完成！", "튜토리얼 완료!" },
			{ "Text_Tutorial_8_1", "強化してステージを進もう。", "Power up and clear the stages.", "强化武器，推进关卡吧。", "강화해서 스테이지를 진행하세요." },
			{ "Text_Tutorial_9_0", "健闘を祈る！", "Good luck, pilot!", "祝你好运！", "행운을 빈다!" },
			// Stage 1, round 1: texts between phases (Eventer).
			{ "Text_Scenario_Stage1_R1_Start_0", "前線基地に敵襲！", "The outpost is under attack!", "前线基地遭到敌袭！", "전선 기지에 적의 습격!" },
			{ "Text_Scenario_Stage1_R1_Start_1", "全機、迎撃せよ！", "All fighters, intercept!", "全体机队，迎击！", "전 기체, 요격하라!" },
			{ "Text_Scenario_Stage1_R1_Phase4_Start_0", "敵の数が増えてきた。", "More enemies are coming.", "敌人越来越多了。", "적의 수가 늘어나고 있다." },
			{ "Text_Scenario_Stage1_R1_Boss1_Encounter_Start_0", "大型機が接近中！", "A large craft approaches!", "大型机正在接近！", "대형기가 접근 중!" },
			{ "Text_Scenario_Stage1_R1_Boss1_Encounter_Retry_0", "大型機を倒せば先へ進める。", "Beat the large craft to go on.", "击败大型机就能前进。", "대형기를 쓰러뜨리면 앞으로 나아갈 수 있다." },
			{ "Text_Scenario_Stage1_R1_Boss1_Kill_Start_0", "大型機を撃破！", "Large craft down!", "击破大型机！", "대형기 격파!" },
			{ "Text_Scenario_Stage1_R1_Boss1_Kill_Retry_0", "その調子だ！", "Keep it up!", "就是这样！", "그 기세야!" },
			{ "Text_Scenario_Stage1_R1_Boss2_Encounter_Start_0", "敵の指揮艦だ！", "The enemy flagship!", "是敌人的指挥舰！", "적의 지휘함이다!" },
			{ "Text_Scenario_Stage1_R1_Boss2_Encounter_Retry_0", "指揮艦を倒せばステージクリアだ。", "Sink the flagship to clear the stage.", "击败指挥舰即可通关。", "지휘함을 쓰러뜨리면 스테이지 클리어다." },
			{ "Text_Scenario_Stage1_R1_Clear_0", "基地を守り抜いた！", "The outpost is safe!", "守住了基地！", "기지를 지켜냈다!" },
			// Stage 2, round 1: the cut-scene after stage 1 (ScenarioEvent, prefix Scenario), texts, and the ending.
			{ "Text_Scenario_Stage2_R1_Scenario1_Map_0", "敵は軌道要塞から来ていた。", "The enemy came from an orbital fort.", "敌人来自轨道要塞。", "적은 궤도 요새에서 오고 있었다." },
			{ "Text_Scenario_Stage2_R1_Scenario1_Map_1", "我々は宇宙へ向かう。", "We head into orbit.", "我们向太空进发。", "우리는 우주로 향한다." },
			{ "Text_Scenario_Stage2_R1_Scenario1_Human_0", "司令「要塞を落とせ」", "Commander: Take the fort down.", "司令「攻下要塞」", "사령관 「요새를 함락시켜라」" },
			{ "Text_Scenario_Stage2_R1_Scenario2_Black_0", "そして出撃の時が来た。", "And so the time to launch came.", "出击的时刻到了。", "그리고 출격의 때가 왔다." },
			{ "Text_Scenario_Stage2_R1_Start_0", "軌道要塞に突入する！", "Breaking into the orbital fort!", "突入轨道要塞！", "궤도 요새로 돌입한다!" },
			{ "Text_Scenario_Stage2_R1_Boss1_Encounter_Start_0", "防衛機が出てきた！", "The fort's guard is out!", "防卫机出现了！", "방위기가 나왔다!" },
			{ "Text_Scenario_Stage2_R1_Boss2_Encounter_Start_0", "要塞の中枢だ！", "The core of the fort!", "是要塞的中枢！", "요새의 중추다!" },
			{ "Text_Scenario_Stage2_R1_Clear_0", "要塞を破壊した！", "The fort is destroyed!", "摧毁了要塞！", "요새를 파괴했다!" },
			{ "Text_Scenario_Stage2_R1_Ending1_Black_0", "戦いは終わった。", "The battle is over.", "战斗结束了。", "전투는 끝났다." },
			{ "Text_Scenario_Stage2_R1_Ending1_Black_1", "空に静けさが戻った。", "The sky is quiet again.", "天空恢复了宁静。", "하늘에 고요함이 돌아왔다." },
			{ "Text_Scenario_Stage2_R1_Ending2_Human_0", "司令「よくやった」", "Commander: Well done.", "司令「干得好」", "사령관 「잘했다」" },
			{ "Text_Scenario_Stage2_R1_Ending2_Death_0", "散った仲間に敬礼を。", "A salute to the fallen.", "向牺牲的战友敬礼。", "쓰러진 동료에게 경례를." },
		};

		/// <summary>The table as the JSON TextAsset TextData reads.</summary>
		public static TextAsset Create()
		{
			// The result is one flat map for all languages rather than one map per language. For
			// example, the row "Text_Yes" gives four entries: Text_Yes is はい, Text_Yes_en is YES,
			// Text_Yes_zh is 是 and Text_Yes_ko is 예.
			var text = new Dictionary<string, string>();
			// GetLength(0) counts rows, not cells. An empty table would still give a valid
			// {"Text":{}}.
			for (var i = 0; i < Table.GetLength(0); i++)
			{
				// The indexer assigns rather than adds, so a repeated key does not throw. The
				// later row silently replaces every language of the earlier one. A key that itself
				// ends in _en, _zh or _ko would likewise overwrite another row's translation.
				text[Table[i, 0]] = Table[i, 1];
				text[Table[i, 0] + "_en"] = Table[i, 2];
				text[Table[i, 0] + "_zh"] = Table[i, 3];
				text[Table[i, 0] + "_ko"] = Table[i, 4];
			}
			var options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			// The outer value is typed object so the serializer writes the inner dictionary as a
			// nested JSON object. The output starts
			// {"Text":{"Text_Score":"スコア","Text_Score_en":"SCORE",... and the asset is named
			// "Text".
			return new TextAsset(JsonSerializer.Serialize(new Dictionary<string, object> { ["Text"] = text }, options)) { name = "Text" };
		}
	}
}
