/*
 * A weapon icon for one slot on the weapon management screen. Refresh picks a selected or
 * non-selected background for the slot and dims all active child images and texts when another
 * slot is selected. SetParameter plays a scale-and-flash animation when the weapon changes, and
 * shows the equipped-unit marker only while a parameter is set. Disabling the object restores
 * scale, ends the flash and clears the selection look.
 */
using System.Collections;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.App.View
{
	/// <summary>
	/// 武器管理画面の選択可能な武器アイコン表示.
	/// </summary>
	public class WeaponSelectItemEquip : WeaponSelectItem
	{
		/// <summary>
		/// 背景画像
		/// </summary>
		[SerializeField]
		private Image _ImageBg = null;

		/// <summary>
		/// 装備中ユニット.
		/// </summary>
		[SerializeField]
		private GameObject _Unit = null;

		/// <summary>
		/// 背景非選択画像リスト.
		/// </summary>
		[SerializeField]
		private Sprite[] _BgNonSelect = null;

		/// <summary>
		/// 背景選択画像リスト.
		/// </summary>
		[SerializeField]
		private Sprite[] _BgSelected = null;

		/// <summary>
		/// 非選択時の色.
		/// </summary>
		[SerializeField]
		private Color _NonSelectColor = Color.white;

		/// <summary>
		/// 背景エフェクト.
		/// </summary>
		[SerializeField]
		private GameObject _BgEffect = null;

		protected override float OffsetAmount
		{
			get
			{
				// The base offset is multiplied by a fixed factor for this equip variant.
				return base.OffsetAmount * 2.059f;
			}
		}

		protected override void Start()
		{
			base.Start();
			// -1 means no slot is selected: the non-selected background is shown with white
			// colours.
			Refresh(-1);

			// 非アクティブ時のステート初期化.
			this.gameObject.OnDisableAsObservable()
				.Subscribe(_ =>
				{
					// Restores the scale in case an equip animation was stopped partway.
					this.gameObject.transform.localScale = Vector3.one;

					// 演出解除.
					LeanTween.cancel(_BgEffect.GetRectTransform(), true);

					// 管理画面で選択中の武器スロット番号.
					Refresh(-1);
				}
			);
		}

		/// <summary>
		/// 表示更新.
		/// </summary>
		/// <param name="selecterSlot">選択中のスロット番号</param>
		public void Refresh(int selecterSlot)
		{
			// _Slot indexes both sprite arrays directly, so each array needs an entry at that
			// index.
			_ImageBg.sprite = _Slot == selecterSlot ? _BgSelected[_Slot] : _BgNonSelect[_Slot];

			// 非選択時は色を暗くする.
			var getColor = new System.Func<Color>(() =>
				{
					// Example: with selecterSlot 2, slot 0 gets _NonSelectColor and slot 2 gets
					// white. With -1, every slot is white.
					return selecterSlot < 0 || _Slot == selecterSlot ? Color.white : _NonSelectColor;
				}
			);

			// GetComponentsInChildren without includeInactive only reaches active components,
			// including any on this object.
			GetComponentsInChildren<Image>().ToList().ForEach(x => x.color = getColor());
			GetComponentsInChildren<Text>().ToList().ForEach(x => x.color = getColor());
		}

		/// <summary>
		/// スロットアイコンを設定（装備画面では固定画像）.
		/// </summary>
		protected override void SetSlotIcon()
		{
		}

		/// <summary>
		/// WeaponParameterを設定.
		/// </summary>
		/// <param name="param">Param.</param>
		public override void SetParameter(WeaponParameter param)
		{
			// 下の演出はUI操作不可にするとアニメーション停止する可能性が会ったためここで制御
			if (gameObject.activeInHierarchy)
			{
				// セットしようとしてる武器が同一のものであれば演出実行しない
				if (_Parameter?.Weapon.No != param?.Weapon.No || _Parameter == null)
				{
					// StartCoroutine needs an active object, hence the activeInHierarchy check.
					// The weapon-number test plays the animation for a first assignment or a
					// different weapon. Clearing a set slot with null also plays it, because No
					// differs from null.
					StartCoroutine(SetAnimEquip());
				}
			}

			base.SetParameter(param);
			// The equipped-unit marker is visible only while a parameter is set.
			_Unit.SetActive(param != null);
		}

		/// <summary>
		/// 表示更新のアニメーション実行.
		/// </summary>
		private IEnumerator SetAnimEquip()
		{
			// Waiting one frame lets the base SetParameter update be applied before the animation
			// starts.
			yield return null;

			// Jumps to 1.5x and eases back to 1 over 0.3 s. The flash then shows at full alpha and
			// fades over 0.5 s after a 0.3 s delay, so the whole sequence takes about 1.1 s.
			gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
				LeanTween.scale(gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeInSine).
					setOnComplete(() =>
						{
							_BgEffect.SetActive(true);
							LeanTween.alpha(_BgEffect.GetRectTransform(), 1f, 0f);
							LeanTween.alpha(_BgEffect.GetRectTransform(), 0f, 0.5f).setDelay(0.3f).
								setOnComplete(() =>
									{
										// Hiding the flash when the fade ends keeps the effect
										// inactive between animations.
										_BgEffect.SetActive(false);
									});
						});
		}
	}
}
