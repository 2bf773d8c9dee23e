/*
 * Base class for objects captured in a replay. Start adds the GameObject to the level's replay
 * list, and RecordReplayFrame snapshots position, rotation and any queued events. InitReplay and
 * SetReplayFrame restore the pose during playback.
 */
using System;
using UnityEngine;


public class ReplayObject : MonoBehaviour {

    protected string PendingReplayEvents = String.Empty;

	public void AddPendingReplayEvents(string ReplayEvent) {
        if (!Master.Replay) {
            // Events are joined with ';' and are queued only while recording, not during replay;
            // RecordReplayFrame clears them after each frame.
            if (!String.IsNullOrEmpty(PendingReplayEvents)) PendingReplayEvents += ";";
            PendingReplayEvents += ReplayEvent;
        }
	}

	virtual protected void Start() {
		Level.ActiveLevel.ReplayObjectList.Add(this.gameObject);
	}

	virtual public void SetReplayFrame(ObjectFrame Frame) {
		this.transform.position = Frame.Position;
		this.transform.eulerAngles = Frame.EulerAngles;
	}

	virtual public void InitReplay(ObjectFrame Frame) {
		this.transform.position = Frame.Position;
		this.transform.eulerAngles = Frame.EulerAngles;
	}

	virtual public ObjectFrame RecordReplayFrame() {
		ObjectFrame Frame = new ObjectFrame();
		Frame.Position = this.transform.position;
		Frame.EulerAngles = this.transform.eulerAngles;
		Frame.Events = PendingReplayEvents;
        PendingReplayEvents = String.Empty;
        return Frame;
	}

	public static void CreateInstance(string resourceName) {
	}
}
