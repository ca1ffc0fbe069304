// Stand-in for Unity's built-in components: physics 2D, camera, rendering, animation, particles and audio.
// Each holds its values; nothing is drawn. An AudioSource that plays writes "sound: NAME" to standard output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal Vector3 Center => transform.TransformPoint(offset);
        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    public class Collider : Component { }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                eye.y + (position.y / Screen.height * 2 - 1) * orthographicSize, eye.z + position.z);
        }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored, and the sprite only takes the texture's name. Unity's
        /// Sprite.Create cuts the rect from the texture and uses the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out object v) ? (float)v : 0;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// This plays nothing and always returns true. Unity's Animation.Play returns false when
        /// there is no clip to play.
        /// </summary>
        public bool Play() => true;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public void Play() => Console.Out.WriteLine($"sound: {clip?.name}");
    }

    public class Canvas : Behaviour { }
}
