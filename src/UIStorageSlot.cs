using UnityEngine;

/// <summary>
/// This script sits on the inventory slot that stores 1 item -- be it in your bag, your character's inventory, sitting in a chest, etc.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	/// <summary>
	/// What's the item in this slot?
	/// </summary>

	protected override InvGameItem observedItem
	{
		// Shows an empty slot while no storage is assigned.
		get { return (storage != null) ? storage.GetItem(slot) : null; }
	}

	/// <summary>
	/// Replace the item in this slot with the specified value.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without storage the offered item is returned unchanged, leaving the held item in place.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
