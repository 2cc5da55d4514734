/*
 * Serializable orbit entry holding a name, weapon action type, angle, speed and barrel list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGame.App;

namespace UnityGame.App
{
	[Serializable]
	public class OrbitData
	{
		public string Name;
		public WeaponActionType WeaponAction;
		public float Angle;
		public float Speed;
		public List<BarrelData> Barrel;
	}
}
