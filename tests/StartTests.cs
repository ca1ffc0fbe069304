/*
 * Smoke test: fifty frames holding d take the player and the hidden sword to x 5 while fight music
 * plays.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void HoldingDMovesThePlayerRightToMusic()
    {
        Play.Start("Level1", "50 d", "show");
        Assert.Contains("sound: fightmusic", Play.Out.ToString());
        Assert.Contains("scene Level1, time scale 1\nPlayer (5.00, 0.00)\nSword (5.00, 0.00) alpha 0\n", Play.Out.ToString());
    }
}
