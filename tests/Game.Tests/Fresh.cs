// Every test starts from a fresh engine, an empty preferences file of its own, an unpaid store and an ad service without fill.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fresh : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");

    protected Fresh()
    {
        EngineHost.Reset();
        PlayerPrefs.FilePath = prefsFile;
        foreach (string bought in Billing.Restore()) Billing.TestRefund(bought);
        GoogleMobileAds.Api.AdStandIn.TestFill = false;
        Master.Ads = true;   // as a new process starts: ads on until a purchase turns them off
        NoController();      // and no ad controller yet: it is made, with the ads' state of then, at its first use
    }

    protected static void NoController() { typeof(AdController).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); }

    // Reads the preferences file afresh, as a second start of the program would.
    protected void Restart()
    {
        PlayerPrefs.Save();
        PlayerPrefs.FilePath = prefsFile;
    }

    // Starts the host program as a user would (its options), with this test's preferences file.
    protected void StartProgram(params string[] args)
    {
        Host.Options options = Host.Options.Parse(args);
        options.Prefs = prefsFile;
        options.Start();
        Master.LoadPrefs();   // Master's settings as a new process reads them (its statics outlive a test)
    }

    // Types commands into the program; returns what they print.
    protected string Type(params string[] commands)
    {
        var output = new System.Text.StringBuilder();
        foreach (string c in commands) output.Append(Host.Program.Command(c));
        return output.ToString();
    }

    // The player's hand on the stick, keys and throttle, by what the HUD shows: from too close or too far off the line, first to
    // a point 8 km out on it; gear and flaps down 6 km out, the course held by banking, a 3.5 degree glide to the aim point at
    // 95 m/s, on a runway held level at idle from 8 m up; returns when the wheels touch.
    protected void FlyApproach(Func<Vector3> aim, float course, bool flare = false)
    {
        Aircraft a = Level.ActiveLevel.ActiveAircraft;
        Vector3 dir = Quaternion.Euler(0, course, 0) * Vector3.forward;
        bool intercept = true;
        for (int i = 0; i < 4000 && (a.Stato == eAereoState.INVOLO || a.Stato == eAereoState.DECOLLO); i++)
        {
            Vector3 target = aim(), p = a.transform.position, e = a.transform.eulerAngles, to = target - p;
            float along = Vector3.Dot(to, dir), cross = Vector3.Dot(to, Vector3.Cross(dir, Vector3.up)), heading = course - Mathf.Clamp(cross * 0.3f, -30, 30);
            Vector3 gate = to - dir * 8000;
            intercept = intercept && new Vector2(gate.x, gate.z).magnitude > 1000 && (along < 3000 || Mathf.Abs(cross) > along * 0.5f);
            if (intercept) heading = Mathf.Atan2(gate.x, gate.z) * Mathf.Rad2Deg;
            bool configured = !intercept && along < 6000;
            if (configured && a.LandingGearState == eGearState.UP) Type("key G tap");
            if (configured && a.Flaps < 40) Type("key V tap");
            float roll = Mathf.Clamp(Mathf.DeltaAngle(e.y, heading) * 3, -35, 35);
            float glide = intercept ? 400 : target.y + 2 + Mathf.Max(0, along) * Mathf.Tan(3.5f * Mathf.Deg2Rad);
            float pitch = Mathf.Clamp((Mathf.Min(400, glide) - p.y) * 0.08f + (glide < 400 ? -3.5f : 0) + 1, -8, 8);
            float speed = configured ? 95 : 130;
            if (flare && p.y - target.y < 8) { pitch = 0; speed = 0; }
            Type(string.Format(CultureInfo.InvariantCulture, "axis Vertical {0}", Mathf.Clamp((pitch + Mathf.DeltaAngle(0, e.x)) * -0.15f, -1, 1)),
                string.Format(CultureInfo.InvariantCulture, "axis Horizontal {0}", Mathf.Clamp((roll + Mathf.DeltaAngle(0, e.z)) * 0.04f, -1, 1)),
                a.Velocita < speed - 2 ? "key S down" : "key S up", a.Velocita > speed + 2 ? "key X down" : "key X up", "frames 15");
        }
        Type("axis Vertical 0", "axis Horizontal 0", "key S up", "key X down");
    }

    // Flown by hand onto the carrier's deck, astern of the wires.
    protected void LandOnCarrier()
    {
        Transform c = Level.ActiveLevel.ActiveCarrier.transform;
        FlyApproach(() => c.TransformPoint(new Vector3(0, 22.3f, -150)), c.eulerAngles.y);
    }

    public void Dispose() { if (File.Exists(prefsFile)) File.Delete(prefsFile); }
}
