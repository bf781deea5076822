using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void KeyUnlocksTheDoorWhichThenSwingsOpenAndShut()
    {
        Play(0);
        Run("walk 0 1 4.5", "look 0 1 6", "wait 0.02");
        Assert.Equal("Locked", Text("Interactive Text"));
        Run("click Raycast.OnUseClicked", "wait 1.1");
        Assert.Equal(0f, Find("Door").transform.eulerAngles.y, 1);
        Assert.DoesNotContain("door unlock", Output);

        Run("walk 0 1 1.5", "look 0 1 3", "wait 0.02");
        Assert.Equal("Gold Key", Text("Interactive Text"));
        Run("click Raycast.OnUseClicked");
        Assert.Null(Find("Key"));
        Assert.NotNull(Find("Slot 1"));
        Assert.Null(Find("Slot 2"));

        Run("walk 0 1 4.5", "look 0 1 6", "click Raycast.OnUseClicked", "click Raycast.OnUseClicked", "wait 0.5");
        Assert.Contains("[audio] door unlock", Output);
        Assert.Equal(315f, Find("Door").transform.eulerAngles.y, 0);
        Run("wait 0.6");
        Assert.Equal(270f, Find("Door").transform.eulerAngles.y, 1);
        Assert.Equal("Close", Text("Interactive Text"));
        Run("click Raycast.OnUseClicked", "wait 1.1");
        Assert.Equal(0f, Find("Door").transform.eulerAngles.y, 1);
    }
}
