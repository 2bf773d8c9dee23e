/*
 * Handles trigger contacts for the active aircraft while the game is playing. Colliders named with
 * "over_" are surface zones: they are tracked in AircraftOverList by instance ID, and AircraftOver
 * is recomputed by priority on every enter and exit. Any other contact counts as a ground
 * collision at low speed, or a crash otherwise, unless the aircraft has already exploded or hit
 * the ground.
 */
using UnityEngine;

public class Collisione : MonoBehaviour {
	
	public string IgnoreColliders=string.Empty;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag!="Trajectory" && other.tag!="Radar" && Master.GameState==eGameState.PLAYING)
		{
			// IgnoreColliders is a single string tested for a substring, so any collider whose
			// name appears anywhere in it is skipped.
			if (IgnoreColliders.Contains(other.name)) return;
			
			if (Level.ActiveLevel.ActiveAircraft.Stato!=eAereoState.ESPLOSO && Level.ActiveLevel.ActiveAircraft.Stato!=eAereoState.COLLISIONETERRA)
			{
				if (other.name.Contains("over_"))
				{
					// The ID check keeps repeated enter events for the same zone from adding it
					// twice.
					if (!Level.ActiveLevel.ActiveAircraft.AircraftOverList.ContainsKey(other.gameObject.GetInstanceID()))
					{
						Level.ActiveLevel.ActiveAircraft.AircraftOverList.Add (other.gameObject.GetInstanceID(),other);
						
						// AircraftOver is rebuilt from the whole list, so the result does not
						// depend on which zone was entered last.
						Level.ActiveLevel.ActiveAircraft.AircraftOver = null;
						
						// Priority is stradahangar over runway over street and ponte, whatever the
						// iteration order: with runway and street both present, runway wins either
						// way, since street can only replace a null, a street or a ponte.
						foreach(Collider c in Level.ActiveLevel.ActiveAircraft.AircraftOverList.Values)
						{
							switch (c.gameObject.name)
							{
								case "over_stradahangar":
									Level.ActiveLevel.ActiveAircraft.AircraftOver = c;
									break;
								case "over_runway":
									if (Level.ActiveLevel.ActiveAircraft.AircraftOver==null || Level.ActiveLevel.ActiveAircraft.AircraftOver.gameObject.name!="over_stradahangar")
									{
										Level.ActiveLevel.ActiveAircraft.AircraftOver = c; 
									}
									break;
								case "over_street":
								case "over_ponte":
									// Because && binds tighter than ||, the test reads: null, or
									// neither runway nor stradahangar.
									if (Level.ActiveLevel.ActiveAircraft.AircraftOver==null || Level.ActiveLevel.ActiveAircraft.AircraftOver.gameObject.name!="over_runway" && Level.ActiveLevel.ActiveAircraft.AircraftOver.gameObject.name!="over_stradahangar")
									{
										Level.ActiveLevel.ActiveAircraft.AircraftOver = c; 
									}
									break;
							}
						}
					}
				}
				else if (Level.ActiveLevel.ActiveAircraft.Stato!=eAereoState.ALTOAPERTUTO && Level.ActiveLevel.ActiveAircraft.Velocita<30f)
				{
					// Below speed 30, and outside state ALTOAPERTUTO, the contact is treated as
					// touching the ground rather than as a crash.
					Level.ActiveLevel.ActiveAircraft.CollisioneTerra();
				}
				else
				{
					// The hit object's name is passed so the aircraft can tell what it struck.
					Level.ActiveLevel.ActiveAircraft.Collisione(other.gameObject.name);
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.tag!="Trajectory" && other.tag!="Radar" && Master.GameState==eGameState.PLAYING)
		{
			if (IgnoreColliders.Contains(other.name)) return;

			if (Level.ActiveLevel.ActiveAircraft.Stato!=eAereoState.ESPLOSO && Level.ActiveLevel.ActiveAircraft.Stato!=eAereoState.COLLISIONETERRA)
			{
				if (other.name.Contains("over_"))
				{
					Level.ActiveLevel.ActiveAircraft.AircraftOverList.Remove (other.gameObject.GetInstanceID());
					
					// Once the last zone is left, the list is empty and AircraftOver stays null.
					Level.ActiveLevel.ActiveAircraft.AircraftOver = null;
					
					foreach(Collider c in Level.ActiveLevel.ActiveAircraft.AircraftOverList.Values)
					{
						switch (c.gameObject.name)
						{
							case "over_stradahangar":
								Level.ActiveLevel.ActiveAircraft.AircraftOver = c;
								break;
							case "over_runway":
								if (Level.ActiveLevel.ActiveAircraft.AircraftOver==null || Level.ActiveLevel.ActiveAircraft.AircraftOver.gameObject.name!="over_stradahangar")
								{
									Level.ActiveLevel.ActiveAircraft.AircraftOver = c; 
								}
								break;
							case "over_street":
							case "over_ponte":
								if (Level.ActiveLevel.ActiveAircraft.AircraftOver==null || Level.ActiveLevel.ActiveAircraft.AircraftOver.gameObject.name!="over_runway" && Level.ActiveLevel.ActiveAircraft.AircraftOver.gameObject.name!="over_stradahangar")
								{
									Level.ActiveLevel.ActiveAircraft.AircraftOver = c; 
								}
								break;
						}
					}
				}
			}				
		}
	}
}
