/*
 * Shows one weapon's details in a panel opened through the UI manager with a WeaponDetailsParam.
 * OnOpen fills the fixed fields, publishes the weapon on StreamWeapon and places the panel right
 * after the given parent. Refresh then shows or hides parts of the panel according to ShowType.
 * Start wires up the buttons: the equip button works only in Equipment mode, and the enhancement
 * button leads through a confirm popup and a video ad to raising the weapon's level. Start also
 * follows GameController's weapon list so the panel redraws when the shown weapon changes, and
 * OnClose publishes null.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.View
{
    /// <summary>武器詳細</summary>
    public class WeaponDetails : UIBase
    {
        /// <summary>引数</summary>
        public class WeaponDetailsParam
        {
            /// <summary>武器</summary>
            public WeaponParameter Parameter {
                get;
                set;
            }
            
            /// <summary>表示形式</summary>
            public ShowType ShowType {
                get;
                set;
            }
            
            /// <summary>親</summary>
            public Transform Parent {
                get;
                set;
            }
        }

        /// <summary>表示形式</summary>
        public enum ShowType
        {
            /// <summary>装備</summary>
            Equipment,

            /// <summary>詳細</summary>
            Detail,

            /// <summary>ガチャ</summary>
            GachaGet,

            /// <summary>ガチャ済み</summary>
            GachaAcquired
        }

        /// <summary>TextName</summary>
        [SerializeField] private Text _TextName = null;

        /// <summary>ImageRarity</summary>
        [SerializeField] private Image _ImageRarity = null;

        /// <summary>ImageSpecial</summary>
        [SerializeField] private Image _ImageSpecial = null;

        /// <summary>ImageShellType</summary>
        [SerializeField] private Image _ImageShellType = null;

        /// <summary>Lv</summary>
        [SerializeField] private Text _TextLv = null;

        /// <summary>Atk</summary>
        [SerializeField] private Text _TextAtk = null;

        /// <summary>Cost</summary>
        [SerializeField] private Text _TextCost = null;

        /// <summary>Acquired</summary>
        [SerializeField] private Text _TextAcquired = null;

        /// <summary>CostBg</summary>
        [SerializeField] private GameObject _CostBg = null;

        /// <summary>LvImage</summary>
        [SerializeField] private GameObject _ImageLv = null;

        /// <summary>AtkImage</summary>
        [SerializeField] private GameObject _ImageAtk = null;

        /// <summary>Btn装備</summary>
        [SerializeField] private Button _BtnEquipment = null;
        
        /// <summary>Btn強化</summary>
        [SerializeField] private Button _BtnEnhancement = null;
        
        /// <summary>武器パラメーター</summary>
        private WeaponParameter _WeaponParameter = null;
        
        /// <summary>ストリーム_武器</summary>
        private Subject<WeaponParameter> _StreamWeapon = new Subject<WeaponParameter>();

        /// <summary>ストリーム_武器</summary>
        public IObservable<WeaponParameter> StreamWeapon => this._StreamWeapon;

        /// <summary>表示形式</summary>
        private ShowType _ShowType = ShowType.Equipment;
        
        /// <summary>init</summary>
        private void Start()
        {
            // 装備ボタンを押したら、決定処理
            this._BtnEquipment.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.1f))
                .Where(_ => this._ShowType == ShowType.Equipment).Subscribe(_ => this.OnDecide());

            // Lv.最大まで強化ボタンを押したら、確認ポップアップ.
            this._BtnEnhancement.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.1f))
                .Where(_ => this._ShowType == ShowType.Equipment || this._ShowType == ShowType.Detail)
                .Subscribe(_ =>
                {
                    // The save data and controller are captured when the button is clicked, and
                    // the ad callback uses them later.
                    SaveManager save = SaveManager.Instance;
                    GameController controller = Singleton<GameController>.Instance;
                    
                    // The target level is the highest level among all owned weapons. Example:
                    // owned weapons at Lv 5, 12 and 8 give lv 12, and the shown weapon is raised
                    // to 12. LINQ Max throws when WeaponList is empty.
                    ulong lv = save.Game.WeaponList.Max(x => x.Lv);

                    string text = TextData.Get("Text_Video_Enhancement");
                    text = text.Replace("{lv}", $"{lv}");
                    
                    UIManager.Instance.Show("CommonPopup", new PopupParam
                    {
                        ArgmentObject = new CommonPopup.PopupParam()
                        {
                            Type = CommonPopup.PopupType.Double,
                            Text = text
                        }
                    }).SetDecide(() =>
                    {
                        // The level change, the save and the analytics event happen only inside
                        // the video callback, after the popup's decide button is pressed.
                        AdVideoIronSource.Show(() =>
                        {
                            // This uses _WeaponParameter as it is when the video callback runs,
                            // not when the button was clicked.
                            controller.UpdateWeaponLv(this._WeaponParameter, lv);
                            save.Save();
                            Analytics.SendEvent("EnhancementVideoMax", "Count", 1);
                        });                        
                    });
                });
            
            // This runs only while the panel is active and a weapon is set. It picks the list
            // entry with the same Weapon.No and replaces the stored parameter, so Refresh shows
            // the new level, attack and cost. If no entry has that number, nothing changes.
            Singleton<GameController>.Instance.StreamWeaponList.Where(_ => this._UI.activeSelf)
                .Where(_ => this._WeaponParameter != null)
                .Select(list => list
                    .Where(w => w.Weapon.No == this._WeaponParameter.Weapon.No).FirstOrDefault())
                .Where(param => param != null)
                .Subscribe(param =>
                {
                    this._WeaponParameter = param;
                    this.Refresh();
                });
            
            // 動画の可否.
            AdVideoIronSource.StreamLoad.Subscribe(b => this._BtnEnhancement.interactable = b);
        }

        /// <summary>開く</summary>
        public override void OnOpen()
        {
            base.OnOpen();

            // OnOpen expects ArgmentObject to be a WeaponDetailsParam with Parameter and Parent
            // set, and every later line depends on them.
            WeaponDetailsParam param = this._PopupParam.ArgmentObject as WeaponDetailsParam;
            this._ShowType = param.ShowType;
            this._WeaponParameter = param.Parameter;
            
            // Name, rarity, special and shell type are set only once, on open. The values that can
            // change are left to Refresh.
            this._TextName.text = $"{this._WeaponParameter.Name1}\n{this._WeaponParameter.Name2}";
            this._ImageRarity.sprite = UIManager.Instance.GetRaritySprite(this._WeaponParameter.Weapon.Rarity);
            this._ImageRarity.SetNativeSize();
            this._ImageSpecial.sprite = UIManager.Instance.GetSpecialSprite(this._WeaponParameter.Weapon.Special);
            this._ImageShellType.sprite = UIManager.Instance.GetShellType(this._WeaponParameter.Shell.Type, true);
            
            // Subscribers receive the opened weapon here and receive null from OnClose, so they
            // must handle null.
            this._StreamWeapon.OnNext(this._WeaponParameter);
            
            // Putting the panel directly after the parent in sibling order makes Unity UI draw it
            // above the parent.
            this.transform.SetSiblingIndex(param.Parent.GetSiblingIndex() + 1);
            this.Refresh();
        }

        /// <summary>閉じる</summary>
        public override void OnClose()
        {
            base.OnClose();
            
            // The header is cleared on close because Refresh sets it for most show types.
            this.SetHeaderText(null);
            
            this._StreamWeapon.OnNext(null);
        }

        /// <summary>Refresh</summary>
        private void Refresh()
        {
            this._TextLv.text = string.Format("{0}", this._WeaponParameter.Lv);
            this._TextAtk.text = string.Format("{0}", this._WeaponParameter.Dps.ToUnit());
            this._TextCost.text = string.Format("{0}", (-(this._WeaponParameter.NextCost)).ToUnit());
            // GachaAcquired hides the level and attack, shows the acquired text and the cost
            // background, and leaves the cost text itself enabled.
            this._ImageLv.SetActive(this._ShowType != ShowType.GachaAcquired);
            this._ImageAtk.SetActive(this._ShowType != ShowType.GachaAcquired);
            this._TextAcquired.enabled = this._ShowType == ShowType.GachaAcquired;
            this._CostBg.SetActive(this._ShowType == ShowType.GachaAcquired);
            this._TextLv.enabled = this._ShowType != ShowType.GachaAcquired;
            this._TextAtk.enabled = this._ShowType != ShowType.GachaAcquired;
            this._BtnEquipment.gameObject.SetActive(this._ShowType == ShowType.Equipment);
            this._BtnEnhancement.gameObject.SetActive(this._ShowType == ShowType.Equipment || this._ShowType == ShowType.Detail);
            // Detail has no case, so in that mode Refresh does not set the header text.
            switch (this._ShowType)
            {
                case ShowType.Equipment:
                    this.SetHeaderText("Text_Equipment");
                    break;
                
                case ShowType.GachaGet:
                    this.SetHeaderText("Text_GachaResult");
                    break;
                
                case ShowType.GachaAcquired:
                    this.SetHeaderText("Text_GachaResult");
                    break;
            }
        }
        
        /// <summary>決定処理.</summary>
        protected override void PlaySeDecide() {}
    }
}
