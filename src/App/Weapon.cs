/*
 * Keeps the latest EquipData for each slot from StreamEquip and turns it into child weapon
 * GameObjects on demand. CreateWeapon instantiates a prefab for each equipped slot, plus a special
 * weapon for slot 0, and records each one in _Weapons. DestroyWeapon removes those and also every
 * object under the pooled-shell parent. CreateWeapon keeps earlier weapons, so Preview calls
 * DestroyWeapon before it.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App
{
	public class Weapon : MonoBehaviour
	{
		List<EquipData> _Equips = new List<EquipData>();
		public List<EquipData> Equips{
			get{
				return _Equips;
			}
		}
		List<GameObject> _Weapons = new List<GameObject>();


		void Start(){

			Singleton<GameController>.Instance.StreamEquip.Subscribe(data=>{
				// Keeps at most one entry per slot: new data replaces the entry with the same
				// Slot, or is appended if there is none.
				int i = _Equips.FindIndex(e=>e.Slot == data.Slot);
				if (0 > i){
					_Equips.Add(data);
				}else{
					_Equips[i] = data;
				}
			}).AddTo(this);

		}

		public void CreateWeapon()
		{

			_Equips.ForEach(equip =>{
				// An empty slot produces no GameObject.
				if (equip.WeaponParameter == null){
					return;
				}
				Debug.Log(string.Format("slot:{0} no: {1} lv:{2}", equip.Slot, equip.WeaponParameter.Weapon.No, equip.WeaponParameter.Lv));

				var prefab = Resources.Load<GameObject>(GetWeaponPrefab(equip.WeaponParameter));

				GameObject gameObj = Instantiate(prefab, transform);
				gameObj.name = string.Format("Weapon{0}", equip.WeaponParameter.Weapon.No);
				var iDelivery = gameObj.GetComponent<IDeliveryWeaponParameter>();
				if (iDelivery != null){
					iDelivery.SetDelivaryWeaponParameter(equip.WeaponParameter);
				}
	
				_Weapons.Add(gameObj);

				// Only slot 0 gets the extra special weapon, and only when its special has a
				// prefab.
				if (equip.Slot == 0 && equip.WeaponParameter.Special.PrefabWeapon != null){
					gameObj = Instantiate(equip.WeaponParameter.Special.PrefabWeapon, transform);
					gameObj.name = equip.WeaponParameter.Special.Name;
					gameObj.GetComponent<IDeliveryWeaponParameter>().SetDelivaryWeaponParameter(equip.WeaponParameter);
					_Weapons.Add(gameObj);
				}
			});

		}

		public void DestroyWeapon()
		{
			_Weapons.ForEach(w => {
				Destroy(w);
			});
			_Weapons.Clear();

			// Needs a GameObject tagged "Pooler/Shell" in the scene. Destroy runs at frame end, so
			// childCount stays fixed while this loop walks it.
			var parent = GameObject.FindGameObjectWithTag("Pooler/Shell").transform;
			for(int i = 0; i < parent.childCount; ++i)
			{
				Destroy(parent.GetChild(i).gameObject);
			}



		}

		/// <summary>
		/// Maps the shell type to a Resources path: both laser types get the laser unit, and every
		/// other type gets the normal one.
		/// </summary>
		public string GetWeaponPrefab(WeaponParameter param)
		{
			switch(param.Shell.Type){
			case ShellType.Laser:
			case ShellType.BothSideLaser:
				return "Weapon/UnitWeaponLaser";
			default:
				return "Weapon/UnitWeaponNormal";
			}
		}
	}

}
