/*
 * Downloads a METAR text file at startup, at most once every CheckHoursInterval hours, and only
 * when the network is reachable and Master.isRealMeteoAvailable() is true. On success the text is
 * saved in PlayerPrefs and RW_Main.LoadWeathers is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Networking;

public class RW_RemoteMeteo : MonoBehaviour
{
	public float CheckHoursInterval = 24f;

	public string ConfigUrlPrefix = "http://meteo-service.example/cl/airportmetars.txt";

	void Start()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable && Master.isRealMeteoAvailable())
		{
			// With no saved key, "0" parses to tick 0 (year 1), so the first run always downloads.
			if (System.DateTime.Now > new System.DateTime(long.Parse(PlayerPrefs.GetString( "LastDownloadMeteo", "0") ) ).AddHours(CheckHoursInterval))
			{
				StartCoroutine(downloadConfig());
			}
			else
			{
				Debug.Log("SKIP METEO");
			}
		}
	}

	IEnumerator downloadConfig()
	{
	    // The timestamp is saved before the request, so a failed download also waits the full
	    // interval.
	    PlayerPrefs.SetString("LastDownloadMeteo", System.DateTime.Now.Ticks.ToString() );
	    if (Application.internetReachability != NetworkReachability.NotReachable)
	    {
	        var w = new WWW(ConfigUrlPrefix);
	        float duration = 0;
	        // duration adds up frame times, so the request is dropped after about 30 seconds of
	        // play time.
	        while (!w.isDone && duration < 30 && w.error == null)
	        {
	            duration += Time.deltaTime;
	            yield return 0;
	        }
	        if (string.IsNullOrEmpty(w.error) && duration < 30)
	        {
	            PlayerPrefs.SetString("airportmetars", w.text);
	            RW_Main.LoadWeathers();
				Debug.Log(w.text);
	        }
	        else
	        {
				Debug.Log(w.error);
	        }
	        w.Dispose();
	    }
	}
}
