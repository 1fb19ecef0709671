using UnityEngine;

/// <summary>
/// Adding this script to a custom object will allow it to equip items before your game instantiates it.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range's int maximum is exclusive, giving 0–11, which must fit
			// InvGameItem.Quality.
			int totalQualities = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				// Unknown IDs are skipped silently.
				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(itemID, baseItem);
					item.quality = (InvGameItem.Quality)Random.Range(0, totalQualities);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(item);
				}
			}
		}

		// Removes only this component after one run, even when there are no IDs.
		Destroy(this);
	}
}
