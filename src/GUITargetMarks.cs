/*
 * Keeps one mark object per target tag under this object: each SearchTargets call destroys the
 * marks it made before, then clones the prefab once for every entry of TargetTag.AllTargetTags and
 * hands it its tag.
 */
using System.Collections.Generic;
using UnityEngine;

// Makes one GUITargetMark (copy of MarkPrefab) per TargetTag.
public class GUITargetMarks : MonoBehaviour
{
	public static GUITargetMarks instance;

	public GUITargetMark MarkPrefab;

	private readonly List<GameObject> marks = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public void SearchTargets()
	{
		foreach (GameObject m in marks)
			Destroy(m);
		marks.Clear();
		if (MarkPrefab == null)
			return;
		foreach (TargetTag tag in TargetTag.AllTargetTags)
		{
			GameObject m = Instantiate(MarkPrefab.gameObject);
			m.transform.parent = transform;
			m.SetActive(true);
			m.GetComponent<GUITargetMark>().SetTargetTag(tag);
			marks.Add(m);
		}
	}
}
