// Stand-in for the Unity engine: time, input, error logging and the built-in components. They hold
// values only: nothing is drawn and there is no physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out var value) ? value : 0;

        /// <summary>
        /// The host's call: what the keys of an axis hold until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public bool freezeRotation;
    }

    public class BoxCollider2D : Component
    {
    }

    public class Camera : Component
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }
}
