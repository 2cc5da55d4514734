using UnityEngine;

namespace UnityGame.App
{
	/// <summary>
	/// A weapon at a level, built by WeaponManager.GetWeaponData.
	/// </summary>
	public class WeaponParameter
	{
		public ulong Lv;
		public WeaponData Weapon;
		/// <summary>The shot of Weapon.ShellNo.</summary>
		public ShellData Shell;
		/// <summary>The orbit named Weapon.OrbitName.</summary>
		public OrbitData Orbit;
		public SpecialData Special;
		/// <summary>The shot of Special.ShellNo.</summary>
		public ShellData SpShell;
		public CustomInteger Damage;
		/// <summary>The damage gained by the next level.</summary>
		public CustomInteger NextDamage;
		/// <summary>The cost of the next level.</summary>
		public CustomInteger NextCost;
		public CustomInteger Dps;
		public CustomInteger SpDamage;
		/// <summary>The weapon name before its first space, and after it.</summary>
		public string Name1;
		public string Name2;
	}

	/// <summary>
	/// One hit of a player shot.
	/// </summary>
	public class DamageParameter
	{
		public CustomInteger Damage;
		/// <summary>Targets take one hit per id.</summary>
		public int HitID;
		/// <summary>World position of the hit, where the hit mark shows.</summary>
		public Vector3 HitPos;
	}

	/// <summary>
	/// What an enemy gives its shots: their vitality and the score for shooting one down.
	/// </summary>
	public class EnemyParameter
	{
		public CustomInteger Vitality;
		public CustomInteger Score;
	}

	/// <summary>
	/// An enemy shot: vitality (Damage), score, life in seconds, and its movement.
	/// </summary>
	public class ShellEmParameter
	{
		public CustomInteger Damage;
		public CustomInteger Score;
		public float Life;
		public Vector3 Direction;
		public float Speed;
		/// <summary>Speed eases to MinimumSpeed over DecelerationSpeedSec.</summary>
		public bool IsDeceleration;
		public float MinimumSpeed;
		public float DecelerationSpeedSec;
	}

	/// <summary>
	/// A player shot: its damage, direction, the weapon it comes from and its data.
	/// </summary>
	public class ShellParameter
	{
		public CustomInteger Damage;
		public Vector3 Direction;
		public Transform Parent;
		public ShellData Data;
	}
}
