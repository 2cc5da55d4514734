using UnityEngine;

namespace Start
{
	/// <summary>The screens between rounds under the UI canvas (Header, Custom, Enhancement, Equipment, WeaponDetails, Gacha, Ranking, Purchase, popups).</summary>
	public static class Menus
	{
		public static void Build(Transform canvas, Transform result, Camera camera)
		{
		}
	}
}
