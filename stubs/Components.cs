// A stand-in for the Unity engine: time, input, random numbers, the log, saved settings, the camera,
// 2D hits and the components that the scripts hold.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.tapped;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // From min up to, not including, max.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        // Draws in the editor's scene view, which there is none of here.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void Save()
        {
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The loaded scene's camera.
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(camera => camera.enabled);
    }

    public static class Physics2D
    {
        // Only the zero direction that the game casts: the hit is the active collider whose circle
        // holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (var circle in Engine.Live<CircleCollider2D>())
            {
                Vector3 centre = circle.transform.position;
                float dx = origin.x - centre.x, dy = origin.y - centre.y;
                if (circle.enabled && dx * dx + dy * dy <= circle.radius * circle.radius)
                {
                    return new RaycastHit2D { collider = circle };
                }
            }
            return new RaycastHit2D();
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform => collider == null ? null : collider.transform;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    // No sound device here: playing and stopping have nothing to do.
    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class Animator : Behaviour
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
