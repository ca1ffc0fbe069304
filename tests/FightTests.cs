/*
 * Plays the fight level end to end, each test started with Play.Start("Level1") and driven by step
 * lines of frames and held keys. The tests cover movement and facing, the sword attack, killing
 * and spawning enemies, contact damage and its feedback, winning, dying, pausing, the timer, music
 * and the debug damage circle. Level.Enemy moves the first live enemy to a chosen spot, so sword
 * reach and contact are set by position. Sounds are checked as "sound: name" lines on the captured
 * output, and logs on Out or Err.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the fight level does, played through the example's Level1 as the host plays it.</summary>
public class FightTests
{
    [Fact]
    public void MovingFacesTheWayMovedAndStaysInView()
    {
        Play.Start("Level1", "10 a");
        // Ten frames of a move the player one unit left.
        Assert.Equal(-1f, Level.Player.transform.position.x, 3);
        Assert.Equal(-1f, Level.Player.GetComponent<Animator>().GetFloat("Horizontal"));
        // Facing left turns the sword to 180 degrees, the rotation for Left.
        Assert.Equal(180f, Play.Get<PlayerAttack>("Sword").transform.eulerAngles.z, 3);
        Play.Steps("300 up");
        // 300 frames of up stop at y 5, the view's half-height, and the Horizontal parameter
        // returns to 0.
        Assert.Equal(5f, Level.Player.transform.position.y, 3);
        Assert.Equal(0f, Level.Player.GetComponent<Animator>().GetFloat("Horizontal"));
    }

    [Fact]
    public void AttackFlashesTheSwordHoldsThePlayerAndWaitsForTheClip()
    {
        Play.Start("Level1", "1");
        Level.Enemy(1.2f, 0);
        Play.Steps("1 space");
        // An enemy at 1.2 is in reach, and the attack shows the sword at full alpha.
        Assert.Equal(1f, Play.Get<SpriteRenderer>("Sword").color.a);
        Play.Steps("10 d", "1 space", "9 d");
        Assert.Equal(0f, Play.Get<SpriteRenderer>("Sword").color.a, 3);
        // Through the 20 frames after the first attack, holding d does not move the player, and
        // the second space gives no second Dash sound.
        Assert.Equal(0f, Level.Player.transform.position.x);
        Assert.Single(Play.Out.ToString().Split('\n'), l => l == "sound: Dash");
        Play.Steps("2 d");
        // Two frames more and movement resumes.
        Assert.True(Level.Player.transform.position.x > 0);
    }

    [Fact]
    public void KilledEnemyLeavesItsVfxAndCountsItsVegetable()
    {
        Play.Start("Level1", "1");
        GameObject enemy = Level.Enemy(1.2f, 0);
        Play.Steps("3 space");
        // == is used because a destroyed Unity object compares equal to null, while Assert.Null
        // would see the object.
        Assert.True(enemy == null);
        Assert.Matches("sound: (squirt|Ohnyo)", Play.Out.ToString());
        // The counter label named after the killed enemy's vegetable shows 1.
        Assert.Equal("1", Level.Counter(enemy));
        Assert.NotNull(Host.Find("VFX(Clone)"));
        Play.Steps("51");
        // The VFX clone is gone within 51 frames.
        Assert.Null(Host.Find("VFX(Clone)"));
    }

    [Fact]
    public void EnemiesSpawnOutsideTheViewUnderTheirParentAndChase()
    {
        Play.Start("Level1", "1");
        GameObject enemy = Engine.Objects.First(g => g.tag == "Enemy");
        Vector3 spawn = enemy.transform.position;
        // The half-width at 16:9 is about 8.89 and the half-height is 5, so the spawn lies beyond
        // one of them.
        Assert.True(System.Math.Abs(spawn.x) > 8.9f || System.Math.Abs(spawn.y) > 5);
        Play.Steps("5");
        Assert.True(Vector3.Distance(enemy.transform.position, Vector3.zero) < Vector3.Distance(spawn, Vector3.zero));
        // An enemy that spawned on the left has its x scale flipped to -1.
        Assert.Equal(spawn.x < 0 ? -1 : 1, enemy.transform.localScale.x);
        Transform parent = Host.Find("SpawnedObjects").transform;
        Assert.Same(parent, enemy.transform.parent);
        for (int i = 0; i < 30; i++)
        {
            Play.Steps("50");
            // Checked every 50 frames across 1500, the spawn parent never holds more than 4
            // enemies and holds exactly 4 at the end.
            Assert.True(parent.childCount <= 4);
        }
        Assert.Equal(4, parent.childCount);
    }

    [Fact]
    public void EnemyTouchCostsOneHealthThenTheHitFeedbackPlays()
    {
        Play.Start("Level1", "1");
        Level.Enemy(0.5f, 0);
        Play.Steps("1");
        Assert.Equal(2, Level.Health);
        Assert.Equal(Color.red.g, Level.Player.GetComponent<SpriteRenderer>().color.g);
        // Contact costs one health, tints the player red and stops time.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("sound: grunt", Play.Out.ToString());
        Play.Steps("3");
        // Three frames later time runs again and the camera is shaken off its rest position.
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(new Vector3(0, 0, -10), Host.Find("Main Camera").transform.position);
        Play.Steps("40");
        Assert.Equal(2, Level.Health);
        // 40 frames more bring the camera back to (0, 0, -10) and the colour to normal, and health
        // stays at 2.
        Assert.Equal(new Vector3(0, 0, -10), Host.Find("Main Camera").transform.position);
        Assert.Equal(1f, Level.Player.GetComponent<SpriteRenderer>().color.g, 3);
    }

    [Fact]
    public void MeetingTheGoalSavesTheCountsAndNextLeadsToCooking()
    {
        Play.Start("Level1", "1");
        GameObject enemy = Level.Enemy(1.2f, 0);
        // The enemy's name, without "(Clone)", parses to its EVegetebyo slot.
        int slot = (int)System.Enum.Parse<EVegetebyo>(enemy.name.Replace("(Clone)", ""));
        int[] goal = Scenes.Goal(0);
        goal.CopyTo(Scenes.Inventory.inventory, 0);
        // One unit short in the killed enemy's slot, so the kill completes the goal.
        Scenes.Inventory.inventory[slot]--;
        Play.Steps("3 space");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Host.Find("WinCanvas"));
        // On winning, the live counts are saved to InventoryData.
        Assert.Equal(goal, Scenes.InventoryData.inventory);
        Play.Steps("click Quit");
        Assert.True(Host.Quit);
        Play.Steps("click Next", "1");
        Assert.Equal("CookingScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Next loads CookingScene and restores the time scale.
        Assert.Equal(1, Time.timeScale);
        // DebugNext skips straight to CookingScene.
        Play.Start("Level1", "1", "click DebugNext");
        Assert.Equal("CookingScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DyingLogsAndClearsTheCollectedCounts()
    {
        Play.Start("Level1", "1");
        Scenes.Inventory.inventory[0] = 4;
        Level.Player.GetComponent<Health>().CurrentHealth = 1;
        Level.Enemy(0.5f, 0);
        Play.Steps("1");
        Assert.Contains("Player died! Onyo!", Play.Out.ToString());
        // Dying clears every slot of the live inventory.
        Assert.Equal(new int[8], Scenes.Inventory.inventory);
    }

    [Fact]
    public void PauseStopsTimeUntilResumeAndExitEndsTheGame()
    {
        Play.Start("Level1", "10", "click Pause");
        Assert.True(Play.Get<Canvas>("PauseCanvas").enabled);
        Vector3 enemy = Level.Enemy(5, 0).transform.position;
        string timer = Play.Get<TMPro.TextMeshProUGUI>("Timer").text;
        Play.Steps("100 d");
        Assert.Equal(0, Time.timeScale);
        // While paused, neither the enemy, the player holding d nor the timer changes over 100
        // frames.
        Assert.Equal(enemy, Level.Enemy(5, 0).transform.position);
        Assert.Equal(Vector3.zero, Level.Player.transform.position);
        Assert.Equal(timer, Play.Get<TMPro.TextMeshProUGUI>("Timer").text);
        Play.Steps("click Resume", "5 d");
        Assert.False(Play.Get<Canvas>("PauseCanvas").enabled);
        // After Resume, five frames of d move the player right.
        Assert.True(Level.Player.transform.position.x > 0);
        Play.Steps("click Exit");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void TimerCountsDownInWholeSeconds()
    {
        Play.Start("Level1", "10");
        Assert.Equal("120", Play.Get<TMPro.TextMeshProUGUI>("Timer").text);
        Play.Steps("40");
        // The timer shows whole seconds, 120 and then 119 forty frames later.
        Assert.Equal("119", Play.Get<TMPro.TextMeshProUGUI>("Timer").text);
    }

    [Fact]
    public void FightMusicStartsAndWawSoundsWithinTenToTwentyFiveSeconds()
    {
        Play.Start("Level1", "1");
        Assert.Contains("sound: fightmusic", Play.Out.ToString());
        Play.Steps("499");
        // No waw sound plays in the first 500 frames, and one has played by frame 2000.
        Assert.DoesNotContain("sound: waw", Play.Out.ToString());
        Play.Steps("1500");
        Assert.Contains("sound: waw", Play.Out.ToString());
    }

    [Fact]
    public void Level1StartsANewGame()
    {
        Play.Start("CookingScene", "1");
        Scenes.Inventory.inventory[2] = 3;
        Scenes.InventoryData.inventory[2] = 3;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level1");
        Play.Steps("1");
        // Loading Level1 zeroes both the live and the saved counts and every vegetable label, even
        // after cooking had set them.
        Assert.Equal(new int[8], Scenes.Inventory.inventory);
        Assert.Equal(new int[8], Scenes.InventoryData.inventory);
        Assert.All(Enumerable.Range(0, 8), i => Assert.Equal("0", Play.Get<TMPro.TextMeshProUGUI>(((EVegetebyo)i).ToString()).text));
    }

    [Fact]
    public void DebugDamageCircleHurts()
    {
        Play.Start("Level1", "1");
        // The point (6, -3) lies in the debug damage circle, so one frame there costs one health
        // and writes a message to the error stream.
        Level.Player.transform.position = new Vector3(6, -3);
        Play.Steps("1");
        Assert.Equal(2, Level.Health);
        Assert.Contains("Damaging Circle!", Play.Err.ToString());
    }
}
