// Stand-in for NGUI's example inventory: base items in databases, game items, equipment per slot,
// storage slots, and the item slot that swaps its item with the one held by the cursor on a click.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot
    {
        None,
        Head,
        Body,
        Hands,
        Feet,
        Weapon,
        Shield,
        Trinket
    }

    public int id16;
    public string name;
    public Slot slot;
    public int minItemLevel;
    public int maxItemLevel;
}

public class InvGameItem
{
    public enum Quality
    {
        Junk,
        Poor,
        Worn,
        Plain,
        Common,
        Sturdy,
        Fine,
        Superior,
        Rare,
        Epic,
        Legendary,
        Mythic
    }

    public Quality quality = Quality.Common;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem baseItem)
    {
        this.baseItem = baseItem;
    }

    public InvBaseItem baseItem { get; private set; }
}

/// <summary>Every enabled database is in list; FindByID searches them all.</summary>
public class InvDatabase : MonoBehaviour
{
    public static readonly List<InvDatabase> list = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in list)
        {
            InvBaseItem item = db.items.Find(i => i.id16 == id);
            if (item != null)
            {
                return item;
            }
        }
        return null;
    }
}

/// <summary>One item per slot; Replace gives back what was there, or the item itself when it does not fit the slot.</summary>
public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    public InvGameItem Equip(InvGameItem item)
    {
        return item == null ? null : Replace(item.baseItem.slot, item);
    }

    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (item != null && item.baseItem.slot != slot)
        {
            return item;
        }
        InvGameItem previous = GetItem(slot);
        mItems[slot] = item;
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        return mItems.TryGetValue(slot, out item) ? item : null;
    }
}

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;
    readonly Dictionary<int, InvGameItem> mItems = new Dictionary<int, InvGameItem>();

    public InvGameItem GetItem(int slot)
    {
        InvGameItem item;
        return mItems.TryGetValue(slot, out item) ? item : null;
    }

    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= maxItemCount)
        {
            return item;
        }
        InvGameItem previous = GetItem(slot);
        mItems[slot] = item;
        return previous;
    }
}

/// <summary>A click puts the held item into the slot and picks up what was there; the label names the slot's item.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
    public UILabel label;

    public static InvGameItem draggedItem { get; private set; }

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        draggedItem = Replace(draggedItem);
    }

    void Update()
    {
        if (label != null)
        {
            InvGameItem item = observedItem;
            label.text = item != null ? item.baseItem.name : "";
        }
    }
}
