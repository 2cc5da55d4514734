using System;

namespace UnityGame.App
{
	/// <summary>
	/// Hands out ids that grow by one (IdentificationManager, on the GameController object).
	/// </summary>
	public interface IID
	{
		int GetID();
	}

	/// <summary>
	/// A screen that shows the weapon preview: true when it opens, false when it closes.
	/// </summary>
	public interface IPreview
	{
		IObservable<bool> OnActivated();
	}

	/// <summary>
	/// A weapon that can fire in the preview; -1 means every weapon.
	/// </summary>
	public interface IPreviewWeapon
	{
		void OnPreview(int weaponNo);
	}

	/// <summary>
	/// Receives the weapon's parameters.
	/// </summary>
	public interface IDeliveryWeaponParameter
	{
		void SetDelivaryWeaponParameter(WeaponParameter param);
	}

	/// <summary>
	/// Takes a hit; returns the damage it did not absorb.
	/// </summary>
	public interface IDeliveryDamage
	{
		CustomInteger OnDamage(DamageParameter param);
	}

	/// <summary>
	/// An enemy's parameters: its data number, and the vitality and score it gives its shots.
	/// </summary>
	public interface IDeliveryEnemyParameter
	{
		EnemyParameter GetEnemyParameter(bool isUseExParameter = false);
		void SetDataEnemy(int no);
	}

	/// <summary>
	/// Receives an enemy shot's parameters.
	/// </summary>
	public interface IDeliveryShellEmParameter
	{
		void SetDelivaryShellParameter(ShellEmParameter param);
	}

	/// <summary>
	/// Receives a player shot's parameters.
	/// </summary>
	public interface IDeliveryShellParameter
	{
		void SetDelivaryShellParameter(ShellParameter param);
	}
}
