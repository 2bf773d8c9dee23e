// PlayBox records: kept in PlayerPrefs per box, lower is better, no result is not a record.
using System.Linq;
using Xunit;

public class PlayBoxTests : Fresh
{
    [Fact]
    public void Records_are_saved_and_read_back_after_a_restart()
    {
        PlayBox.LoadPlayBoxes();
        PlayBox box = PlayBox.PlayBoxes.First(b => b.ID == "0104");
        Assert.Equal("m", box.formatUnit());
        Assert.EndsWith(": -", box.GetRecord());

        box.SaveScore(0f);
        Assert.EndsWith(": -", box.GetRecord());
        box.SaveScore(120.5f);
        box.SaveScore(300f);
        Restart();
        PlayBox.LoadPlayBoxes();
        Assert.EndsWith(": 120.50 m", PlayBox.PlayBoxes.First(b => b.ID == "0104").GetRecord());
        Assert.EndsWith(": -", PlayBox.PlayBoxes.First(b => b.ID == "0105").GetRecord());
    }

    [Fact]
    public void The_catalogue_names_a_scene_and_level_for_every_box_the_menus_use()
    {
        PlayBox.LoadPlayBoxes();
        foreach (string id in new[] { "0101", "0106", "0201", "0206", "0601", "0604", "9902" })
        {
            PlayBox box = PlayBox.PlayBoxes.Single(b => b.ID == id);
            Assert.StartsWith("scene", box.sceneName);
            Assert.StartsWith("Level_", box.levelName);
        }
    }
}
