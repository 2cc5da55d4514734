using System;

namespace UnityGame.App.View
{
	/// <summary>
	/// Weapon list order of the Equipment screen.
	/// </summary>
	public enum SortType
	{
		Get,
		Atk,
		Rarity,
	}

	/// <summary>
	/// A weapon selection screen (Equipment), reached by its list items and sort buttons.
	/// </summary>
	public interface IWeaponSelect
	{
		void OnSelect(int slot, WeaponParameter parameter);
		void OnSort(SortType sortType);
		IObservable<SortType> StreamSort();
		/// <summary>The weapon number in each slot.</summary>
		IObservable<int[]> StreamEquip();
	}
}
