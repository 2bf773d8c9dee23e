// Stand-in for the Time of Day sky asset (TOD_Sky and its parameter groups): a plain holder of the values the game sets;
// the sun's zenith angle is worked out from the date (taken as UTC) and the place. The asset cannot be had here.
using System;
using UnityEngine;

public enum TOD_CloudQualityType { Fastest, Density, Bumped }
public enum TOD_MeshQualityType { Low, Medium, High }

[Serializable] public class TOD_CloudParameters { public float Brightness = 1f, Density = 0.5f, Sharpness = 1f; }
[Serializable] public class TOD_AtmosphereParameters { public float Fogginess; }
[Serializable] public class TOD_WorldParameters { public float Latitude, Longitude; }
[Serializable] public class TOD_CycleParameters { public DateTime DateTime = new DateTime(2000, 1, 1, 12, 0, 0); }

public class TOD_Animation : MonoBehaviour
{
    public Vector3 CloudOffset;
    public void SetOffset2(Vector3 offset) { CloudOffset = offset; }
}

[Serializable] public class TOD_Components { public TOD_Animation Animation; }

public class TOD_Sky : MonoBehaviour
{
    public static TOD_Sky Instance;
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();
    public TOD_AtmosphereParameters Atmosphere = new TOD_AtmosphereParameters();
    public TOD_WorldParameters World = new TOD_WorldParameters();
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_Components Components = new TOD_Components();
    public TOD_CloudQualityType CloudQuality = TOD_CloudQualityType.Bumped;
    public TOD_MeshQualityType MeshQuality = TOD_MeshQualityType.High;
    public Color CloudColor = Color.white;
    public float SunZenith { get; private set; }
    public bool Initialized { get; private set; }

    void Awake()
    {
        Instance = this;
        if (Components.Animation == null) Components.Animation = GetComponent<TOD_Animation>() ?? gameObject.AddComponent<TOD_Animation>();
        UpdateCelestials();
    }

    void Update() { UpdateCelestials(); }

    public void ForceInit() { Initialized = true; UpdateCelestials(); }

    // Zenith angle in degrees (0 overhead, 90 on the horizon); declination and hour angle from the day of year and UTC time.
    public void UpdateCelestials()
    {
        DateTime d = Cycle.DateTime;
        double decl = -23.44 * Math.Cos(2 * Math.PI / 365 * (d.DayOfYear + 10)) * Mathf.Deg2Rad;
        double hourAngle = (15 * (d.TimeOfDay.TotalHours - 12) + World.Longitude) * Mathf.Deg2Rad;
        double lat = World.Latitude * Mathf.Deg2Rad;
        double cosZ = Math.Sin(lat) * Math.Sin(decl) + Math.Cos(lat) * Math.Cos(decl) * Math.Cos(hourAngle);
        SunZenith = (float)(Math.Acos(Math.Max(-1, Math.Min(1, cosZ))) * Mathf.Rad2Deg);
        float day = Mathf.Clamp01((100f - SunZenith) / 20f);
        CloudColor = new Color(0.1f + 0.9f * day * Clouds.Brightness, 0.1f + 0.9f * day * Clouds.Brightness, 0.15f + 0.85f * day * Clouds.Brightness, 1f);
    }
}
