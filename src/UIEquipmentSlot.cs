using UnityEngine;

/// <summary>
/// Inventory item slot that works with Inventory Equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Empty when no equipment is assigned.
	/// </summary>
	protected override InvGameItem observedItem { get { return equipment != null ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Without equipment the item comes back unchanged, so the swap does nothing.
	/// </summary>
	protected override InvGameItem Replace(InvGameItem item) { return equipment != null ? equipment.Replace(slot, item) : item; }
}
