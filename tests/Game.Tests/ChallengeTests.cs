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
        Assert.True(Level.ActiveLevel.NewRecord);
        Type("seconds 4", "click Win/Home", "seconds 2");
        MenuMaster.instance.LoadViewImmediate("Profile");
        string shown = Type("seconds 1", "show");
        Assert.Contains("view: Profile", shown);
        Assert.True(shown.Contains(box.GetRecord()), shown);
    }

    [Fact]
    public void Fast_carrier_landing_scores_its_time_and_a_crash_saves_nothing()
    {
        Play("0102");
        UntilStep(1, 60);
        A.AnimLandingGear(true);
        Type("seconds 4.5");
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
