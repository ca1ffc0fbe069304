/*
 * Plays the cooking scenes end to end through the host's step lines: entering, the "show" dump,
 * hover tooltips, buying and playing a recipe, failing at zero health, pausing and the later
 * cooking scenes. Each test calls Kitchen.Enter first. That call starts Level1, copies the given
 * counts into the saved inventory and loads the scene, so cooking begins as if the fight had saved
 * those counts. Each step line passes to Host.Step: a frame count, optionally followed by a key,
 * or a command such as click, enter, exit, mouse or show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the cooking scenes do, played through the example's scenes as the host plays them.</summary>
public class CookingTests
{
    [Fact]
    public void EnteringCopiesTheSavedCountsAndAnnouncesTheFirstRecipe()
    {
        Kitchen.Enter("CookingScene", 5, 8);
        Assert.Contains("sound: cookmusic", Play.Out.ToString());
        // The saved (5, 8) are copied into the live eight-slot inventory, and the TOMATYO label
        // shows the second slot.
        Assert.Equal(new[] { 5, 8, 0, 0, 0, 0, 0, 0 }, Scenes.Inventory.inventory);
        Assert.Equal("8", Play.Get<TMPro.TextMeshProUGUI>("TOMATYO").text);
        // Only the announced recipe's button takes clicks; the others stay non-interactable.
        Assert.True(Play.Get<Button>("Recipe0").interactable);
        Assert.False(Play.Get<Button>("Recipe1").interactable);
        Assert.Equal("Recipe0", Kitchen.Bubble);
        Assert.StartsWith("Customer", Play.Get<Image>("Customer").sprite.name);
        // No tile exists until a recipe is bought.
        Assert.Null(Host.Find("Tile(Clone)"));
    }

    [Fact]
    public void ShowListsSpritesFaintGhostsAndGreyedRecipes()
    {
        Kitchen.Enter("CookingScene", 5, 8);
        Play.Steps("enter Recipe1", "show");
        string screen = Play.Out.ToString();
        // Recipe1 is marked greyed because it is not interactable, while Recipe0 is not.
        Assert.Contains("Recipe0 (0.00, 0.00)\nRecipe1 (0.00, 0.00) greyed\n", screen);
        Assert.Contains("Bubble (0.00, 0.00) Recipe0\nCustomer (0.00, 0.00) Customer", screen);
        // The first ingredient icon sits at x -20, the start of the tooltip grid.
        Assert.Contains("Icon (-20.00, 0.00) ONYO\n", screen);
        Play.Steps("exit Recipe1", "click Recipe0", "80", "show");
        screen = Play.Out.ToString();
        // After buying, lane 0's faint ghost stands at (-8, -4) with alpha 0.2.
        Assert.Contains("Tile(Clone) (-8.00, -4.00) Lane0 alpha 0.2\n", screen);
        // A falling tile's line carries no alpha, and its x is a whole lane position.
        Assert.Matches(@"Tile\(Clone\) \(-?\d\.00, -?[\d.]+\) Lane\d\n", screen);
    }

    [Fact]
    public void HoveringARecipeShowsItsIngredientsAtThePointer()
    {
        Kitchen.Enter("CookingScene");
        Play.Steps("enter Recipe1", "mouse 300 400");
        // The mouse step moves the tooltip to the pointer position.
        Assert.Equal(new Vector2(300, 400), Play.Get<RectTransform>("Tooltip").anchoredPosition);
        Assert.Equal("This salad has more calories than you'd imagine.", Play.Get<TMPro.TextMeshProUGUI>("TooltipMessage").text);
        // The tooltip has one Count label for each of Recipe1's two ingredients, although nothing
        // was saved.
        Assert.Equal(new[] { "7", "6" }, Engine.Objects.Where(g => g.name == "Count").Select(g => g.GetComponent<TMPro.TextMeshProUGUI>().text));
        Play.Steps("exit Recipe1");
        Assert.Null(Host.Find("Tooltip"));
        Assert.Null(Host.Find("Count"));
        // Clicking also removes the tooltip and its counts, with no exit event.
        Play.Steps("enter Recipe0", "click Recipe0", "1");
        Assert.Null(Host.Find("Tooltip"));
        Assert.Null(Host.Find("Count"));
    }

    [Fact]
    public void BuyingNeedsTheMeansAndTheAnnouncedRecipe()
    {
        Kitchen.Enter("CookingScene", 12, 14);
        Play.Steps("click Recipe2");
        Assert.Equal("3x", Play.Get<TMPro.TextMeshProUGUI>("HealthText").text);
        Play.Steps("click Recipe1");
        Assert.Equal("2x", Play.Get<TMPro.TextMeshProUGUI>("HealthText").text);
        // Neither click on an unannounced recipe spent anything.
        Assert.Equal(new[] { 12, 14 }, Scenes.Inventory.inventory.Take(2));
        Play.Steps("click Recipe0");
        // Buying Recipe0 spends 5 and 8: 12 - 5 = 7 and 14 - 8 = 6.
        Assert.Equal(new[] { 7, 6 }, Scenes.Inventory.inventory.Take(2));
        Assert.Equal("6", Play.Get<TMPro.TextMeshProUGUI>("TOMATYO").text);
        Assert.Null(Host.Find("Recipe0"));
        // Five tile clones are active right after buying, while Kitchen.Tiles, which drops the
        // faint ones, finds a single tile after 80 frames.
        Assert.Equal(5, Engine.Objects.Count(g => g.name == "Tile(Clone)" && g.activeInHierarchy));
        Play.Steps("80");
        Assert.Single(Kitchen.Tiles);
    }

    [Fact]
    public void CookingTheStageHitsEveryTileThenNextLeadsToTheNextLevel()
    {
        Kitchen.Enter("CookingScene", 12, 14);
        Play.Steps("click Recipe0");
        // Playing every tile of Recipe0 takes between 850 and 900 frames, and the next recipe is
        // announced only after that.
        Kitchen.PlayLanes(850);
        Assert.Equal("Recipe0", Kitchen.Bubble);
        Kitchen.PlayLanes(50);
        Assert.Equal("Recipe1", Kitchen.Bubble);
        Assert.True(Play.Get<Button>("Recipe1").interactable);
        Play.Steps("click Recipe1");
        Kitchen.PlayLanes(900);
        // Hitting every tile of both recipes leaves health at 3 and no falling tile.
        Assert.Equal(3, Level.Health);
        Assert.Empty(Kitchen.Tiles);
        Play.Steps("click Next", "1");
        // Next, pressed after the stage, loads Level2.
        Assert.Equal("Level2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ZeroHealthStopsCookingShowsFailedAndMovesOn()
    {
        Kitchen.Enter("CookingScene", 12, 14);
        Level.Player.GetComponent<Health>().CurrentHealth = 1;
        Play.Steps("click Recipe0", "80");
        GameObject tile = Kitchen.Tiles.Single();
        // The key is the lane number plus one, so lane 0 is key "1". Pressed this early, far above
        // the ghost, it costs the last health.
        Play.Steps($"1 {(int)Kitchen.Lane(tile) + 1}");
        Assert.Equal(0, Level.Health);
        Vector3 stopped = tile.transform.position;
        Play.Steps("25");
        Assert.NotNull(Host.Find("Failed"));
        Assert.Equal("Recipe1", Kitchen.Bubble);
        Assert.NotNull(Host.Find("Recipe1"));
        // At zero health the tile stops where it was, Failed is shown and the next recipe is
        // announced.
        Assert.Equal(stopped, tile.transform.position);
        // The stopped tile no longer counts as a falling one.
        Assert.Empty(Kitchen.Tiles);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Kitchen.Enter("CookingScene");
        // "1 escape" plays one frame with Escape pressed.
        Play.Steps("1 escape");
        Assert.True(Play.Get<Canvas>("PauseCanvas").enabled);
        Assert.Equal(0, Time.timeScale);
        // A second Escape unpauses and restores the time scale.
        Play.Steps("1", "1 escape");
        Assert.False(Play.Get<Canvas>("PauseCanvas").enabled);
        Assert.Equal(1, Time.timeScale);
        // The Resume button unpauses as well.
        Play.Steps("1", "1 escape", "click Resume");
        Assert.False(Play.Get<Canvas>("PauseCanvas").enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LaterScenesServeLaterStages()
    {
        Kitchen.Enter("CookingScene2", 2, 1, 9, 8, 6);
        // CookingScene2 starts at stage 1, so Recipe2 is announced first.
        Assert.Equal("Recipe2", Kitchen.Bubble);
        Play.Steps("click Recipe2");
        // Recipe2 costs exactly the saved 2, 1, 9, 8, 6, so buying it empties the inventory.
        Assert.Equal(new int[8], Scenes.Inventory.inventory);
        Kitchen.Enter("CookingScene3");
        // CookingScene3 starts at stage 2, with Recipe4.
        Assert.Equal("Recipe4", Kitchen.Bubble);
    }
}
