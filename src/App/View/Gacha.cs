using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Tutorial;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.View
{
	/// <summary>
	/// コインガチャ画面.
	/// The draw button spends coins on one weapon drawn by DataGacha and opens WeaponDetails for it:
	/// GachaGet for a new weapon, which joins the owned list at Lv 1, or GachaAcquired for one
	/// already owned. In the tutorial the draw is free and gives weapon 100.
	/// </summary>
	public class Gacha : UIBase
	{
		/// <summary>チュートリアルで出る武器</summary>
		public const int TutorialWeaponNo = 100;

		/// <summary>ガチャ情報</summary>
		[SerializeField] private DataGacha _DataGacha = null;

		/// <summary>ガチャボタン (tag Tutorial/Gacha/Gacha)</summary>
		[SerializeField] private Button _BtnGacha = null;

		/// <summary>コスト</summary>
		[SerializeField] private Text _TextCost = null;

		public override bool IsEnableBg { get { return false; } }

		protected override string HeaderTextId { get { return "Text_Gacha"; } }

		private void Start()
		{
			_BtnGacha.OnClickAsObservable()
				.ThrottleFirst(TimeSpan.FromSeconds(0.1f))
				.Where(_ => IsShow)
				.Subscribe(_ => Draw());

			Singleton<GameController>.Instance.StreamTotalCoin
				.Where(_ => IsShow)
				.Subscribe(_ => Refresh());
		}

		public override void OnOpen()
		{
			base.OnOpen();
			Refresh();
			UIManager.Instance.SendEvent(UIEvent.ShowGacha);
		}

		public override void OnClose()
		{
			if (!IsShow) { return; }
			base.OnClose();
			UIManager.Instance.SendEvent(UIEvent.HideGacha);
		}

		/// <summary>
		/// Cost: the next-level cost of the highest owned weapon Lv times CostA, nothing in the
		/// tutorial.
		/// </summary>
		private CustomInteger GetCost()
		{
			if (TutorialManager.IsTutorial)
			{
				return new CustomInteger(0);
			}
			ulong lv = SaveManager.Instance.Game.WeaponList.Max(x => x.Lv);
			return Singleton<WeaponManager>.Instance.GetNextCost(lv, 1) * _DataGacha.CostA;
		}

		/// <summary>コスト表示, and the button only while the coins pay for a draw.</summary>
		private void Refresh()
		{
			var cost = GetCost();
			_TextCost.text = cost.ToUnit();
			_BtnGacha.interactable = Singleton<GameController>.Instance.TotalCoin >= cost;
		}

		/// <summary>
		/// Rarity by the Probability slots (index = Rarity), then a weapon of that rarity, or of any
		/// rarity when none has it.
		/// </summary>
		private int Lottery()
		{
			var weapons = WeaponManager.GetValidWeaponData();
			int r = Utility.Utility.GetRandom(_DataGacha.Probability.Sum());
			int rarity = 0;
			while (r >= _DataGacha.Probability[rarity])
			{
				r -= _DataGacha.Probability[rarity++];
			}
			var list = weapons.Where(w => (int)w.Rarity == rarity).ToList();
			list = list.Count > 0 ? list : weapons;
			return list[Utility.Utility.GetRandom(list.Count)].No;
		}

		/// <summary>ガチャを引く</summary>
		private void Draw()
		{
			var game = Singleton<GameController>.Instance;
			var save = SaveManager.Instance;
			var cost = GetCost();
			if (game.TotalCoin < cost)
			{
				return;
			}

			int no = TutorialManager.IsTutorial ? TutorialWeaponNo : Lottery();
			var data = save.GetWeaponData(no);
			var type = data == null ? WeaponDetails.ShowType.GachaGet : WeaponDetails.ShowType.GachaAcquired;

			game.TotalCoin = game.TotalCoin - cost;
			save.Game.Coin = game.TotalCoin;
			if (data == null)
			{
				data = new SaveManager.WeaponData { No = no, Lv = 1 };
				save.Game.WeaponList.Add(data);
				game.ApplyWeaponList();
			}
			save.Save();
			SoundManager.Instance?.PlaySe(SoundManager.Se.GachaPush);

			UIManager.Instance.Show("WeaponDetails", new PopupParam
			{
				ArgmentObject = new WeaponDetails.WeaponDetailsParam
				{
					Parameter = WeaponManager.GetWeaponData(data.No, data.Lv),
					ShowType = type,
					Parent = transform,
				}
			});
		}
	}
}
