/*
 * Checks the cooking rules: recipe costs and their spending, the lane key's hit window around a
 * tile's ghost, the seeded recipe timeline, the two-recipe stage queue and the tooltip's
 * ingredient grid. Most tests start with Kitchen.Enter, which plays Level1 and loads the cooking
 * scene with the given saved counts, so they rely on the same static engine state as the scene
 * tests.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>The rules cooking rests on.</summary>
public class CookingRuleTests
{
    [Fact]
    public void AffordingChecksEachCostSlotAndSpendingPaysIt()
    {
        Kitchen.Enter("CookingScene", 5, 8);
        var serve = Play.Get<ServeInventory>("ServeInventory");
        Assert.True(serve.CanAfford(new int[0]));
        Assert.True(serve.CanAfford(new[] { 5, 8 }));
        Assert.False(serve.CanAfford(new[] { 5, 9 }));
        // After entering with (5, 8) the third slot holds 0, so a cost of 1 there fails even
        // though the first two slots cost nothing.
        Assert.False(serve.CanAfford(new[] { 0, 0, 1 }));
        // Recipe 0 costs exactly 5 and 8: buying it empties both slots, and by index it is no
        // longer affordable.
        serve.BuyRecipe(0);
        Assert.Equal(new[] { 0, 0 }, Scenes.Inventory.inventory.Take(2));
        Assert.False(serve.CanAfford(0));
    }

    [Fact]
    public void KeyHitsOnlyWithinAQuarterOfTheGhost()
    {
        CookingGamemodeManager manager = Kitchen.Enter("CookingScene", 5, 8);
        Play.Steps("click Recipe0", "80");
        GameObject tile = Kitchen.Tiles.Single();
        KeyPressId lane = Kitchen.Lane(tile);
        tile.transform.position = new Vector3(tile.transform.position.x, -4 + 0.25f);
        manager.KeyPressed(lane);
        Assert.Equal(2, Level.Health);
        // 0.26 below the ghost line at y = -4 is outside the window: the press neither removes the
        // tile nor changes health.
        tile.transform.position = new Vector3(tile.transform.position.x, -4 - 0.26f);
        manager.KeyPressed(lane);
        Assert.Equal(2, Level.Health);
        Assert.True(tile);
        // 0.24 below is inside: the tile is gone after one more frame and health is unchanged.
        tile.transform.position = new Vector3(tile.transform.position.x, -4 - 0.24f);
        manager.KeyPressed(lane);
        Play.Steps("1");
        Assert.False(tile);
        Assert.Equal(2, Level.Health);
        // With no tile left in the lane, a press costs one health.
        manager.KeyPressed(lane);
        Assert.Equal(1, Level.Health);
    }

    [Fact]
    public void RecipeTimelineIsSeededAndSpacedBySpawnSpeed()
    {
        var first = new Recipe2();
        var again = new Recipe2();
        Assert.Equal(20, first.recipeData.Count);
        Assert.Equal(first.recipeData.Select(d => d.key), again.recipeData.Select(d => d.key));
        // Spawn times step by 0.8 from 0.5, so entry 3 spawns at 0.5 + 3 × 0.8 = 2.9.
        Assert.All(first.recipeData.Select((d, i) => (d, i)), x => Assert.Equal(0.5f + x.i * 0.8f, x.d.spawnTime, 4));
        Assert.Equal(5, first.recipeData.Select(d => d.key).Distinct().Count());
        // setupRecipe appends a second run of 20 entries.
        first.setupRecipe();
        Assert.Equal(40, first.recipeData.Count);
    }

    [Fact]
    public void RecipeQueueHoldsTwoRecipesAStage()
    {
        // Stage n gives recipes 2n and 2n + 1, and stage 3 gives null.
        Assert.Equal(new[] { 0, 1 }, RecipeQueue.getQueueForStage(0));
        Assert.Equal(new[] { 2, 3 }, RecipeQueue.getQueueForStage(1));
        Assert.Equal(new[] { 4, 5 }, RecipeQueue.getQueueForStage(2));
        Assert.Null(RecipeQueue.getQueueForStage(3));
    }

    [Fact]
    public void TooltipLaysFourContainersARowFromMinusTwenty()
    {
        Kitchen.Enter("CookingScene");
        Play.Steps("enter Recipe5");
        // Recipe5's seven containers fill one row of four spaced 40 apart from x -20, then put
        // three more 50 lower.
        Assert.Equal(new[] { (-20f, 0f), (20f, 0f), (60f, 0f), (100f, 0f), (-20f, -50f), (20f, -50f), (60f, -50f) },
            Engine.Objects.Where(g => g.name == "IngredientContainer(Clone)").Select(g => (g.transform.localPosition.x, g.transform.localPosition.y)));
    }
}
