/*
 * Shows one equipped weapon slot and levels it up on tap. IEquipmentSlot.UpdateEquip accepts only
 * data whose Slot matches _Slot. Refresh then fills the texts and caches _WeaponNo, which gates
 * the tap handlers and the same-weapon check in SetAnimEquip. Start wires the pointer streams: a
 * tap enhances by one level, and a hold of more than one second enhances by a batch based on the
 * current level and priced by WeaponManager.GetCostSum. Short taps feed a static counter shared by
 * every slot that triggers a balloon. UpdateEnhancement dims the cost text when the coin total
 * cannot pay it.
 */
using System.Collections;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App;
using UnityGame.App.Tutorial;
using UnityGame.Core;
using UnityGame.Touch;

namespace UnityGame.Core.UI
{
	/// <summary>
	/// 装備中のユニットを表示.
	/// </summary>
	public class EquipmentSlot : MonoBehaviour, IEquipmentSlot
	{
		/// <summary>
		/// 長押し成長させたら吹き出し出す数.
		/// </summary>
		private const int BaloonShowCount = 5;

		/// <summary>
		/// 武器No.
		/// </summary>
		private int _WeaponNo;

		/// <summary>
		/// 連続タップカウント.
		/// </summary>
		private static int _ShortTapCount = 0;

		/// <summary>
		/// データ.
		/// </summary>
		private EquipData _EquipData;

		/// <summary>
		/// スロット.
		/// </summary>
		[SerializeField]
		private int _Slot = 0;

		/// <summary>
		/// 攻撃力テキスト.
		/// </summary>
		[SerializeField]
		private Text _TextAtk = null;

		/// <summary>
		/// 武器名テキスト.
		/// </summary>
		[SerializeField]
		private Text _TextName = null;

		/// <summary>
		/// 強化コスト.
		/// </summary>
		[SerializeField]
		private Text _TextCost = null;

		/// <summary>
		/// LV.
		/// </summary>
		[SerializeField]
		private Text _TextLv = null;

		/// <summary>
		/// Rarity.
		/// </summary>
		[SerializeField]
		private Image _ImageRarity = null;

		/// <summary>
		/// 背景エフェクト画像.
		/// </summary>
		[SerializeField]
		private GameObject _BgEffect = null;

		/// <summary>
		/// 吹き出し.
		/// </summary>
		[SerializeField]
		private GameObject _Balloon = null;

		/// <summary>
		/// 画面が開始した時に呼ばれる.
		/// </summary>
		void Start()
		{
			var data = SaveManager.Instance.Game;
			var sound = SoundManager.Instance;
			var observablePointer = GetComponent<ObservableLongPointerInterval>();
			// Time of the first tap since the last pointer-up. It is captured by the tap and
			// pointer-up handlers and is null between presses.
			float? longTapStartTime = null;

			// タップ.
			CustomInteger totalCoin = new CustomInteger(0);

			// Outside the tutorial, enhancement runs only once Refresh has cached a weapon number
			// above zero.
			observablePointer.OnObservableTap()
				.Where(_ => !TutorialManager.IsTutorial)
				.Where(_ => 0 < _WeaponNo)
				.Subscribe(_ =>
					{
						ulong lv = 1;
						// The default is one level at the weapon's next cost.
						CustomInteger coin = _EquipData.WeaponParameter.NextCost;

						// Only the first tap after a pointer-up stamps the time. Later taps before
						// release keep it, so hold time is measured from the first tap.
						longTapStartTime = longTapStartTime ?? Time.time;

						// 長押し成長演出中であれば複数Lv上げる.
						bool isLongTap = (Time.time - longTapStartTime.Value) > 1;

						// Becomes true once more than one second has passed since the stamp.
						if (isLongTap)
						{
							// 現在のレベルに応じて成長レベルを調整する.
							lv = (ulong)(_EquipData.WeaponParameter.Lv * 0.01f);
							// Batch size is 1% of the level, truncated. Level 250 gives 2, and
							// level 57 gives 0, which is raised to 1.
							lv = lv == 0 ? 1 : lv;
							// Caps lv so that Lv + lv reaches ulong.MaxValue at most and never
							// wraps.
							lv = _EquipData.WeaponParameter.Lv >= ulong.MaxValue - lv ? ulong.MaxValue - _EquipData.WeaponParameter.Lv : lv;
							// lv is passed by ref, so the level count used below is whatever
							// GetCostSum leaves in it, together with the returned cost. The latest
							// coin total is also passed in.
							coin = WeaponManager.GetCostSum(_EquipData.WeaponParameter.Lv, ref lv, totalCoin);
						}

						// The emphasis flash and sound play only when the enhancement reports
						// success.
						if (GameController.Instance.EnhancementWeapon(_EquipData.WeaponParameter, lv, coin))
						{
							SetAnimEmphasis();
							sound.PlaySe(SoundManager.Se.Decide);
						}
					});

			// チュートリアル中は武器強化を1回で完了できるようにする
			observablePointer.OnObservableTap()
				.Where(_ => TutorialManager.IsTutorial)
				.Where(_ => _WeaponNo == 98)
				.Where(_ => _EquipData.WeaponParameter.Lv < 10)
				.Subscribe(_ =>
					{
						// During the tutorial only weapon 98 below level 10 is handled, one level
						// per tap. The flash and sound play whatever EnhancementWeapon returns.
						GameController.Instance.EnhancementWeapon(_EquipData.WeaponParameter, 1, _EquipData.WeaponParameter.NextCost);
						SetAnimEmphasis();
						sound.PlaySe(SoundManager.Se.Decide);
					});

			observablePointer.OnObservablePointerUp()
				.Subscribe(_ =>
					{
						// Clearing the stamp gives the next press its own one-second timer.
						longTapStartTime = null;
					});

			observablePointer.OnObservableLong()
				.Subscribe(_ => _ShortTapCount = 0);

			observablePointer.OnObservableShort()
				.Subscribe(_ =>
					{
						// The counter is static, so short taps on all slots add up. The fifth in
						// total, or any short tap during the tutorial, sends the balloon event and
						// resets the count.
						_ShortTapCount++;
						if (_ShortTapCount >= BaloonShowCount || TutorialManager.IsTutorial)
						{
							_ShortTapCount = 0;
							_Balloon.SendEvent();
						}
					});

			// 非アクティブ時のステート初期化.
			this.gameObject.OnDisableAsObservable()
				.Subscribe(_ =>
					{
						// Restores scale and stops movement tweens left running when the slot was
						// disabled.
						this.gameObject.transform.localScale = Vector3.one;
						LeanTween.cancel(gameObject.GetRectTransform());

						// 演出解除.
						LeanTween.cancel(_BgEffect.GetRectTransform(), true);
					});

			// The latest coin total replaces the captured value, which stays 0 until the first
			// emission.
			GameController.Instance.StreamTotalCoin.Subscribe(x =>
				{
					totalCoin = x;
				});
		}

		/// <summary>
		/// 表示更新.
		/// </summary>
		private void Refresh()
		{
			// Without data the slot is made non-interactive and the texts keep their previous
			// values.
			var canvasGroup = GetComponent<CanvasGroup>();

			if (null == _EquipData)
			{
				canvasGroup.interactable = false;
				return;
			}
			else
			{
				canvasGroup.interactable = true;
			}

			_TextAtk.text = string.Format("{0}", _EquipData.WeaponParameter.Dps.ToUnit(false, false));
			_TextName.text = string.Format("{0} {1}", _EquipData.WeaponParameter.Name1, _EquipData.WeaponParameter.Name2);
			_TextCost.text = string.Format("{0}", _EquipData.WeaponParameter.NextCost.ToUnit(false, true));
			_TextLv.text = string.Format("{0}", _EquipData.WeaponParameter.Lv);
			// The taps' weapon-number filter and SetAnimEquip's same-weapon check read this value.
			_WeaponNo = _EquipData.WeaponParameter.Weapon.No;
			_ImageRarity.sprite = UIManager.Instance.GetRaritySprite(_EquipData.WeaponParameter.Weapon.Rarity);
			_ImageRarity.enabled = true;

			// サイズ調整.
			var rtRarity = _ImageRarity.gameObject.GetRectTransform();
			var rtSize = rtRarity.sizeDelta;
			var spriteSize = _ImageRarity.sprite.bounds.size;
			// The width follows the sprite's aspect ratio at the current height. A 4×1 sprite at
			// height 30 gives width 120.
			rtSize.x = spriteSize.x / spriteSize.y * rtSize.y;
			rtRarity.sizeDelta = rtSize;
		}

		/// <summary>
		/// 表示更新.
		/// </summary>
		void IEquipmentSlot.UpdateEquip(EquipData equip)
		{
			// Data for other slots is ignored, so every slot can be handed every update.
			if (equip.Slot != _Slot)
			{
				return;
			}

			// The stored reference is what the tap handlers and UpdateEnhancement read later.
			_EquipData = equip;

			Refresh();
		}

		void IEquipmentSlot.UpdateSlotInfo()
		{
			Refresh();
		}

		/// <summary>
		/// 強化処理によって表示を更新.
		/// </summary>
		void IEquipmentSlot.UpdateEnhancement(CustomInteger total)
		{
			// Until data arrives there is no cost to compare against.
			if (_EquipData == null)
			{
				return;
			}

			// 所持金で買える武器は表示を明るくする.
			_TextCost.SetColorA(total >= _EquipData.WeaponParameter.NextCost ? 1f : 0.25f);
		}

		/// <summary>
		/// 開くアニメーションを開始.
		/// </summary>
		void IEquipmentSlot.SetAnimOpen()
		{
			// The slide runs as a coroutine because it waits a frame before starting.
			StartCoroutine(SetAnimOpenSub());
		}

		/// <summary>
		/// 開くアニメーションサブ.
		/// </summary>
		private IEnumerator SetAnimOpenSub()
		{
			var rt = gameObject.GetRectTransform();
			// The slot first moves off-screen to the right.
			rt.SetAnchoredPositionX(Screen.width);

			yield return null;

			// Slides back to x 0 over 0.5 s, staggered by slot, so slot 3 starts 0.3 s after slot
			// 0.
			LeanTween.moveX(rt, 0, 0.5f).setDelay(_Slot * 0.1f).setEase(LeanTweenType.easeOutBack).setOvershoot(0.6f);
		}

		/// <summary>
		/// 入替アニメーション.
		/// </summary>
		void IEquipmentSlot.SetAnimEquip(EquipData equip)
		{
			// StartCoroutine needs an active object, so nothing runs while the slot is hidden.
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

			// 該当スロット以外の表示更新はエフェクトかけない.
			if (_Slot != equip.Slot)
			{
				return;
			}

			// 同じ武器なら実行しない.
			if (_WeaponNo == equip.WeaponParameter.Weapon.No)
			{
				return;
			}

			// _WeaponNo changes only in Refresh, so this check compares against the new weapon
			// only if it runs before UpdateEquip for the same data.
			StartCoroutine(SetAnimEquipSub());

			return;
		}

		/// <summary>
		/// 表示更新のアニメーション実行.
		/// </summary>
		private System.Collections.IEnumerator SetAnimEquipSub()
		{
			yield return null;

			var rt = gameObject.GetRectTransform();
			// Jumps to 1.5x and eases back to 1 over 0.3 s, then plays the emphasis flash.
			rt.SetScale(1.5f, 1.5f, 1);
			LeanTween.scale(rt, Vector3.one, 0.3f).setEase(LeanTweenType.easeInSine).setOnComplete(SetAnimEmphasis);
		}

		/// <summary>
		/// 前景アニメーション演出.
		/// </summary>
		void SetAnimEmphasis()
		{
			var rt = _BgEffect.GetRectTransform();
			_BgEffect.SetActive(true);
			// Cancelling first lets repeated taps restart the flash instead of stacking fades.
			LeanTween.cancel(rt);
			LeanTween.alpha(rt, 1f, 0f);
			// Full alpha at once, then a fade to 0 over 0.5 s after a 0.3 s delay, then the effect
			// is hidden.
			LeanTween.alpha(rt, 0f, 0.5f).setDelay(0.3f).
				setOnComplete(() =>
					{
						_BgEffect.SetActive(false);
					});
		}
	}
}
