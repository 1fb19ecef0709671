using UnityEngine;

/// <summary>
/// Example script showing how to create a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Retrieve the list of base items for testing purposes
		var dbItems = InvDatabase.list[0].items;
		if (dbItems.Count == 0) return;

		// We have 12 qualities we can work with
		int totalQualities = 12;

		// Create a new item based on a random item from the database
		int dbIndex = Random.Range(0, dbItems.Count);
		InvBaseItem baseItem = dbItems[dbIndex];
		// The list index is used as the item ID.
		InvGameItem item = new InvGameItem(dbIndex, baseItem);

		// Just some random logic to assign a random quality and item level
		item.quality = (InvGameItem.Quality)Random.Range(0, totalQualities);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// We now have a valid item -- equip it
		equipment.Equip(item);
	}
}
