// Every test starts from a fresh engine and an empty preferences file of its own.
using System;
using System.IO;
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
    }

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

    public void Dispose() { if (File.Exists(prefsFile)) File.Delete(prefsFile); }
}
