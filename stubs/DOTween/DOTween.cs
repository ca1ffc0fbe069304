// Stand-in for the DOTween plug-in: the tweens the scripts start, played over scaled time in the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal object Target;
        internal float Duration, Elapsed;
        internal Action<float> Apply;
    }

    public static class DOTween
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static TweenRunner _runner;

        /// <summary>Moves a color from its value now to endValue over duration seconds.</summary>
        public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color start = getter();
            return Add(null, duration, t => setter(Color.Lerp(start, endValue, t)));
        }

        internal static Tween Add(object target, float duration, Action<float> apply)
        {
            if (_runner == null)
            {
                Tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<TweenRunner>();
            }
            var tween = new Tween { Target = target, Duration = duration, Apply = apply };
            Tweens.Add(tween);
            return tween;
        }

        /// <summary>Sets the target's tweens back to their start and kills them.</summary>
        internal static int Rewind(object target)
        {
            List<Tween> rewound = Tweens.Where(t => t.Target == target).ToList();
            // Rewound tweens are removed here, while DOTween's DORewind leaves them rewound and
            // paused, ready to play again.
            foreach (Tween tween in rewound) { tween.Apply(0); Tweens.Remove(tween); }
            return rewound.Count;
        }

        private class TweenRunner : MonoBehaviour
        {
            private void Update()
            {
                foreach (Tween tween in Tweens.ToList())
                {
                    tween.Elapsed += Time.deltaTime;
                    tween.Apply(Math.Min(1, tween.Elapsed / tween.Duration));
                    if (tween.Elapsed >= tween.Duration) Tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static int DORewind(this Transform target, bool includeDelay = true) => DOTween.Rewind(target);

        /// <summary>Shakes the scale by punch, dying out, and leaves it where it started.</summary>
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = target.localScale;
            // Elasticity is ignored here. In DOTween it sets how far the punch swings back past
            // the start.
            return DOTween.Add(target, duration, t => target.localScale = start + punch * Punch(t, vibrato));
        }

        public static Tween DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(target, duration, t => target.localPosition = start + punch * Punch(t, vibrato));
        }

        private static float Punch(float t, int vibrato) => Mathf.Sin(t * Mathf.PI * vibrato) * (1 - t);
    }
}
