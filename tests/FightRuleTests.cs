/*
 * Checks the fight rules: health with invincibility, the direction helpers, off-camera spawn
 * points, the event asset's listener registration and the collect goal. Tests that need scene
 * objects or the captured output first call Play.Start("Level1"), which resets output and starts
 * the scene. The direction test needs neither.
 */
using System.Collections.Generic;
using System.Linq;
using CozyGameEvent;
using CozyGameEvent.Core;
using UnityEngine;
using Xunit;

/// <summary>The rules fighting rests on.</summary>
public class FightRuleTests
{
    [Fact]
    public void HealthDropsHitsWhileInvincibleAndDiesAtZeroOnEveryHit()
    {
        Play.Start("Level1");
        var health = new GameObject("Target").AddComponent<Health>();
        int hits = 0, deaths = 0;
        health.OnHit += () => hits++;
        health.OnDie += () => deaths++;
        // This turns on invincibility with a rate of 0.1.
        Scenes.Set(health, ("canBeInvincible", true), ("invincibilityRate", 0.1f));
        health.TakeDamage(1);
        // The second hit lands inside the invincibility window, so health falls only once, to 2,
        // and OnHit fires once.
        health.TakeDamage(1);
        Assert.Equal((2, 1), (health.CurrentHealth, hits));
        Play.Steps("5");
        // Five frames later the hit lands: 5 damage from 2 stops at 0 and OnDie fires.
        health.TakeDamage(5);
        Assert.Equal((0, 1), (health.CurrentHealth, deaths));
        Play.Steps("5");
        // A hit at 0 keeps health at 0 but fires OnDie again.
        health.TakeDamage(1);
        Assert.Equal((0, 2), (health.CurrentHealth, deaths));
        var bare = new GameObject("Bare").AddComponent<Health>();
        bare.OnDie += () => deaths++;
        // A Health left at its defaults dies from 3 damage.
        bare.TakeDamage(3);
        Assert.Equal(3, deaths);
    }

    [Fact]
    public void DirectionsFromMovementAndBack()
    {
        // These are the directions the helper gives for these vectors, including the small ones
        // near 0.05.
        Assert.Equal(EDirection.Right, new Vector2(0.5f, 0.9f).GetDirectionFromMovementVector());
        Assert.Equal(EDirection.Left, new Vector2(-0.06f, -1).GetDirectionFromMovementVector());
        Assert.Equal(EDirection.Up, new Vector2(0.05f, 0.06f).GetDirectionFromMovementVector());
        Assert.Equal(EDirection.Down, new Vector2(0.04f, 0.04f).GetDirectionFromMovementVector());
        Assert.Equal(Vector2.left, EDirection.Left.GetVectorFromDir());
        Assert.Equal(Vector2.zero, EDirection.None.GetVectorFromDir());
        // None rotates like Right, to 0 degrees, and Left is 180.
        Assert.Equal(new[] { 90f, -90f, 180f, 0f, 0f }, new[] { EDirection.Up, EDirection.Down, EDirection.Left, EDirection.Right, EDirection.None }
            .Select(d => (float)System.Math.Round(DirectionUtils.GetRotationFromDirection(d))));
    }

    [Fact]
    public void SpawnPointsLieOnAllFourSidesPastTheView()
    {
        Play.Start("Level1");
        var strategy = new SpawnStrategy_OutsideOfCam();
        // A camera of half-height 5 at 16:9 is 5 × 16 / 9 ≈ 8.89 half-wide, and 3 past the view
        // gives sizeX ≈ 11.89 and sizeY = 8.
        float sizeX = 5 * 16f / 9 + 3, sizeY = 8;
        var sides = new HashSet<string>();
        for (int i = 0; i < 200; i++)
        {
            Vector3 p = strategy.GetSpawnPoint();
            Assert.Equal(0, p.z);
            // A point at |y| = 8 lies on the top or bottom side with x inside; any other point
            // must sit at |x| = sizeX.
            if (System.Math.Abs(System.Math.Abs(p.y) - sizeY) < 1e-4) { Assert.InRange(p.x, -sizeX, sizeX); sides.Add(p.y > 0 ? "up" : "down"); }
            else { Assert.Equal(sizeX, System.Math.Abs(p.x), 3); Assert.InRange(p.y, -sizeY, sizeY); sides.Add(p.x > 0 ? "right" : "left"); }
        }
        // 200 draws reach all four sides.
        Assert.Equal(4, sides.Count);
    }

    [Fact]
    public void EventAssetHoldsEachEnabledListenerOnce()
    {
        Play.Start("Level1");
        var asset = ScriptableObject.CreateInstance<GameEvent_SO>();
        var received = new List<object>();
        var listener = new GameObject("Listener").AddComponent<EventListeners>();
        listener.Event = asset;
        listener.Response = new CustomGameEvent();
        listener.Response.AddListener((sender, data) => received.Add(data));
        listener.enabled = false;
        // Disabling then enabling goes through the listener's own enable path. Registering it
        // explicitly after that must not add a second entry, since 1 arrives only once.
        listener.enabled = true;
        asset.RegisterListener(listener);
        asset.Raise(null, 1);
        listener.enabled = false;
        // Once the listener is disabled, 2 is not delivered.
        asset.Raise(null, 2);
        asset.UnregisterListener(listener);
        Assert.Equal(new object[] { 1 }, received);
    }

    [Fact]
    public void GoalNeedsEverySlot()
    {
        Play.Start("Level1", "1");
        var goal = Play.Get<LevelCollectGoal>("LevelCollectGoal");
        int[] need = Scenes.Goal(0);
        // Each pass leaves one slot a single unit short and puts 5 extra in the other; the surplus
        // never makes up the shortfall.
        for (int short1 = 0; short1 < 2; short1++)
        {
            need.CopyTo(Scenes.Inventory.inventory, 0);
            Scenes.Inventory.inventory[short1]--;
            Scenes.Inventory.inventory[1 - short1] += 5;
            goal.CheckGoal(null, null);
            Assert.Null(Host.Find("WinCanvas"));
        }
        need.CopyTo(Scenes.Inventory.inventory, 0);
        // With exactly the goal counts, time stops and WinCanvas appears.
        goal.CheckGoal(null, null);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Host.Find("WinCanvas"));
    }
}
