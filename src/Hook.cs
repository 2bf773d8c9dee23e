/*
 * Hooks a CarrierWire when the hook trigger touches it, provided the hook is enabled, the aircraft
 * is in state INPONTE below speed 130, and it is not already hooked.
 */
using UnityEngine;

public class Hook : MonoBehaviour {
	
	void OnTriggerEnter(Collider other)
	{
		if (Master.GameState==eGameState.PLAYING)
		{
			if (Level.ActiveLevel.ActiveAircraft.HookEnabled)
			{
				switch (Level.ActiveLevel.ActiveAircraft.Stato)
				{
				case eAereoState.INPONTE:
					if(Level.ActiveLevel.ActiveAircraft.Velocita < 130){
						CarrierWire cw = other.GetComponent<CarrierWire>();
						if(cw != null && !Level.ActiveLevel.ActiveAircraft.Agganciato) {
							Level.ActiveLevel.ActiveAircraft.AgganciatoCavo(cw.WireNumber);
							cw.Agganciato();
						}
					}
					break;
				}
			}
		}
	}

}
