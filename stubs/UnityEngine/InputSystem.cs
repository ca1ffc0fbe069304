// Stand-in for Unity's Input System: a keyboard whose keys the host holds, and actions bound to its keys.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class Keyboard
    {
        private HashSet<string> _held = new HashSet<string>();
        private HashSet<string> _pressed = new HashSet<string>();
        private int _pressFrame;

        public static Keyboard current { get; } = new Keyboard();

        /// <summary>Holds these keys from the next frame on; a key held before does not go down again.</summary>
        public void Hold(IEnumerable<string> keys)
        {
            var now = new HashSet<string>(keys);
            _pressed = new HashSet<string>(now.Except(_held));
            _held = now;
            _pressFrame = Time.frameCount + 1;
        }

        internal bool IsHeld(string key) => _held.Contains(key);
        internal bool WentDown(string key) => _pressed.Contains(key) && Time.frameCount == _pressFrame;
    }

    public class InputAction
    {
        private readonly List<(string key, Vector2 value)> _bindings = new List<(string, Vector2)>();
        private bool _enabled;

        public InputAction(string name) { }

        /// <summary>Binds a key; the action reads this value while the key is held.</summary>
        public InputAction With(string key, Vector2 value)
        {
            _bindings.Add((key, value));
            return this;
        }

        public void Enable() => _enabled = true;
        public void Disable() => _enabled = false;

        /// <summary>True in the frame that a bound key went down.</summary>
        public bool triggered => _enabled && _bindings.Any(b => Keyboard.current.WentDown(b.key));

        /// <summary>A Vector2 is the sum of the held keys' values, at most length 1; a float is the value of the key just pressed, else of one held.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            var held = _bindings.Where(b => _enabled && Keyboard.current.IsHeld(b.key)).ToList();
            if (typeof(TValue) == typeof(Vector2))
            {
                Vector2 sum = held.Aggregate(Vector2.zero, (s, b) => s + b.value);
                return (TValue)(object)(sum.magnitude > 1 ? sum.normalized : sum);
            }
            var pick = held.OrderBy(b => Keyboard.current.WentDown(b.key) ? 0 : 1).Select(b => b.value.x).DefaultIfEmpty(0).First();
            return (TValue)(object)pick;
        }
    }
}
