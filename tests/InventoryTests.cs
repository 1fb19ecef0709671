/*
 * Checks the inventory components against a small item database: equipping items by id, equipping
 * random items from a click, swapping an attachment point's child, and moving an item between a
 * storage slot and an equipment slot. Each test builds its objects with Make, and some wait one
 * step for them to act before asserting. Destroyed objects are checked through Unity's overloaded
 * null comparison.
 */
using UnityEngine;
using Xunit;

public class InventoryTests : WorldTest
{
	static InvDatabase Database()
	{
		InvDatabase db = Make<InvDatabase>("Database");
		// The Sword's level can be 2 to 4. The Buckler's minimum and maximum are both 5, so its
		// level is always 5.
		db.items.Add(new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 2, maxItemLevel = 4 });
		db.items.Add(new InvBaseItem { id16 = 2, name = "Buckler", slot = InvBaseItem.Slot.Shield, minItemLevel = 5, maxItemLevel = 5 });
		return db;
	}

	[Fact]
	public void EquipItemsEquipsKnownIdsOnceAndGoes()
	{
		Database();
		EquipItems equip = null;
		EngineHost.Build(() =>
		{
			equip = Make<EquipItems>("Knight");
			// Id 99 is not in the database, so it equips nothing and the weapon slot stays empty.
			equip.itemIDs = new[] { 2, 99 };
		});

		EngineHost.Step();

		InvEquipment equipment = equip.gameObject.GetComponent<InvEquipment>();
		InvGameItem shield = equipment.GetItem(InvBaseItem.Slot.Shield);
		Assert.Equal("Buckler", shield.baseItem.name);
		Assert.Equal(5, shield.itemLevel);
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		// After equipping, the EquipItems component has removed itself.
		Assert.Null(equip.gameObject.GetComponent<EquipItems>());
	}

	[Fact]
	public void RandomItemComesFromTheDatabase()
	{
		Database();
		EquipRandomItem button = Make<EquipRandomItem>("Button");
		// A click before equipment is assigned must be harmless.
		button.SendMessage("OnClick");
		button.equipment = Make<InvEquipment>("Knight");

		for (int i = 0; i < 20; ++i)
		{
			button.SendMessage("OnClick");
		}

		InvGameItem sword = button.equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Buckler", button.equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		Assert.InRange(sword.itemLevel, 2, 4);
		// After 20 clicks, the sword's level is within its database range and its quality is
		// between 0 and 11.
		Assert.InRange((int)sword.quality, 0, 11);
	}

	[Fact]
	public void AttachmentPointSwapsItsChild()
	{
		GameObject helmet = EngineHost.Prefab(null, root => root.name = "Helmet");
		InvAttachmentPoint point = Make<InvAttachmentPoint>("Head");
		point.transform.position = new Vector3(1, 2, 3);

		GameObject child = point.Attach(helmet);
		// Attaching the same prefab again returns the existing child instead of a new one.
		Assert.Same(child, point.Attach(helmet));
		Assert.Equal(point.transform.position, child.transform.position);
		Assert.Same(point.transform, child.transform.parent);

		// Attaching null removes the current child. After a step, both references compare equal to
		// null.
		GameObject removed = point.Attach(null);
		EngineHost.Step();
		Assert.True(removed == null && child == null);
	}

	[Fact]
	public void SlotsSwapTheHeldItem()
	{
		InvBaseItem swordBase = new InvBaseItem { name = "Sword", slot = InvBaseItem.Slot.Weapon };
		UIItemStorage storage = Make<UIItemStorage>("Bag");
		storage.Replace(0, new InvGameItem(1, swordBase));
		UIStorageSlot bagSlot = Make<UIStorageSlot>("Bag Slot");
		bagSlot.storage = storage;
		bagSlot.label = bagSlot.gameObject.AddComponent<UILabel>();
		UIEquipmentSlot handSlot = Make<UIEquipmentSlot>("Hand Slot");
		handSlot.equipment = Make<InvEquipment>("Knight");
		handSlot.slot = InvBaseItem.Slot.Weapon;
		EngineHost.Step();
		Assert.Equal("Sword", bagSlot.label.text);

		// Clicking the bag slot picks up its item, and clicking the hand slot places it there.
		// This empties the bag slot and its label.
		bagSlot.SendMessage("OnClick");
		handSlot.SendMessage("OnClick");
		EngineHost.Step();

		Assert.Equal("", bagSlot.label.text);
		Assert.Null(storage.GetItem(0));
		Assert.Equal("Sword", handSlot.equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
	}
}
