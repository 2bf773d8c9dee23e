// The key bindings of InputKeys, saved and read back through PlayerPrefs.
using UnityEngine;
using Xunit;

public class KeyBindingTests : Fresh
{
    [Fact]
    public void Defaults_are_written_to_the_preferences()
    {
        InputKeys.Load();
        Assert.Equal(KeyCode.S, InputKeys.KeyThrottleUp);
        Assert.Equal(KeyCode.G, InputKeys.KeyGear);
        Assert.Equal((int)KeyCode.H, PlayerPrefs.GetInt("KeyVertical"));
    }

    [Fact]
    public void A_remapped_key_is_read_back_after_a_restart()
    {
        InputKeys.Load();
        InputKeys.KeyFlapsUp = KeyCode.J;
        InputKeys.KeyBrake = KeyCode.Space;
        Restart();
        Assert.Equal((int)KeyCode.J, PlayerPrefs.GetInt("KeyFlapsUp"));
        InputKeys.Load();
        Assert.Equal(KeyCode.J, InputKeys.KeyFlapsUp);
        Assert.Equal(KeyCode.Space, InputKeys.KeyBrake);
        Assert.Equal(KeyCode.X, InputKeys.KeyThrottleDown);
    }
}
