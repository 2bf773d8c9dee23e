/*
 * Mirrors Unity log messages on screen across scene loads, keeping the last 75 lines and drawing
 * non-plain messages red and plain ones green.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConsoleLog : MonoBehaviour
{
	List<string> logs = new List<string>();
	public GUIStyle style;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void OnEnable()
	{
		Application.RegisterLogCallback(HandleLog);
	}
	
	void OnDisable()
	{
		Application.RegisterLogCallback(null);
	}
	
	void HandleLog(string logString, string stackTrace, LogType type)
	{
		string fullLog = string.Format("[!!{0}] {1} {2}", type, logString, stackTrace);
		if (type == LogType.Log) fullLog = logString;
		
		// Only the first line of a multi-line warning or error carries the [!! prefix, so only
		// that line turns red.
		foreach (string line in fullLog.Split('\n'))
		{
			logs.Add(line);
		}
		while (logs.Count > 75) logs.RemoveAt(0);
	}
	
	
	void OnGUI()
	{
		foreach(string log in logs)
		{
			style.normal.textColor = new Color(0, 1, 0, 0.75f);
			if (log.StartsWith("[!!")) style.normal.textColor = Color.red;
			GUILayout.Label(log, style);
		}
	}
}
