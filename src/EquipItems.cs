/*
 * Runs once at start-up: each entry in itemIDs is looked up in InvDatabase and equipped on this
 * object's InvEquipment (added if absent) with a random quality and level, then this component
 * removes itself.
 */
using UnityEngine;

/// <summary>
/// Attach this script to the gameObject holding the InvEquipment script in order to equip things.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equip = GetComponent<InvEquipment>();
			if (equip == null) equip = gameObject.AddComponent<InvEquipment>();

			int qualityLevels = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id, bi);
					// Unity's integer Random.Range excludes its upper bound, so quality is one of
					// 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					equip.Equip(item);
					continue;
				}
				Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// This runs even when itemIDs is null or empty, so the component never stays after Start.
		Destroy(this);
	}
}
