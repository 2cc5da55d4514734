/*
 * Pairs an equipment slot index with the WeaponParameter in that slot; StreamEquip carries it to
 * Weapon and Preview.
 */
using UniRx;
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App
{
	public class EquipData
	{
		int _Slot;
		public int Slot{ 
			get{ return _Slot; }
			set{ _Slot = value; }
		}
		WeaponParameter _WeaponParameter;
		public WeaponParameter WeaponParameter{ 
			get{ return _WeaponParameter; }
			set{ _WeaponParameter = value; }
		}
	}
}
