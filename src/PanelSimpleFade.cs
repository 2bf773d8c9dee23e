/*
 * Fades a UIPanel's alpha linearly from 1 to 0, or from 0 to 1 when inverse is set, over
 * timeToFade seconds. StartFade resets alpha and the start time, Update moves alpha each frame,
 * and at the end the configured message is sent once.
 */
using System;
using UnityEngine;

public class PanelSimpleFade : MonoBehaviour
{
	public bool inverse;
    

	private UIPanel panel;

	private void Awake()
	{
		panel = GetComponent<UIPanel>();
		panel.alpha = inverse ? 0 : 1;

		// An inverse panel starts hidden, so enabling it later fades it in through OnEnable.
		if (inverse)
			gameObject.SetActive(false);
	}
	
	bool started = false;
	public GameObject AtEndTargetObject;
	public string AtEndTargetMessage;
	public float timeToFade = 1;
	public bool autoStart = true;
	
	void OnEnable()
	{
		if (autoStart)
			StartFade();
	}

	void Start ()
	{
		if (autoStart)
			StartFade();
	}

	public void StartFade()
	{
		panel.alpha = inverse ? 0 : 1;
		started = true;
		
		startTime = Time.realtimeSinceStartup;
	}
	
	float startTime;
	void Update()
	{
		if (!started)
			return;
		
		
		// Real time ignores Time.timeScale; 0.5 s into a 1 s fade gives 0.5.
		float percent = Mathf.Clamp01( (Time.realtimeSinceStartup - startTime) / timeToFade );
		panel.alpha = inverse ? percent : (1 - percent);

		// Clamp01 returns exactly 1 once time runs out, so this equality check fires.
		if (percent == 1f)
		{
			if (AtEndTargetObject != null && !String.IsNullOrEmpty(AtEndTargetMessage))
				AtEndTargetObject.SendMessage(AtEndTargetMessage, SendMessageOptions.DontRequireReceiver);
			
			started = false;
		}
	}
}
