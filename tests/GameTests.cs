/*
 * Drives the game through Scene.Play and checks its status lines. In the words, "+Key" or "-Key"
 * marks a key pressed or released on the next frame, and a number runs that many frames and then
 * adds one line giving the pause state, the player's y, collider height, sprite name and the x of
 * each hazard-layer object. Every call builds a new scene.
 */
using System.Linq;
using Xunit;

// Each test plays words through the example, as the program does.
public class GameTests
{
    /// <summary>
    /// The output ends in '\n', so the split leaves an empty last element, and lines[i] is the
    /// status after the (i+1)th number word.
    /// </summary>
    private static string[] Play(string words) => Scene.Play(words).Split('\n');

    [Fact]
    public void WaitsForAKey()
    {
        // y 0.50 is the ground's top at 0 plus half the player's height of 1.
        Assert.Equal("paused=True y=0.50 height=1 sprite=run1 hazards=", Play("300")[0]);
        foreach (string key in new[] { "DownArrow", "Space", "UpArrow" })
        {
            Assert.StartsWith("paused=False", Play($"+{key} 1")[0]);
        }
    }

    [Fact]
    public void TossesHazardsThatScrollLeftAndLeave()
    {
        // The jump at frame 161 clears the first two hazards, the next one the two after.
        string[] lines = Play("+DownArrow 1 -DownArrow 85 60 15 +Space 168 +Space 91 2");
        Assert.EndsWith("=7.92", lines[1]);
        Assert.EndsWith("=2.92", lines[2]);
        Assert.EndsWith("=-19.92,-12.92,-5.92,1.08", lines[5]);
        Assert.EndsWith("=-13.08,-6.08,0.92,7.92", lines[6]);
    }

    [Fact]
    public void JumpsOnlyFromTheGround()
    {
        foreach (string key in new[] { "Space", "UpArrow" })
        {
            string[] lines = Play($"+{key} 1 30 +Space 95");
            Assert.Contains("y=4.23 height=1 sprite=jump", lines[1]);
            Assert.Contains("y=0.50 height=1 sprite=run", lines[2]);
        }
    }

    [Fact]
    public void DucksOnTheGroundOnly()
    {
        string[] lines = Play("+DownArrow 1 10 -DownArrow 1 20 +UpArrow 1 10 +DownArrow 1 -DownArrow 1");
        Assert.Contains("y=0.30 height=0.6 sprite=duck1", lines[0]);
        Assert.Contains("y=0.30 height=0.6 sprite=duck2", lines[1]);
        Assert.Contains("y=0.70 height=1 sprite=jump", lines[2]);
        Assert.Contains("y=1.98 height=1 sprite=jump", lines[7]);
    }

    [Fact]
    public void FallsFastOnDownInTheAir()
    {
        Assert.Contains("y=0.50 height=1 sprite=run1", Play("+UpArrow 1 10 +DownArrow 20")[2]);
        Assert.Contains("y=4.23 height=1 sprite=jump", Play("+UpArrow 1 10 20")[2]);
    }

    [Fact]
    public void EndsTheRunOnAHitAndRestartsOnAKey()
    {
        string[] lines = Play("+DownArrow 1 -DownArrow 200 60 +UpArrow 1 150");
        Assert.Equal("paused=True y=0.50 height=1 sprite=dead hazards=0.75,7.75", lines[1]);
        // Engine.Frame sets deltaTime to timeScale / 60, which is 0 while paused, and the 60
        // frames after the hit must leave the line unchanged.
        Assert.Equal(lines[1], lines[2]);
        Assert.Equal("paused=False y=0.50 height=1 sprite=run1 hazards=2.25", lines[4]);
    }

    [Fact]
    public void SwapsLegsEveryEighthOfASecond()
    {
        string[] lines = Play("+DownArrow 1 -DownArrow 37 1 6 1");
        // Split('=')[4] starts at the sprite name, and [..4] cuts "run1 hazards..." down to
        // "run1".
        Assert.Equal(new[] { "run1", "run2", "run2", "run1" }, lines[1..5].Select(l => l.Split('=')[4][..4]));
    }
}
