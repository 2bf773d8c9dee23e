/*
 * Keeps a wheel mesh on the WheelCollider's contact point and spins an optional rolling mesh with
 * ground speed. It reports ground contact to the active aircraft and jitters the collider radius
 * on the ground to mimic rough terrain. currentPositionY carries the contact height in this
 * object's space from frame to frame. The mesh is placed from the previous frame's value before
 * the new hit updates it. Replay frames store the mesh's local position and the rolling mesh's
 * world rotation.
 */
using System;
using UnityEngine;

public class Wheel : ReplayObject
{
	public Transform WheelMesh;

	public Transform WheelRMesh;

	public bool Atterraggio = true;

	public float WheelRadius;

	private WheelCollider wheelCollider;

	private float wheelMeshOffsetY;

	private float wheelMeshOffsetYOff;

	private float currentPositionY;

	private float initialRadius;

	private void Awake()
	{
		this.wheelCollider = base.transform.GetComponent<WheelCollider>();
		this.initialRadius = this.wheelCollider.radius;
		// The start value is the bottom of the fully extended wheel, suspension plus radius below
		// the centre, and wheelMeshOffsetY keeps the mesh's offset from that point.
		this.currentPositionY = base.transform.InverseTransformPoint(this.wheelCollider.transform.position + (this.wheelCollider.suspensionDistance + this.wheelCollider.radius) * Vector3.down).y;
		this.wheelMeshOffsetY = this.WheelMesh.transform.localPosition.y - base.transform.localPosition.y - this.currentPositionY;
	}

	public void TerrainRough()
	{
		// terrainRough is 1 at or above half the stall speed and falls to 0 at rest: stall 40 and
		// speed 10 give 1-(40-20)/40 = 0.5. The easing rate scales with it, so a stopped wheel
		// keeps its radius.
		float terrainRough = 1f - Mathf.Max(0f, (Level.ActiveLevel.ActiveAircraft.StallSpeed - Level.ActiveLevel.ActiveAircraft.Velocita * 2f) / Level.ActiveLevel.ActiveAircraft.StallSpeed);
		float bump = UnityEngine.Random.value * (0.2f + (1f - terrainRough));
		if (Level.ActiveLevel.ActiveAircraft.AircraftOver != null && Level.ActiveLevel.ActiveAircraft.AircraftOver.name == "over_runway")
		{
			this.wheelCollider.radius = Mathf.Lerp(this.wheelCollider.radius, this.initialRadius + bump * 0.15f, Time.deltaTime * terrainRough * 5f);
		}
		else
		{
			// Off the runway the random bump is added again, scaled by terrainRough, so faster
			// rolling gives a larger swing in radius.
			this.wheelCollider.radius = Mathf.Lerp(this.wheelCollider.radius, this.initialRadius + bump * 0.15f + bump * 0.15f * terrainRough, Time.deltaTime * terrainRough * 5f);
		}
	}

	private void Update()
	{
		if (Master.GameState != eGameState.PLAYING && Master.GameState != eGameState.INTRO)
		{
			return;
		}
		this.WheelMesh.transform.localPosition = new Vector3(this.WheelMesh.transform.localPosition.x, base.transform.localPosition.y + this.currentPositionY + this.wheelMeshOffsetY, this.WheelMesh.localPosition.z);
		WheelHit wheelHit;
		if (this.wheelCollider.GetGroundHit(out wheelHit))
		{
			if (this.Atterraggio)
			{
				Level.ActiveLevel.ActiveAircraft.Atterraggio(wheelHit.collider);
			}
			this.currentPositionY = base.transform.InverseTransformPoint(wheelHit.point).y;
			if (this.WheelRMesh != null)
			{
				float forwardSpeed = Vector3.Project(Level.ActiveLevel.ActiveAircraft.GetComponent<Rigidbody>().velocity, Level.ActiveLevel.ActiveAircraft.transform.forward).magnitude;
				if (forwardSpeed > 1f)
				{
					// Degrees per second are speed over circumference times 360: 20 units/s on a
					// wheel of radius 0.5 gives about 2292.
					this.WheelRMesh.Rotate(-forwardSpeed / (this.WheelRadius * 2f * Mathf.PI) * 360f * Time.deltaTime, 0f, 0f, Space.Self);
				}
			}
		}
		else if (Level.ActiveLevel.ActiveAircraft.LandingGearState == eGearState.DOWN)
		{
			// When airborne with the gear down, the contact point eases back toward full
			// extension, so the wheel droops.
			this.currentPositionY = Mathf.Lerp(this.currentPositionY, -(this.wheelCollider.radius + this.wheelCollider.suspensionDistance), Time.deltaTime * 5f);
		}
		if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.ATERRA)
		{
			this.TerrainRough();
		}
	}

	public override ObjectFrame RecordReplayFrame()
	{
		ObjectFrame objectFrame = new ObjectFrame();
		objectFrame.Position = this.WheelMesh.transform.localPosition;
		if (this.WheelRMesh != null)
		{
			objectFrame.EulerAngles = this.WheelRMesh.eulerAngles;
		}
		return objectFrame;
	}

	public override void SetReplayFrame(ObjectFrame Frame)
	{
		this.WheelMesh.transform.localPosition = Frame.Position;
		if (this.WheelRMesh != null)
		{
			this.WheelRMesh.eulerAngles = Frame.EulerAngles;
		}
	}

	public override void InitReplay(ObjectFrame Frame)
	{
		this.WheelMesh.transform.localPosition = Frame.Position;
		if (this.WheelRMesh != null)
		{
			this.WheelRMesh.eulerAngles = Frame.EulerAngles;
		}
	}
}
