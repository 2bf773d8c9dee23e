// Challenges: each to a win with its score saved as the play box's record (shown in Profile), and to a loss.
using System.Linq;
using UnityEngine;
using Xunit;

public class ChallengeTests : LevelJobs
{
    [Theory]
    [InlineData("0103")]   // HitPoint: touch-down distance to the target cylinder
    [InlineData("0104")]   // ShortLanding: roll distance
    [InlineData("0105")]   // SoftLanding: sink rate at touch-down
    [InlineData("0203")]   // Hangar: time to the hangar
    public void Landing_challenge_wins_and_its_score_is_the_record_in_Profile(string id)
    {
        Play(id);
        PlayBox box = Master.SelectedPlayBox;
        LandAtArp1();
        if (box.levelName == "Level_Hangar")
        {
            Until(() => A.Stato == eAereoState.ATERRA, 20);
            A.SetPosition(new Vector3(100, 3.8f, 0));
            A.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
            Type("key B down");
        }
        Until(() => Master.GameState == eGameState.WIN, 60);
        Assert.True(PlayerPrefs.HasKey("Record" + id));
        float record = PlayerPrefs.GetFloat("Record" + id);
        Assert.True(record > 0);
        Type("seconds 4", "click Win/Home", "seconds 2");
        MenuMaster.instance.LoadViewImmediate("Profile");
        string shown = Type("seconds 1", "show");
        Assert.Contains("view: Profile", shown);
        Assert.True(shown.Contains(box.GetRecord()), shown);
    }

    // A soft landing flown after a start on the runway: the sink rate saved is the touch-down's, not the start's.
    [Fact]
    public void Soft_landing_after_a_runway_start_saves_the_touchdown_sink_rate()
    {
        Play("0105");
        A.LandingGearState = eGearState.TODOWN;   // no travel time left: down in the next frame
        Type("frames 2");
        A.SetPosition(GameObject.Find("ARP1/TakeoffTag").transform.position);
        A.GetComponent<Rigidbody>().velocity = Vector3.zero;
        A.Stato = eAereoState.ATERRA;
        Type("seconds 1");
        Place(new Vector3(0, 400, -9000), new Vector3(0, 0, 130));   // taken off, back on the approach
        LandAtArp1();
        Until(() => Master.GameState == eGameState.WIN, 60);
        Assert.Equal(Level.ActiveLevel.LandingVerticalSpeed, PlayerPrefs.GetFloat("Record0105"), 2);
    }

    [Theory]
    [InlineData("0101")]   // TakeoffLanding: time from the runway up to 10,000 ft and back down
    [InlineData("0106")]   // RefuelChallenge: time to fill the tanks behind the tanker
    [InlineData("0201")]   // Transfert: time from ARP1 to ARP2
    [InlineData("0202")]   // FlyNear: the closest pass to WPT within the time limit
    public void Challenge_lost_saves_nothing_then_won_its_score_is_the_record_in_Profile(string id)
    {
        Play(id);
        PlayBox box = Master.SelectedPlayBox;
        Place(new Vector3(3000, 300, -9000), new Vector3(0, -40, 100));
        Type("axis Vertical 0.5");
        Until(() => Master.GameState == eGameState.GAMEOVER, 30);
        Type("axis Vertical 0");
        Assert.False(PlayerPrefs.HasKey("Record" + id));
        Type("seconds 4", "click End/Restart", "seconds 1", "click Start/Play", "frames 5");
        Level level = Level.ActiveLevel;
        switch (box.levelName)
        {
            case "Level_TakeoffLanding":
            case "Level_Transfert":
                Assert.Equal(eAereoState.ATERRA, A.Stato);   // on the runway's takeoff spot
                Place(new Vector3(0, 500, -1000), new Vector3(0, 0, 130));
                UntilStep(1, 5);
                if (level is Level_TakeoffLanding) { Place(new Vector3(0, 3100, -1000), new Vector3(0, 0, 130)); UntilStep(2, 5); }
                Vector3 arp = GameObject.Find((level as Level_Transfert)?.Destination ?? "ARP1").transform.position - new Vector3(0, 2, 0);
                Place(arp + new Vector3(0, 400, -9000), new Vector3(0, 0, 130));
                LandAtArp1(arp);
                break;
            case "Level_RefuelChallenge":
                Type("seconds 1.5");
                Assert.InRange(A.FuelLeft, 3200, 3300);
                Assert.Equal("WR", RW_NavigationManager.instance.CurrentIdent);
                Transform wr = ((Level_RefuelChallenge)level).WR.transform;
                while (Master.GameState == eGameState.PLAYING && level.LevelTime < 60)
                {
                    Place(wr.position - wr.forward * 20, wr.GetComponent<Rigidbody>().velocity);
                    Type("seconds 0.5");
                }
                Assert.InRange(A.FuelLeft, A.InitialFuel - 50, A.InitialFuel);
                break;
            case "Level_FlyNear":
                Place(new Vector3(250, 400, -500), new Vector3(0, 0, 130));
                Type("seconds 8");
                while (Master.GameState == eGameState.PLAYING)
                {
                    Place(new Vector3(5000, 600, -5000), new Vector3(0, 0, 130));
                    Type("seconds 2");
                }
                break;
        }
        Until(() => Master.GameState == eGameState.WIN, 150);
        float score = box.levelName == "Level_FlyNear" ? level.Score : level.LevelTime;
        Assert.InRange(score, 1, box.levelName == "Level_FlyNear" ? 60 : 100);
        Assert.Equal(score, PlayerPrefs.GetFloat("Record" + id), 2);
        Type("seconds 4", "click Win/Home", "seconds 2");
        MenuMaster.instance.LoadViewImmediate("Profile");
        string shown = Type("seconds 1", "show");
        Assert.True(shown.Contains(box.GetRecord()), shown);
    }

    [Fact]
    public void Fast_carrier_landing_scores_its_time_and_a_crash_saves_nothing()
    {
        Play("0102");
        LandOnCarrier();
        Until(() => Master.GameState == eGameState.WIN, 30);
        Assert.Equal(Level.ActiveLevel.LevelTime, PlayerPrefs.GetFloat("Record0102"), 1);
        Play("0102", false);
        Type("axis Vertical 0.5", "seconds 20");
        Assert.Equal(eGameState.GAMEOVER, Master.GameState);
        Assert.NotEqual(Level.ActiveLevel.LevelTime, PlayerPrefs.GetFloat("Record0102"), 1);
    }

    [Fact]
    public void A_record_is_only_beaten_by_a_lower_score()
    {
        Master.SelectedPlayBox = null;
        PlayBox.LoadPlayBoxes();
        PlayBox box = PlayBox.PlayBoxes.First(b => b.ID == "0104");
        box.SaveScore(120);
        box.SaveScore(150);
        box.SaveScore(0);
        Assert.Equal(120, PlayerPrefs.GetFloat("Record0104"));
        box.SaveScore(90.5f);
        Assert.Equal("m", box.formatUnit());
        Assert.EndsWith("90.50 m", box.GetRecord());
        PlayBox.PlayBoxes.First(b => b.ID == "0102").SaveScore(75);
        Assert.EndsWith(Master.FormatTime(75), PlayBox.PlayBoxes.First(b => b.ID == "0102").GetRecord());
    }
}

public class CompetitionTests : LevelJobs
{
    // Lands on whichever the level picked: the carrier (step target "CAR") or the airport ARP1.
    void LandAsBriefed()
    {
        if (Level.ActiveLevel.Steps[1].TargetName == "CAR") LandOnCarrier();
        else LandAtArp1();
        Until(() => Master.GameState == eGameState.WIN, 60);
    }

    [Theory]
    [InlineData("1", false)]   // the seed that draws the airport
    [InlineData("3", true)]    // the seed that draws the carrier
    public void Landing_competition_rounds_keep_the_score_history_and_the_statistics_and_medals_show_in_Profile(string seed, bool carrier)
    {
        Master.ActiveMenu = "Home";
        Master.PurchasedItems = new System.Collections.Generic.List<string> { string.Empty };   // nothing bought: the F18 alone is owned
        Master.InitAircrafts(); Master.LoadPrefs();
        StartProgram("--platform", "WindowsPlayer", "--seed", seed);
        InputKeys.Load();   // the default keys (another test may have rebound them)
        Type("seconds 3", "click Home/Competition", "seconds 1", "click StartPanel/Play", "seconds 1", "click Start/Play", "frames 1");
        Assert.Equal("9902", Master.SelectedPlayBox.ID);
        Assert.Equal("F18", Master.Aircraft);
        Assert.Equal(carrier, Level.ActiveLevel.Steps[1].TargetName == "CAR");
        LandAsBriefed();
        var level = (Level_LandingCompetition)Level.ActiveLevel;
        int wire = A.WireNumber;
        int[] bases = { 3500, 5000, 7500, 10000, 5000 };
        int score = bases[wire] - Mathf.FloorToInt(level.LevelTime) * 10;
        Assert.Equal(score, PlayerPrefs.GetInt("LandScore1" + Social.localUser.id));
        Assert.True(level.NewRecord);
        string end = Type("seconds 3", "show");
        Assert.True(end.Contains("view: WinA") && end.Contains(string.Format(Master.AppCulture, "01: [b]{0:#,##0}[/b] pts", score)), end);

        // Round 2: the briefing lists round 1; a dive into the sea after 10 s scores 0 and counts a landing.
        Type("click WinA/Restart", "seconds 1");
        Assert.Contains(string.Format(Master.AppCulture, "01: [b]{0:#,##0}[/b] pts", score), Type("show"));
        Type("click Start/Play", "seconds 11", "axis Vertical 0.6");
        Until(() => Master.GameState == eGameState.GAMEOVER, 30);
        Type("axis Vertical 0");
        Assert.Equal(0, PlayerPrefs.GetInt("LandScore2" + Social.localUser.id));
        Assert.Equal(2, PlayerPrefs.GetInt("StatTotalLandings" + Social.localUser.id));
        Assert.Equal(score, PlayerPrefs.GetInt("StatBestScore" + Social.localUser.id));
        Assert.False(Level.ActiveLevel.NewRecord);
        Type("seconds 3");
        // A full history of ten rolls over: the oldest drops, the best score is the sum of the ten kept.
        for (int i = 1; i <= 10; i++) PlayerPrefs.SetInt("LandScore" + i + Social.localUser.id, i * 1000);
        ((Level_LandingCompetition)Level.ActiveLevel).UpdateScore();
        Assert.Equal(new[] { 2000, 0 }, new[] { 1, 10 }.Select(i => PlayerPrefs.GetInt("LandScore" + i + Social.localUser.id)));
        Assert.Equal(54000, PlayerPrefs.GetInt("StatBestScore" + Social.localUser.id));
        Assert.True(Level.ActiveLevel.NewRecord);

        Type("seconds 4", "click End/Home", "seconds 2", "click Home/Profile", "seconds 1");
        var profile = (MenuViewProfile)MenuMaster.instance.Views.First(v => v.name == "Profile");
        string[] rows = profile.LabelResult.text.Split('\n');
        Assert.Equal(new[] { "50", "1", "1" }, rows.Take(3));
        Assert.Equal("1", rows[wire == 0 ? 7 : new[] { 0, 5, 4, 3, 6 }[wire]]);
        Assert.Contains("medals: " + (wire == 0 ? "Medal1" : "Medal5") + "\n", Type("show"));
    }
}
