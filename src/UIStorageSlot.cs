using UnityEngine;

/// <summary>
/// Inventory Storage slot. Use together with UIItemStorage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// Empty when no storage is assigned.
	/// </summary>
	protected override InvGameItem observedItem { get { return storage != null ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Without storage the item comes back unchanged.
	/// </summary>
	protected override InvGameItem Replace(InvGameItem item) { return storage != null ? storage.Replace(slot, item) : item; }
}
