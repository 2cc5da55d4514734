using UnityGame.App;

namespace UnityGame.Core.UI
{
	/// <summary>
	/// A weapon slot of the Enhancement screen (EquipmentSlot), driven by Enhancement.
	/// </summary>
	public interface IEquipmentSlot
	{
		void UpdateEquip(EquipData equip);
		void UpdateSlotInfo();
		void UpdateEnhancement(CustomInteger total);
		void SetAnimOpen();
		void SetAnimEquip(EquipData equip);
	}
}
