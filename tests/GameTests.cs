using Xunit;

// Each test plays words through the example, as the program does.
public class GameTests
{
    private static string[] Play(string words) => Scene.Play(words).Split('\n');

    [Fact]
    public void WaitsForAKey()
    {
        Assert.Equal("paused=True y=0.50 height=1 sprite=run1 hazards=", Play("300")[0]);
        foreach (string key in new[] { "DownArrow", "Space", "UpArrow" })
        {
            Assert.StartsWith("paused=False", Play($"+{key} 1")[0]);
        }
    }
}
