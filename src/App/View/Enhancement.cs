/*
 * Drives an equipment screen whose child slots are refreshed from the game controller's equip,
 * coin and weapon-list streams. Start wires these subscriptions and builds the shared
 * _UpdateEnhancement delegate. OnOpen also calls that delegate, so Start must run before the first
 * OnOpen. The strongest button ranks the weapons and equips the best ones across the slots. OnOpen
 * and OnClose switch ad placements, publish the activation stream, and bracket an analytics check
 * that compares the highest weapon level at open with the level at close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.App;
using UnityGame.Ad;

namespace UnityGame.App.View {
	public class Enhancement : UIBase, IPreview {
		[SerializeField] Button _BtnStrongest = null;
		[SerializeField] IconSp _IconSp = null;

		Subject<bool> _StreamActivated = new Subject<bool>();

		protected override string HeaderTextId { get { return "Text_Equip"; } }
		override public bool IsEnableBg { get { return false; } }

		UnityAction<IEquipmentSlot> _UpdateEnhancement;
		/// <summary>
		/// Highest weapon level recorded at open, compared at close to find which milestone was
		/// crossed.
		/// </summary>
		ulong _OldLv;

		#region // ========== Property ========================================

		public class EnhancementParameter {
			Transform parent;
			public Transform Parent { get { return parent; } set { parent = value; } }
			int weaponNo;
			public int WeaponNo { get { return weaponNo; } set { weaponNo = value; } }
		}


		#endregion

		#region // ========== unity event ========================================

		private void Start () {
			var slots = GetComponentsInChildren<IEquipmentSlot> (true).ToList ();

			// Every equip change is pushed to all slots, and each slot then recomputes its
			// enhancement state.
			GameController.Instance.StreamEquip.Subscribe (x => {
				slots.ForEach (slot => {
					slot.SetAnimEquip (x);
					slot.UpdateEquip (x);
					_UpdateEnhancement (slot);
				});
			});

			// Only a change to the first slot refreshes the special icon, from that slot's weapon.
			GameController.Instance.StreamEquip
				.Where (x => x.Slot == 0)
				.Subscribe (x => {
					_IconSp.OnRefreshIcon (x.WeaponParameter.Weapon.Special);
				});

			// The lambdas below capture these variables, not their values, so a coin or list
			// reassigned in a subscription is seen by every later call.
			var total = new CustomInteger (0);
			List<WeaponParameter> weaponList = null;

			_UpdateEnhancement = slot => {
				slot.UpdateEnhancement (total);
			};

			GameController.Instance.StreamTotalCoin.Subscribe (coin => {
				total = coin;
				slots.ForEach (x => _UpdateEnhancement (x));
			});
			GameController.Instance.StreamWeaponList.Subscribe (list => {
				weaponList = list;
				if (_BtnStrongest != null) {
					// Ranking needs at least three weapons; with fewer the button stays disabled.
					_BtnStrongest.interactable = weaponList.Count >= 3;
				}
				slots.ForEach (x => _UpdateEnhancement (x));
			});

			if (_BtnStrongest != null) {
				// ThrottleFirst drops clicks within 0.1 s of an accepted one, so a double tap
				// ranks only once.
				_BtnStrongest.OnClickAsObservable ()
					.ThrottleFirst (TimeSpan.FromSeconds (0.10f))
					.Subscribe (_ => Strongest (weaponList));
			}


		}

		// ---------- UI Event ---------- //

		public override void OnOpen () {
			base.OnOpen ();

			var slots = GetComponentsInChildren<IEquipmentSlot> (true).ToList ();
			slots.ForEach (x => {
				x.UpdateSlotInfo ();
				x.SetAnimOpen ();
				_UpdateEnhancement (x);
			});
			_IconSp.SetAnimOpen ();
			_StreamActivated.OnNext (true);
			PlaySeDecide ();
			AdBanner.Show ();
			AdRectangle.Hide ();
			Analytics (true);
		}

		public override void OnClose () {
			// The guard keeps a repeated close from saving and sending the return event twice.
			if (!IsShow) { return; }
			base.OnClose ();
			_StreamActivated.OnNext (false);
			GameController.Instance.SaveWeaponData ();
			UIManager.Instance.SendEvent (UIEvent.ReturnResult);

			AdBanner.Hide ();
			AdRectangle.Show ();
			Analytics (false);
		}


		#endregion

		#region // ========== Event ========================================

		/// <summary>
		/// Sorts weapon indices by Dps descending, breaking ties by higher Lv, then equips the i-th
		/// ranked weapon into slot i. Example: Dps 5, 9, 9 with Lv 1, 2, 4 gives the order 2, 1, 0.
		/// </summary>
		void Strongest (List<WeaponParameter> weaponList) {
			var listIndex = new List<int> ();
			weaponList.ForEach (x => listIndex.Add (weaponList.IndexOf (x)));
			listIndex.Sort ((a, b) => { //降順
				// Uses only the sign of the Dps difference, returning 1 when b has more Dps so
				// that b sorts first.
				return weaponList[b].Dps != weaponList[a].Dps ? weaponList[b].Dps - weaponList[a].Dps > 0 ? 1 : -1 :
					weaponList[b].Lv.CompareTo(weaponList[a].Lv);
			});

			for (int i = 0; i < GetComponentsInChildren<IEquipmentSlot> (true).Length; i++) {
				GameController.Instance.ApplyEquip (i, weaponList[listIndex[i]].Weapon.No);
			}
			PlaySeDecide ();
		}


		#endregion

		#region // ========== Effect ========================================

		/// <summary>
		/// Waits one frame, then sec seconds, then runs the callback if one was given.
		/// </summary>
		IEnumerator WaitSlotAnim (float sec, UnityAction cb) {
			yield return null;
			yield return new WaitForSeconds (sec);
			cb?.Invoke ();
		}

		#endregion

		#region // ========== 3rd ========================================

		public IObservable<bool> OnActivated () => _StreamActivated;

		private void Analytics (bool isOpen) {
			var eventVals = new ulong[] { 50, 100, 500, 1000, 2000, 5000, 10000, 50000, 100000, 5000000, 10000000, 100000000 };

			// Any exception thrown inside, such as Max on an empty weapon list, is swallowed, so
			// analytics cannot interrupt opening or closing.
			try {
				var gameData = SaveManager.Instance.Game;
				ulong lv = gameData.WeaponList.Max (x => x.Lv);

				if (isOpen) {
					_OldLv = lv;
				} else {
					// Picks the highest milestone in the range (old, new]. Example: old 80 and new
					// 600 match 100 and 500, so Lv500 is sent. No match yields 0 and nothing is
					// sent.
					var val = eventVals.LastOrDefault (x => _OldLv < x && x <= lv);
					if (val > 0) {
						UnityGame.App.Analytics.SendEvent ("WeaponLv", (string.Format ("Lv{0}", val)), 1);
					}
				}
			} catch { }
		}

		#endregion

	}
}
