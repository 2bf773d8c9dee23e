/*
 * Drives the sky toward the weather of the nearest reporting station. RefreshWeather runs every
 * three seconds and picks the closest RW_Weather. LoadWeather turns that weather's type and cloud
 * type into target cloud, fog and brightness values, and Update eases the TOD_Sky settings and
 * render fog toward those targets. The component switches itself off after a fade period, which
 * stops Update, and each new load or cloud-layer crossing switches it back on. Whether the
 * aircraft is under the cloud base decides if rain, storm or snow events play, and the sun's
 * zenith flips global night shader keywords and every registered LightsGroup.
 */
using UnityEngine;
using System.Collections.Generic;

public class RW_WeatherSet : MonoBehaviour {

    public TOD_Sky sky;
	public RW_WeatherEvents WeatherEvents;
    public Material cloud;
	public float FadeTime = 5f;
	
	/// <summary>
	/// Assigned in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	static public RW_WeatherSet instance;

    [HideInInspector]
    public RW_Weather currentWeather;
    [HideInInspector]
	public bool isUnder=true;
    [HideInInspector]
	public bool isNight;

    /// <summary>
    /// These values are targets, not the live sky settings; Update lerps the sky toward them.
    /// </summary>
    [HideInInspector]
    public float cloudBrightness;
    [HideInInspector]
    public float cloudDensity;
    [HideInInspector]
    public float atmosphereFog;
    [HideInInspector]
    public float fog;
    [HideInInspector]
    public float cloudSharpness;
    /// <summary>
    /// Faded toward the current weather's CloudsBase in Update, or set outright on an immediate
    /// load; RefreshWeather compares altitude against this faded value.
    /// </summary>
    [HideInInspector]
    public float cloudBase;

    [HideInInspector]
    public List<LightsGroup> lightsGroups;

    void Awake()
    {
        instance = this;
        lightsGroups = new List<LightsGroup>();
        // Targets start equal to the sky's own settings; fog and cloudBase are not seeded and stay
        // 0 until a weather loads.
        cloudBrightness = sky.Clouds.Brightness;
        cloudDensity = sky.Clouds.Density;
        atmosphereFog = sky.Atmosphere.Fogginess;
        cloudSharpness = sky.Clouds.Sharpness;
    }

	// Use this for initialization
	void Start () {
		// First refresh 0.1 s in, then every 3 s; invokes keep running while the component is
		// disabled, since disabling only stops Update.
		InvokeRepeating("RefreshWeather", 0.1f, 3f);
        // Switches the component off after FadeTime seconds, ending the per-frame easing until a
        // load turns it back on.
        Invoke("deactivate", FadeTime);
		
	}

    public void InitReplay()
    {
        if(WeatherEvents!=null)
        {
            WeatherEvents.InitReplay();
        }
    }

    public void LoadWeather(RW_Weather _weather)
    {
        LoadWeather(_weather, false);
    }
	
    /// <summary>
    /// Weather type sets base brightness and fog, then cloud type sets density and sharpness and
    /// can only darken brightness (Min) or thicken fog (Max). Example: Fog with Overcast gives
    /// brightness min(0.4, 0.5) = 0.4 and fog max(0.9, 0.5) = 0.9.
    /// </summary>
    public void LoadWeather(RW_Weather _weather, bool immediate)
    {
        currentWeather = _weather;

		switch (currentWeather.WeatherType) {
		case RW_WeatherType.Clear:
			cloudBrightness=1f; 
			atmosphereFog =0f; 
			break;
		case RW_WeatherType.Fog : 
			cloudBrightness=0.4f; 
			atmosphereFog =0.9f; 
			break;
		case RW_WeatherType.Rain :
				cloudBrightness=0.3f; 
			atmosphereFog =0.4f; 
			break;
		case RW_WeatherType.Storm : 
				cloudBrightness=0.2f; 
			atmosphereFog =0.8f; 
			break;
		case RW_WeatherType.Snow : 
				cloudBrightness=0.4f; 
			atmosphereFog =1f; 
			break;
		}

		switch (currentWeather.CloudType) {
		case RW_CloudType.None : 
            cloudDensity = 0.0f;
            cloudSharpness = 1f;
			break;
		case RW_CloudType.Few : 
			cloudDensity = 0.3f; 
			cloudSharpness = 3f; 
			break;
		case RW_CloudType.Scattered : 
			cloudBrightness =Mathf.Min(cloudBrightness,0.9f); 
			cloudDensity = 0.5f; 
			cloudSharpness = 1f; 
			break;
		case RW_CloudType.Broken : 
			cloudBrightness =Mathf.Min(cloudBrightness,0.7f); 
			atmosphereFog = Mathf.Max(atmosphereFog,0.2f); 
			cloudDensity = 0.7f; 
			cloudSharpness = 0.5f; 
			break; 
		case RW_CloudType.Overcast :
			cloudBrightness =Mathf.Min(cloudBrightness,0.5f); 
			atmosphereFog = Mathf.Max(atmosphereFog,0.5f); 
			cloudDensity = 1f; 
			cloudSharpness = 0.1f; 
			break;
		}

		// Render fog density derived from atmosphereFog: 0.00007 when clear, 0.00016 for Fog's
		// 0.9, 0.00017 at 1.
		fog =0.00007f + atmosphereFog / 10000;
		// An immediate load sets location, date and every sky value at once, starts events
		// whatever the altitude and decides night now; the fading path only changes targets.
		if (immediate) {
			sky.World.Latitude =currentWeather.Latitude;
			sky.World.Longitude =currentWeather.Longitude;
			sky.Cycle.DateTime=currentWeather.Date;
            sky.Clouds.Density = cloudDensity;
            sky.Clouds.Sharpness = cloudSharpness;
            sky.Atmosphere.Fogginess = atmosphereFog;
            sky.Clouds.Brightness = cloudBrightness;

            RenderSettings.fogDensity = fog;
			cloudBase=currentWeather.CloudsBase;
			switch (currentWeather.WeatherType) {
			case RW_WeatherType.Storm : WeatherEvents.StormStart(); break;
			case RW_WeatherType.Rain :WeatherEvents.RainStart(); break;
			case RW_WeatherType.Snow :WeatherEvents.SnowStart(); break;
			case RW_WeatherType.Fog :WeatherEvents.EventsEnd(); break;
			case RW_WeatherType.Clear : WeatherEvents.EventsEnd(); break;
		}
			// Celestial positions are recomputed after the new location and date so that SunZenith
			// below reflects them.
			sky.UpdateCelestials();
           // Night once the sun is below the horizon, as in RefreshWeather.
           if (sky.SunZenith > 90)
            {
                Shader.EnableKeyword("NIGHT_ON");
                Shader.DisableKeyword("NIGHT_OFF");
                isNight = true;
                
            }
            else
            {
                Shader.DisableKeyword("NIGHT_ON");
                Shader.EnableKeyword("NIGHT_OFF");
                isNight = false;
               
            }
            foreach (LightsGroup lg in lightsGroups)
            {
                lg.SetNight(isNight);
            }

            

            sky.ForceInit();
		}else
		{
            // Turned back on so Update fades to the new targets. The switch-off moves to
            // FadeTime*5, which is 25 s at the default 5. By then the remaining gap is about e^-5,
            // under 1%.
            enabled = true;
            CancelInvoke("deactivate");
            Invoke("deactivate", FadeTime * 5);
			
			// Events follow the new weather only when the aircraft is below its cloud base; above
			// it the running events are left as they are.
			if(Level.ActiveLevel.ActiveAircraft.Altitude<currentWeather.CloudsBase)
			{
				switch (currentWeather.WeatherType) {
				case RW_WeatherType.Storm : WeatherEvents.StormStart(); break;
				case RW_WeatherType.Rain :WeatherEvents.RainStart(); break;
				case RW_WeatherType.Snow :WeatherEvents.SnowStart(); break;
				case RW_WeatherType.Fog :WeatherEvents.EventsEnd(); break;
				case RW_WeatherType.Clear : WeatherEvents.EventsEnd(); break;
				}
			}
		}
	}

    private void deactivate()
    {
        enabled = false;
    }


    public float CloudsDensity
    {
        get { return this.cloudDensity; }
    }

    // Update is called once per frame
    void Update() {
        if (currentWeather != null)
        {
            // Each frame closes the same share of the remaining gap, an exponential ease. At 60
            // fps and FadeTime 5 that share is 1/300 per frame, about 63% of the gap after 5 s.
            // Mathf.Lerp clamps, so a frame longer than FadeTime snaps straight to the target.
            float fraction = Time.deltaTime / FadeTime;
            sky.Clouds.Density = Mathf.Lerp(sky.Clouds.Density, cloudDensity, fraction);
            sky.Clouds.Sharpness = Mathf.Lerp(sky.Clouds.Sharpness, cloudSharpness, fraction);
            sky.Atmosphere.Fogginess = Mathf.Lerp(sky.Atmosphere.Fogginess, atmosphereFog, fraction);
            sky.Clouds.Brightness = Mathf.Lerp(sky.Clouds.Brightness, cloudBrightness, fraction);
            cloudBase = Mathf.Lerp(cloudBase, currentWeather.CloudsBase, fraction);

			// The cloud material's tint follows TOD_Sky's cloud colour, with alpha fixed at 0.7.
			Color col=TOD_Sky.Instance.CloudColor;
			col.a=0.7f;
			cloud.SetColor ("_TintColor",col);
			
            RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, fog, fraction);
        }
    }

    /// <summary>
    /// Needs a loaded weather; true only for Rain or Storm while under the cloud base.
    /// </summary>
    public bool isRaining()
    {
        return (currentWeather.WeatherType==RW_WeatherType.Rain || currentWeather.WeatherType == RW_WeatherType.Storm) && isUnder;
    }

    public void RefreshWeather()
    {
        // Station selection runs only when the world manager exists and the weather engine is
        // "real"; the altitude and night checks below run either way.
        if (RW_WorldManager.instance != null && Master.WeatherEngine=="real")
        {
            RW_Weather nearest = null;
            // Stations farther than this are never chosen, and with none closer nearest stays null
            // and the weather is kept.
            float min = 1000000;

            foreach (RW_Weather w in RW_WorldManager.instance.Weathers)
            {
                float dist = w.Distance;
                if (dist < min)
                {
                    min = dist;
                    nearest = w;

                    // isUnder is re-evaluated against the faded cloudBase each time a closer
                    // station is found, before that station's base has been applied.
                    if (Level.ActiveLevel.ActiveAircraft.Altitude < cloudBase)
                    {
                        isUnder = true;
                    }
                    else
                    {
                        isUnder = false;
                    }
                }

            }

            Debug.Log(nearest);
            if (nearest!=null  && currentWeather != nearest)
            {
					
				// The first load snaps to the nearest station at the current UTC time; later
				// changes keep the sky's clock and fade.
				if(currentWeather==null)
				{
					nearest.UpdateDateTimeTo(System.DateTime.UtcNow);
					LoadWeather(nearest,true);
				}else
				{
	                nearest.UpdateDateTimeTo(sky.Cycle.DateTime);
	                LoadWeather(nearest);
	            }
				
			    // Wind is updated only when the chosen station changes.
			    Level.ActiveLevel.UpdateWindSetting(nearest.Wind,nearest.WindDirection); 
			}

        }

        if(isUnder)
        {
			// The 100-unit margin makes a hysteresis band. Leaving the cloud layer needs altitude
			// above cloudBase+100, while re-entering needs altitude below cloudBase, so small
			// climbs near the base do not toggle the state.
			if(Level.ActiveLevel.ActiveAircraft.Altitude>cloudBase+100)
			{
				isUnder=false;
		
                // Above the clouds the targets become a clear sky with no atmosphere fog, and
                // events stop.
                cloudDensity = 0f;
                cloudSharpness = 1f;
                cloudBrightness = 0.8f;
                atmosphereFog = 0f;

                // Render fog depends on the live cloud layer at the moment of crossing: 0.001 when
                // the sky's density exceeds 0.8, otherwise 0.00008.
                if(sky.Clouds.Density>0.8f)
                {
                   fog=0.001f;
                }
                else
                {
                    fog = 0.00008f;
                }
                WeatherEvents.EventsEnd();   
                enabled = true;
                CancelInvoke("deactivate");
                Invoke("deactivate", FadeTime *5);
			}
        }else
        {
			if(Level.ActiveLevel.ActiveAircraft.Altitude<cloudBase)
			{   
                isUnder = true;

                switch (currentWeather.WeatherType)
                {
                    case RW_WeatherType.Storm: WeatherEvents.StormStart(); break;
                    case RW_WeatherType.Rain: WeatherEvents.RainStart(); break;
                    case RW_WeatherType.Snow: WeatherEvents.SnowStart(); break;
                    case RW_WeatherType.Fog: WeatherEvents.EventsEnd(); break;
                    case RW_WeatherType.Clear: WeatherEvents.EventsEnd(); break;
                }
                // Reloading the current weather restores its below-cloud targets through the
                // fading path.
                LoadWeather(currentWeather);
			}
        }   

        // Keywords and lights change only on a transition, with isNight as the remembered state.
        if (sky.SunZenith > 90)
        {
            if (!isNight)
            {
                Shader.EnableKeyword("NIGHT_ON");
                Shader.DisableKeyword("NIGHT_OFF");
                isNight = true;
                foreach (LightsGroup lg in lightsGroups)
                {
                    lg.SetNight(isNight);

                }
            }
        }
        else
        {
            if (isNight)
            {
                Shader.DisableKeyword("NIGHT_ON");
                Shader.EnableKeyword("NIGHT_OFF");
                isNight = false;
                foreach (LightsGroup lg in lightsGroups)
                {
                    lg.SetNight(isNight);

                }
            }
        }
    }
}
