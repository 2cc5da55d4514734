/*
 * Drives the equipment screen: a scrollable grid of owned weapons plus three equip slots. Start
 * subscribes to GameController streams, caching the weapon list and recording each equip change in
 * _SlotWeaponNo. OnOpen rebuilds the grid only when a new list has arrived, then applies the
 * default sort. The screen reaches child widgets through the IWeaponSelect members: tapping a slot
 * remembers it in _Slot, and tapping a weapon opens WeaponDetails, whose decide callback equips
 * into that slot. Sort order and slot contents are pushed back to subscribers through _StreamSort
 * and _StreamEquip.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Utility;
using UnityEngine.Events;
using UniRx;
using System.Collections.Generic;

namespace UnityGame.App.View
{
    /// <summary>
    /// 装備.
    /// </summary>
    public class Equipment : UIBase, IWeaponSelect
    {
        // リスト表示用prefab
        [SerializeField]
        private GameObject _PrefabScrollItem = null;

        // リスト表示用Contentオブジェクト
        [SerializeField]
        private RectTransform _Content = null;

        // 装備武器データ
        [SerializeField]
        private WeaponSelectItem[] _Slots = null;

        // リスト生成済みフラグ.
        private bool _IsCreate = false;

        // 武器データリスト.
        private List<WeaponParameter> _WeaponList = null;

        // 武器リストアイテムリスト.
        private List<GameObject> _ItemList = new List<GameObject>();

        // ソートタイプ.
        private SortType _SortType = SortType.Get;

        // ソートストリーム.
        private Subject<SortType> _StreamSort = new Subject<SortType>();

        // 装備ストリーム.
        private Subject<int[]> _StreamEquip = new Subject<int[]>();

        // 装着中武器番号データ.
        private int[] _SlotWeaponNo = new int[3];

        // フォーカス中スロット.
        private int _Slot = -1;

        /// <summary>
        /// No shared background is requested for this screen.
        /// </summary>
        public override bool IsEnableBg { get { return false; } }

        /// <summary>
        /// Key used to look up the header text for this screen.
        /// </summary>
        protected override string HeaderTextId { get { return "Text_Equipment"; } }

        /// <summary>
        /// 初期化.
        /// </summary>
        private void Start()
        {
            // 武器リスト受け取り.
            Singleton<GameController>.Instance.StreamWeaponList.Subscribe(list =>
            {
                // A new list clears the built flag, so the next OnOpen destroys and rebuilds the
                // grid items rather than showing stale ones.
                _IsCreate = false;
                _WeaponList = list;
            });

            // 装備変更受け取り
            Singleton<GameController>.Instance.StreamEquip.Subscribe(data =>
            {
                // The slot widget shows the new weapon, and its number is stored so OnSelect can
                // tell which weapons are already equipped and where.
                _Slots[data.Slot].SetParameter(data.WeaponParameter);

                _SlotWeaponNo[data.Slot] = data.WeaponParameter.Weapon.No;
                // The same array instance is published on every change, so subscribers see its
                // current contents rather than a snapshot.
                _StreamEquip.OnNext(_SlotWeaponNo);
            });
        }

        /// <summary>
        /// シーンをオープン.
        /// </summary>
        public override void OnOpen()
        {
            base.OnOpen();
            // Must run before Sort, because Sort indexes _ItemList by position in _WeaponList.
            CreateList();
            _SortType = SortType.Get;
            // Scrolls the list back to the top on every open.
            _Content.SetAnchoredPositionY(0f);
            Sort(true);
            _StreamSort.OnNext(_SortType);
            _StreamEquip.OnNext(_SlotWeaponNo);
            // A larger drag threshold while this screen is open makes it easier to tell taps on
            // items apart from scroll drags; OnClose sets it back to -1.
            EventSystemController.SetDragThreshold(50);
        }

        public override void OnClose()
        {
            base.OnClose();
            // Forgets the focused slot, so the next open starts in detail-only mode until a slot
            // is tapped.
            _Slot = -1;
            EventSystemController.SetDragThreshold(-1);
        }

        /// <summary>
        /// 武器リスト生成.
        /// </summary>
        private void CreateList()
        {
            if (_IsCreate)
            {
                // 生成済みならスキップ.
                return;
            }

            _IsCreate = true;

            if (_ItemList.Count > 0)
            {
                // 作成済みアイテムリストの削除.
                _ItemList.ForEach(item =>
                {
                    // Old items are destroyed at once rather than at frame end, so they are gone
                    // before the new clones are parented to _Content.
                    GameObject.DestroyImmediate(item);
                });

                // リストの初期化.
                _ItemList.Clear();
            }

            // Content表示サイズ設定.
            int rows = Mathf.CeilToInt(_WeaponList.Count / 3.0f);
            GridLayoutGroup gridLayoutGroup = _Content.GetComponent<GridLayoutGroup>();
            // Content height assumes three columns. With 7 weapons, rows = ceil(7/3) = 3, giving
            // top + bottom padding + 3 cell heights + 2 spacings.
            float contentHeight = gridLayoutGroup.padding.top + gridLayoutGroup.padding.bottom + ((rows * gridLayoutGroup.cellSize.y) + ((rows - 1) * gridLayoutGroup.spacing.y));
            _Content.sizeDelta = new Vector2(_Content.sizeDelta.x, contentHeight);

            _WeaponList.ForEach(weapon =>
            {
                // アイテム作成.
                GameObject clone = GameObject.Instantiate(_PrefabScrollItem, _Content, false);
                // Items are created in list order, so _ItemList[i] always shows _WeaponList[i];
                // Sort depends on this pairing.
                clone.GetComponent<WeaponSelectItem>().SetParameter(weapon);
                _ItemList.Add(clone);
            });
        }

        /// <summary>
        /// リスト整列.
        /// </summary>
        private void Sort(bool isFirst = false)
        {
            // indexes holds positions in _WeaponList; each sort case reorders them without
            // touching the lists themselves.
            int[] indexes = new int[_WeaponList.Count];
            for (int i = 0; i < indexes.Length; i++)
            {
                indexes[i] = i;
            }

            _ItemList.ForEach(w => { w.SetActive(true); });

            switch (_SortType)
            {
                case SortType.Get:
                    // 入手順.
                    indexes = indexes.Reverse().ToArray();
                    break;

                case SortType.Atk:
                    // 攻撃力順
                    List<int> atkindexes = indexes.ToList();
                    // Dps is compared with != and a sign test instead of subtraction, so
                    // fractional differences still order correctly. A weapon with Dps 12 comes
                    // before one with 10; on equal Dps, the higher Lv comes first.
                    atkindexes.Sort((int a, int b) =>
                    {
                        // Sorts descending by Dps, then by Lv; equal Dps and Lv compare as 0.
                        return (_WeaponList[b].Dps != _WeaponList[a].Dps) ? (_WeaponList[b].Dps - _WeaponList[a].Dps) > 0 ? 1 : -1 : _WeaponList[b].Lv.CompareTo(_WeaponList[a].Lv);
                    });
                    indexes = atkindexes.ToArray();

                    break;

                case SortType.Rarity:
                    // レアリティ順ソート.
                    List<int> rarityIndexes = indexes.ToList();
                    rarityIndexes.Sort((a, b) =>
                    {
                        // Sorts rarity in descending order by subtracting enum values. On equal
                        // rarity the higher Lv goes first, and equal Lv leaves the result at 0.
                        int result = (int)_WeaponList[b].Weapon.Rarity - (int)_WeaponList[a].Weapon.Rarity;
                        if (result == 0)
                        {
                            if (_WeaponList[b].Lv > _WeaponList[a].Lv)
                            {
                                result = 1;
                            }
                            else if (_WeaponList[b].Lv < _WeaponList[a].Lv)
                            {
                                result = -1;
                            }
                        }

                        return result;
                    });
                    indexes = rarityIndexes.ToArray();
                    break;
            }

            for (int i = 0; i < _ItemList.Count && i < indexes.Length; i++)
            {
                // Moving item indexes[i] to sibling index i reorders the grid, because the layout
                // places children in sibling order.
                _ItemList[indexes[i]].transform.SetSiblingIndex(i);
            }
        }

        void IWeaponSelect.OnSelect(int slot, WeaponParameter parameter)
        {
            // Slot widgets are collected, inactive ones included, so every slot can be refreshed
            // in either branch.
            var equips = GetComponentsInChildren<WeaponSelectItemEquip>(true).ToList();

            // A slot index of 0 or more means a slot was tapped; a negative value means a weapon
            // in the list was tapped.
            if (slot >= 0)
            {
                // スロット選択済み
                _Slot = slot;
                equips.ForEach(x => {
                    x.Refresh(slot);
                });

                // リスト内の過去に押された武器をリセットする.
                _ItemList.Select(x => x.GetComponent<WeaponSelectItem>()).ToList().ForEach(x=> {
                    // Every list item gets the emphasis animation again, which clears whichever
                    // weapon was highlighted before.
                    x.SetAnimation("IsEmphasis");
                });

            }
            else
            {
                // 表示タイプチェック.
                WeaponDetails.ShowType type = WeaponDetails.ShowType.Equipment;
                // Equipment mode is used only when a slot is focused and equipping would change
                // something. For example, with slots {5,0,0} and _Slot = 1, picking weapon 5 gives
                // Detail, because slot 1 is empty and weapon 5 is already in slot 0.
                if (_Slot < 0)
                {
                    // スロット未選択なら[詳細確認モード]
                    type = WeaponDetails.ShowType.Detail;
                }
                else if (_SlotWeaponNo[_Slot] <= 0 && _SlotWeaponNo.Any(x => x == parameter.Weapon.No))
                {
                    // 未装備武器で他に装着済みの武器の選択なら[詳細確認モード]
                    type = WeaponDetails.ShowType.Detail;
                }
                else if (_SlotWeaponNo[_Slot] == parameter.Weapon.No)
                {
                    // 装着済み武器なら[詳細確認モード]
                    type = WeaponDetails.ShowType.Detail;
                }

                // 武器詳細表示
                UIManager.Instance.Show(
                    "WeaponDetails",
                    new PopupParam()
                    {
                        ArgmentObject = new WeaponDetails.WeaponDetailsParam()
                        {
                            Parameter = parameter,
                            ShowType = type,
                            Parent = transform,
                        }
                    })
                    .SetDecide(new UnityAction(()=> {
                        // _Slot is read when the popup is decided, not when it was opened. After
                        // equipping, the focus is cleared and the slots are refreshed with -1.
                        Singleton<GameController>.Instance.ApplyEquip(_Slot, parameter.Weapon.No);
                        _Slot = -1;
                        equips.ForEach(x=> {
                            x.Refresh(_Slot);
                        });
                        return;
                    }));
            }

            // The decide sound plays for both slot taps and weapon taps.
            PlaySeDecide();   
        }

        void IWeaponSelect.OnSort(SortType sortType)
        {
            _SortType = sortType;
            // Subscribers are notified before the items are reordered.
            _StreamSort.OnNext(sortType);
            Sort();
            PlaySeDecide();
        }

        IObservable<SortType> IWeaponSelect.StreamSort()
        {
            return _StreamSort;
        }

        IObservable<int[]> IWeaponSelect.StreamEquip()
        {
            return _StreamEquip;
        }
    }
}
