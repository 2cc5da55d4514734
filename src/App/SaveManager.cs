using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityGame.Core;

namespace UnityGame.App
{
	/// <summary>
	/// セーブ管理: the game's save (progress, coins, weapons, scenario flags, settings), written by SaveSystem.
	/// </summary>
	public class SaveManager : SaveSystem
	{
		/// <summary>
		/// インスタンス取得 (null when the live SaveSystem is not a SaveManager).
		/// </summary>
		public new static SaveManager Instance
		{
			get { return Singleton<SaveSystem>.Instance as SaveManager; }
		}

		/// <summary>
		/// 所持武器
		/// </summary>
		public class WeaponData
		{
			public int
				No = 0;
			public ulong
				Lv = 1;
		}

		/// <summary>
		/// シナリオの進行 (1-based round, stage and phase of the texts already told)
		/// </summary>
		public class ScenarioFlagData
		{
			/// <summary>Stage number whose scenario event plays at the next start; 0 = none</summary>
			public int
				EventNo = 0;
			public int
				Round = 1;
			public int
				StageNo = 1;
			/// <summary>1 = the stage-start text is still to be told</summary>
			public int
				PhaseNo = 1;
			/// <summary>Text ids already shown</summary>
			public List<string>
				TextId = new List<string>();
		}

		/// <summary>
		/// 広告
		/// </summary>
		public class AdData
		{
			public int
				InterstitialCount = 0;
		}

		/// <summary>
		/// ゲーム情報 (a new game: stage 1 of round 0, weapon 98 at Lv 1 owned and equipped in slot 0)
		/// </summary>
		public class GameData
		{
			public CustomInteger
				Coin = new CustomInteger(0);
			/// <summary>Sum of every round's score (the ranking score)</summary>
			public CustomInteger
				Score = new CustomInteger(0);
			public int
				ProgressRound = 0;
			public int
				ProgressStageIndex = 0;
			public int
				ProgressPhaseIndex = 0;
			public int
				PlayCount = 0;
			public int
				PresentInterval = 0;
			public int
				BonusEnemyInterval = 0;
			public bool
				BonusEnemyEncount = false;
			/// <summary>Last ranking place seen; 0 = none yet</summary>
			public int
				Rank = 0;
			/// <summary>This device's id on the ranking server</summary>
			public string
				Guid = System.Guid.NewGuid().ToString();
			/// <summary>Owned weapons, in order of acquisition</summary>
			public List<WeaponData>
				WeaponList = new List<WeaponData> { new WeaponData { No = 98 } };
			/// <summary>Equipped weapon numbers, slot = index; slots past the end are empty</summary>
			public List<int>
				EquipWeaponNo = new List<int> { 98 };
			public ScenarioFlagData
				ScenarioFlag = new ScenarioFlagData();
			public AdData
				Ad = new AdData();

			/// <summary>1-based stage number</summary>
			public int ProgressStageNo { get { return ProgressStageIndex + 1; } }

			/// <summary>1-based phase number</summary>
			public int ProgressPhaseNo { get { return ProgressPhaseIndex + 1; } }
		}

		/// <summary>
		/// 設定
		/// </summary>
		public class ConfigData
		{
			/// <summary>The store-review prompt has been answered</summary>
			public bool
				IsReview = false;
		}

		/// <summary>
		/// セーブデータ (what game.bin holds)
		/// </summary>
		public class SaveData : SaveDataBase
		{
			public GameData
				Game = new GameData();
			public ConfigData
				Config = new ConfigData();
		}

		/// <summary>
		/// A fresh save exists before Awake, which may save it at once on the first run.
		/// </summary>
		private SaveData
			_Data = new SaveData();

		protected override SaveDataBase _AppData
		{
			get { return _Data; }

			set { _Data = (SaveData)value; }
		}

		public GameData Game { get { return _Data.Game; } }

		public ConfigData Config { get { return _Data.Config; } }

		// 16 bytes each (AES-128)
		protected override String AesIV { get { return "vShooterSaveIV16"; } }
		protected override String AesKey { get { return "vShooterSaveKey1"; } }

		/// <summary>
		/// The owned weapon's record (the same object each time, so a level change is seen by every holder); null when not owned.
		/// </summary>
		public WeaponData GetWeaponData(int no)
		{
			return _Data.Game.WeaponList.FirstOrDefault(x => x.No == no);
		}

		protected override void LoadJson(String json)
		{
			_Data = JsonMapper.ToObject<SaveData>(json);
		}

		protected override void CompletedSave() {}

		protected override void CompletedLoad() {}
	}
}
