using UnityEngine;

// The airports drawn in the designer, as one asset.
public class RAirportCompactDatabase : Object
{
	public RAirportCompactDefinition[] Airports = new RAirportCompactDefinition[0];
}
