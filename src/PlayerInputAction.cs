/*
 * Defines two maps of input actions, one for fighting and one for serving, each action pairing key
 * names with Vector2 values. Enable and Disable switch all four actions at once.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, in the shape Unity's Input System generates from the action asset.
/// </summary>
public class PlayerInputAction
{
    public PlayerActions Player { get; } = new PlayerActions();
    public PlayerServingActions PlayerServing { get; } = new PlayerServingActions();

    public class PlayerActions
    {
        /// <summary>
        /// The WASD keys and the arrow keys both give unit directions, so either set steers the
        /// player.
        /// </summary>
        public InputAction Movement { get; } = new InputAction("Movement")
            .With("w", Vector2.up).With("s", Vector2.down).With("a", Vector2.left).With("d", Vector2.right)
            .With("up", Vector2.up).With("down", Vector2.down).With("left", Vector2.left).With("right", Vector2.right);
        /// <summary>
        /// The attack value does not matter; only the press counts.
        /// </summary>
        public InputAction Attack { get; } = new InputAction("Attack").With("space", Vector2.right);
    }

    public class PlayerServingActions
    {
        /// <summary>
        /// The menu value does not matter; only the press counts.
        /// </summary>
        public InputAction Menu { get; } = new InputAction("Menu").With("escape", Vector2.right);
        // Each lane key's value is its lane, 0 to 4.
        public InputAction ActionKeys { get; } = new InputAction("ActionKeys")
            .With("1", new Vector2(0, 0)).With("2", new Vector2(1, 0)).With("3", new Vector2(2, 0))
            .With("4", new Vector2(3, 0)).With("5", new Vector2(4, 0));
    }

    public void Enable()
    {
        foreach (InputAction action in Actions()) action.Enable();
    }

    public void Disable()
    {
        foreach (InputAction action in Actions()) action.Disable();
    }

    private InputAction[] Actions()
    {
        // This array lists all four actions. An action added to a map but left out of this list
        // would never be enabled or disabled.
        return new[] { Player.Movement, Player.Attack, PlayerServing.Menu, PlayerServing.ActionKeys };
    }
}
