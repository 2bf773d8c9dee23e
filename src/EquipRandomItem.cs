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
		int qa = 12;
		int bi = Random.Range(0, list.Count);
		InvBaseItem bs = list[bi];

		InvGameItem item = new InvGameItem(bi, bs);
		item.quality = (InvGameItem.Quality)Random.Range(0, qa);
		item.itemLevel = NGUITools.RandomRange(bs.minItemLevel, bs.maxItemLevel);

		equipment.Equip(item);
	}
}
