// Stand-in for the game engine's math, physics, camera, audio and animation types, not the engine
// itself: data and plain arithmetic only; nothing renders, and sound is printed. See README.md.
using System;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero { get { return default; } }
        public override string ToString() { return $"({x}, {y})"; }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero { get { return default; } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(d * a.x, d * a.y, d * a.z); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + maxDistanceDelta / distance * (target - current);
        }

        public override string ToString() { return $"({x}, {y}, {z})"; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Identity here is the default of a struct with no fields, unlike Unity's identity, which
        /// has w equal to 1.
        /// </summary>
        public static Quaternion identity { get { return default; } }
    }

    public static class Mathf
    {
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Any Camera found counts as main here, while Unity takes an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

        /// <summary>
        /// The point comes back unchanged here, unlike Unity, which maps screen pixels through the
        /// camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public abstract class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// With a zero direction, a point test: the first active box that holds the point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // Only BoxCollider2D boxes are tested here, by position and size alone, while Unity
            // tests every 2D collider shape.
            return new RaycastHit2D
            {
                collider = Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider2D>()
                    .FirstOrDefault(c => Math.Abs(origin.x - c.transform.position.x) <= c.size.x / 2 && Math.Abs(origin.y - c.transform.position.y) <= c.size.y / 2)
            };
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Component
    {
        public bool playAutomatically = true;
        public AnimationClip clip;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        // Stands for the audio device.
        public void Play() { Console.WriteLine("[sound] " + clip?.name); }
    }

    public class Sprite : Object { }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
        public float alpha = 1;
    }
}
