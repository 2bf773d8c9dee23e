// The ad-frequency rules of Repetitions: "minutes:count" stages kept in PlayerPrefs under a tag.
using System;
using UnityEngine;
using Xunit;

public class AdLimitsTests : Fresh
{
    /// <summary>
    /// Each case pairs a stage string with whether ValidateData accepts it. A fractional minute
    /// value and a count of -1 pass. A stage with no colon, a non-numeric count, a non-numeric
    /// minute value or an empty string fails.
    /// </summary>
    [Theory]
    [InlineData("60:2;1440:-1", true)]
    [InlineData("0.5:3", true)]
    [InlineData("60", false)]
    [InlineData("60:x", false)]
    [InlineData("abc:2;5:1", false)]
    [InlineData("", false)]
    public void Validates_minutes_and_counts(string data, bool valid)
    {
        Assert.Equal(valid, Repetitions.ValidateData("tag", data));
    }

    [Fact]
    public void Counts_through_the_stages_and_stops_after_the_last()
    {
        // Both stages have a zero-minute interval: the first allows 2 repetitions and the second
        // 1. After two increments the second stage still allows one more, and after the third the
        // total of 3 has used up both stages.
        var r = new Repetitions("ads", "0:2;0:1");
        Assert.True(r.CanRepeat());
        r.IncreaseRepetition();
        r.IncreaseRepetition();
        Assert.True(r.CanRepeat());
        r.IncreaseRepetition();
        Assert.False(r.CanRepeat());

        // After Restart the count of 3 is read back from the key made of the tag and a suffix. A
        // new instance with the same stages is still used up, while adding a -1 stage allows more.
        Restart();
        Assert.Equal(3, PlayerPrefs.GetInt("ads_repetition_count"));
        Assert.False(new Repetitions("ads", "0:2;0:1").CanRepeat());
        Assert.True(new Repetitions("ads", "0:2;0:1;0:-1").CanRepeat());
    }

    [Fact]
    public void Allows_only_after_the_interval_since_the_last_time()
    {
        // With no last-repetition time stored, a 60-minute stage refuses at once.
        Assert.False(new Repetitions("inter", "60:-1").CanRepeat());

        // The stored ticks are 61 minutes old, just past the 60-minute interval. The increment
        // stores a new time and shuts the window again.
        PlayerPrefs.SetString("inter_last_repetition_date", DateTime.Now.AddMinutes(-61).Ticks.ToString());
        var r = new Repetitions("inter", "60:-1");
        Assert.True(r.CanRepeat());
        r.IncreaseRepetition();
        Assert.False(r.CanRepeat());
    }

    [Fact]
    public void Invalid_data_never_allows()
    {
        Assert.False(new Repetitions("bad", "60:x").CanRepeat());
        Assert.False(new Repetitions("empty", "").CanRepeat());
    }
}
