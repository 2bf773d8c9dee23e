using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attach this script to the NGUI button to spawn new random items when the user chooses to do it.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		// Does nothing without an equipment target or items in the first database.
		if (equipment == null) return;

		List<InvBaseItem> list = InvDatabase.list[0].items;
		if (list.Count == 0) return;
	
		// Integer Random.Range excludes the maximum, giving qualities 0 to 11.
		int qualityLevels = 12;
		int index = Random.Range(0, list.Count);
		InvBaseItem baseItem = list[index];

		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		equipment.Equip(item);
	}
}
