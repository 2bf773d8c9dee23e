using System.Linq;
using UnityEngine;

/// <summary>
/// One objective of a level. Level.SetStep calls Init, then Check every physics tick until it
/// answers true; a plain step only ends when Accomplished is set or the level moves on itself.
/// </summary>
public class LevelStep
{
	public GameObject TargetGO;
	// Radar target name (a TargetTag name or airport ident).
	public string TargetName = string.Empty;
	public string MessageBriefing = string.Empty;
	public TextMessageEntity Message;
	public float Distance;
	public string AudioClipName = string.Empty;
	public float AltLimit;
	public bool Accomplished;

	public LevelStep()
	{
	}

	public LevelStep(TextMessageEntity Message)
	{
		this.Message = Message;
	}

	public LevelStep(TextMessageEntity Message, string TargetName) : this(Message)
	{
		this.TargetName = TargetName;
	}

	protected Aircraft Aircraft
	{
		get { return Level.ActiveLevel.ActiveAircraft; }
	}

	protected float TargetDistance
	{
		get { return TargetGO == null ? float.MaxValue : Vector3.Distance(Aircraft.transform.position, TargetGO.transform.position); }
	}

	public virtual void Init()
	{
		if (TargetGO == null && !string.IsNullOrEmpty(TargetName))
		{
			TargetTag tag = TargetTag.AllTargetTags.FirstOrDefault(a => a != null && a.Name == TargetName);
			TargetGO = tag != null ? tag.gameObject : GameObject.Find(TargetName);
		}
	}

	public virtual bool Check()
	{
		return Accomplished;
	}
}
