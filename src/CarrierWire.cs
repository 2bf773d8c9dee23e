/*
 * Draws a carrier wire as a line between two end points, bends it through the active aircraft's
 * Wire point while hooked, and puts it back once the aircraft reports it is no longer hooked.
 * Hooking is queued as an "Agganciato" replay event, and replaying that event calls the same hook
 * routine.
 */
using UnityEngine;

public class CarrierWire : ReplayObject {
	
	public int WireNumber;
	public Transform WireEndA;
	public Transform WireEndB;
	
	
	private bool agganciato;
	private LineRenderer linerenderer;

	void Awake() {
		// Local-space end points keep the straight line attached to this object's transform.
		linerenderer = GetComponent<LineRenderer>();
		linerenderer.SetVertexCount(2);
		linerenderer.useWorldSpace = false;
		linerenderer.SetPosition(0, transform.InverseTransformPoint(WireEndA.transform.position));
		linerenderer.SetPosition(1, transform.InverseTransformPoint(WireEndB.transform.position));
	}
	
	public void Agganciato()
	{
		Debug.Log("Agganciato");
		agganciato = true;
		// World space is needed because the aircraft's Wire point moves independently of this
		// object.
		linerenderer.useWorldSpace = true;		
		linerenderer.SetVertexCount(4);
		linerenderer.SetPosition(0, WireEndA.transform.position);
		linerenderer.SetPosition(1, Level.ActiveLevel.ActiveAircraft.Wire.position);
		// The third point sits 0.1 above the second, so the line has a short vertical step at the
		// aircraft.
		linerenderer.SetPosition(2, Level.ActiveLevel.ActiveAircraft.Wire.position + Vector3.up * 0.1f);
		linerenderer.SetPosition(3, WireEndB.transform.position);

		AddPendingReplayEvents("Agganciato");
	}

	/// <summary>
	/// While hooked, all four points are refreshed every frame; when the aircraft is released, the
	/// same two-point local setup as Awake is restored.
	/// </summary>
	void Update() {
		if (agganciato) {
			if (!Level.ActiveLevel.ActiveAircraft.Agganciato) {
				linerenderer.SetVertexCount(2);
				linerenderer.useWorldSpace = false;
				linerenderer.SetPosition(0, transform.InverseTransformPoint(WireEndA.transform.position));
				linerenderer.SetPosition(1, transform.InverseTransformPoint(WireEndB.transform.position));
				agganciato = false;
			} else {
				linerenderer.SetPosition(0, WireEndA.transform.position);
				linerenderer.SetPosition(1, Level.ActiveLevel.ActiveAircraft.Wire.position);
				linerenderer.SetPosition(2, Level.ActiveLevel.ActiveAircraft.Wire.position + Vector3.up * 0.1f);
				linerenderer.SetPosition(3, WireEndB.transform.position);
			}
		}
	}
	
	#region ReplayObject implementation
	public override void SetReplayFrame (ObjectFrame Frame)
	{
		// The flag check stops a replayed event from re-hooking a wire that is already hooked;
		// Contains is a substring test on the event string.
		if (!agganciato && Frame.Events.Contains("Agganciato")) {
			Agganciato();
		}
	}
	
	public override void InitReplay (ObjectFrame Frame)
	{
		
	}
	
	public override ObjectFrame RecordReplayFrame ()
	{
		ObjectFrame f = new ObjectFrame();
		// The pending events go into the frame and are then cleared, so each event is recorded in
		// exactly one frame.
		f.Events = PendingReplayEvents;
		PendingReplayEvents = string.Empty;
		return f;
	}
	
	
	#endregion


}
