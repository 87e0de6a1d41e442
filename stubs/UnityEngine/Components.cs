// A stand-in for the Unity engine, not the engine itself: 2D physics, the camera, sprites,
// animators and sound sources, with no renderer and no sound device behind them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 centre = transform.position + Vector3.Scale(scale, offset);
            return Math.Abs(point.x - centre.x) <= size.x * scale.x / 2 && Math.Abs(point.y - centre.y) <= size.y * scale.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Callers pass a zero direction, which makes this a point query: the first enabled box of
        /// an active scene object that holds the point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(box => box.enabled && box.Contains(origin))
        };
    }

    /// <summary>
    /// An orthographic camera over a portrait screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1080, pixelHeight = 1920;

        public static Camera main => Object.FindObjectOfType<Camera>();

        float unitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position +
            new Vector3((point.x - pixelWidth / 2f) * unitsPerPixel, (point.y - pixelHeight / 2f) * unitsPerPixel, point.z);

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 local = point - transform.position;
            return new Vector3(local.x / unitsPerPixel + pixelWidth / 2f, local.y / unitsPerPixel + pixelHeight / 2f, local.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Keeps its bools and triggers; a trigger plays the clip given for it in the next animator
    /// step of a frame.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>
        /// Stands in for the animation assets: a plain action on the animator's object by trigger.
        /// </summary>
        public Dictionary<string, Action<GameObject>> clips = new Dictionary<string, Action<GameObject>>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;

        internal void Step()
        {
            var fired = triggers.ToArray();
            triggers.Clear();
            foreach (var name in fired)
                if (clips.TryGetValue(name, out var clip)) Engine.Try(() => clip(gameObject));
        }
    }

    /// <summary>
    /// No sound device: Play only marks the source as played.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}
