/*
 * Shows one weapon in a selection list and reports clicks to the nearest IWeaponSelect parent.
 * SetParameter only stores the weapon and raises a flag, and the next Update redraws through
 * Refresh. Start also redraws once and keeps the attack text in step with the game's owned-weapon
 * list. SetSlotIcon, called from Awake, shows a slot-specific header whenever the parent's
 * equipped list contains this weapon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGame.Core;
///////////////////////////////////////////////////
namespace UnityGame.App.View
{
	/// <summary>武器選択アイテム</summary>
	public class WeaponSelectItem : MonoBehaviour
	{
		[SerializeField]
		protected int _Slot = -1;
		[SerializeField]
		private Text _TextName = null;
		[SerializeField]
		private Image _ImageRarity = null;
		[SerializeField]
		private Text _TextAtk = null;
		[SerializeField]
		private Image[] _ImageOrbit = null;
		[SerializeField]
		private Image _ImageShellType = null;
		[SerializeField]
		private List<SpriteShell> _SpriteShell = null;
		[Serializable]private class SpriteShell
		{
			public int          No = 0;
			public Sprite Sprite = null;
		}
		[SerializeField]
		private GameObject _EnhancementBg = null;				// 錬成者専用背景
		[SerializeField]
		private Image _EnhancementHeader = null;				// 錬成者専用ヘッダー
		[SerializeField]
		private Sprite[] _EnhancementHeaderSprite = null;		// ヘッダーの種類用

		// プロパティ
		public bool IsTutorial { get { return _Parameter.Weapon.No == Gacha.TutorialWeaponNo; } }
		protected virtual float OffsetAmount { get { return 15f;} }
		// フィールド
		protected WeaponParameter _Parameter;
		private bool _IsReqRefresh = false;
		/// <summary>生成時</summary>
		private void Awake()
		{
            SetSlotIcon();
		}
		/// <summary>開始時</summary>
		protected virtual void Start()
		{
			// クリック
			Button button=GetComponent<Button>();
			if(button==null)return;
			// ThrottleFirst lets the first click through and drops further clicks for 0.1 seconds.
			// The listener is looked up on each click rather than cached.
			button.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.1f)).Subscribe(_=>
			{
				IWeaponSelect listener=GetComponentInParent<IWeaponSelect>();
				if(listener==null)return;
				listener.OnSelect(_Slot,_Parameter);
			});
			// 所有武器情報更新
			GameController.Instance.StreamWeaponList
				.Where (_ => _Parameter != null)
				.Select(list => list.Where(w => w.Weapon.No == _Parameter.Weapon.No).FirstOrDefault())
				.Where (param => param != null)
				.Subscribe(param =>
			{
				// Only the list entry whose weapon number matches the shown weapon arrives here.
				// Updates are dropped while no weapon is set or when the list lacks it. Only the
				// attack text is redrawn, not the full Refresh.
				_Parameter = param;
				ApplyUI();
			}).AddTo(gameObject);
			// 再表示
			Refresh();
		}
		/// <summary>スロットアイコンを設定</summary>
		protected virtual void SetSlotIcon()
		{
            IWeaponSelect selecter=GetComponentInParent<IWeaponSelect>();
            if (selecter == null) return;

            selecter.StreamEquip().Subscribe(equips =>
            {
                _EnhancementBg.SetActive(false);
                _EnhancementHeader.gameObject.SetActive(false);

                // 選択したアイテムが装備中のスロット番号に入っていたら、錬成者アイテムにする
                int _slot_no = equips.ToList().IndexOf(_Parameter.Weapon.No);
                if (_slot_no >= 0)
                {
                    _EnhancementBg.SetActive(true);
                    _EnhancementHeader.gameObject.SetActive(true);
                    _EnhancementHeader.sprite = _EnhancementHeaderSprite[_slot_no];
                }
            }).AddTo(gameObject);
        }
		/// <summary>更新時</summary>
		private void Update()
		{
			if(!_IsReqRefresh)return;
			Refresh();
		}
		/// <summary>武器のデータをセット</summary>
		public virtual void SetParameter(WeaponParameter param)
		{
			// Drawing waits for the next Update, so several calls in one frame produce a single
			// Refresh with the last parameter.
			_IsReqRefresh=true;
			_Parameter=param;
		}
		/// <summary>再表示</summary>
		private void Refresh()
		{
			_IsReqRefresh=false;
			if(_Parameter==null)
			{
				_ImageOrbit.ToList().ForEach(o => o.gameObject.SetActive(false));
				_ImageRarity.enabled=false;
				return;
			}
			// UI更新
			if(_TextName!=null)
			{
				_TextName.text=string.Format("{0}\n{1}",_Parameter.Name1,_Parameter.Name2);
			}
			_ImageRarity.enabled=true;
			_ImageRarity.sprite  =UIManager.Instance.GetRaritySprite(_Parameter.Weapon.Rarity);

			// レア度の大きさを調整する
			RectTransform rect=_ImageRarity.gameObject.GetRectTransform();
			Vector2       size=rect.sizeDelta;
			Vector3       spriteSize=_ImageRarity.sprite.bounds.size;
			// Keeps the rarity image height and scales its width to the sprite's aspect ratio. For
			// example, a 200 by 50 sprite in a rect 40 high gets a width of 160.
			size.x=spriteSize.x / spriteSize.y * size.y;
			rect.sizeDelta = size;

			if(_ImageShellType!=null)
			{
				_ImageShellType.sprite=UIManager.Instance.GetShellType(_Parameter.Shell.Type, false);
			}
			ApplyUI();
			// All orbit images are hidden first, so only indices that have a barrel are shown
			// again. Each is rotated by the negated barrel angle and placed at the barrel offset
			// times OffsetAmount, which subclasses can change.
			_ImageOrbit.ToList().ForEach(o => o.gameObject.SetActive(false));
			_Parameter.Orbit.Barrel.ForEach(b =>
			{
				int index=_Parameter.Orbit.Barrel.IndexOf(b);
				_ImageOrbit[index].gameObject.SetActive(true);
                _ImageOrbit[index].transform.SetLocalEulerAngleZ(-b.Angle);
                _ImageOrbit[index].transform.localPosition=b.Offset*OffsetAmount;

                // The shell number is the integer parsed from the prefab name after its first five
                // characters. If no SpriteShell has that number, the orbit image keeps its current
                // sprite.
                int                        shellNo=int.Parse(_Parameter.Weapon.PrefabShell.name.Substring(5));
                SpriteShell spriteShell = _SpriteShell.Where(s => s.No == shellNo).FirstOrDefault();

                if(spriteShell != null)
                {
                    _ImageOrbit[index].sprite = spriteShell.Sprite;
                }
            });
		}
		/// <summary>UIを適用</summary>
		private void ApplyUI()
		{
			_TextAtk.text=string.Format("{0}",_Parameter.Dps.ToAtk(true));
		}
		/// <summary>アニメーションを再生</summary>
		public void SetAnimation(string trigger)
		{
			Animator anim=GetComponent<Animator>();
			anim.SetTrigger(trigger);
		}
	}
}
