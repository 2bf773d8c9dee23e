/*
 * Holds one recorded frame as a per-object snapshot keyed by GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReplayFrame
{
	public Dictionary<GameObject, ObjectFrame> ObjectFrames = new Dictionary<GameObject, ObjectFrame>();
}
