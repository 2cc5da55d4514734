using UnityEngine;
using UnityGame.App;

namespace UnityGame.App.Action.Shell
{
	/// <summary>
	/// 照射物の発射位置を調整する
	/// For a long shell centred on its pivot: it starts at the barrel offset pushed forward along the
	/// barrel by half of ShellData.Length, both scaled with the weapon, so its tail sits at the
	/// muzzle. With Length 0 this is the weapon's own placement.
	/// </summary>
	public class ShellAdjuster : MonoBehaviour
	{
		/// <summary>
		/// 位置をセットする
		/// </summary>
		/// <param name="weaponPos">武器の位置</param>
		/// <param name="barrel">砲身</param>
		/// <param name="param">武器のパラメータ</param>
		public void SetPosition(Vector3 weaponPos, BarrelData barrel, WeaponParameter param)
		{
			// Same convention as the weapons: 0 degrees is up, positive turns clockwise.
			Vector3 dir = new Vector2(Mathf.Sin(barrel.Angle * Mathf.Deg2Rad), Mathf.Cos(barrel.Angle * Mathf.Deg2Rad));
			transform.position = weaponPos + ((Vector3)barrel.Offset + dir * param.Shell.Length * 0.5f) * param.Weapon.Scale;
		}
	}
}
