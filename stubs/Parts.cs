// A plain stand-in for the Unity parts the game shows or sounds through: it keeps their state for the host to read and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public bool flipX;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// This stub's isPlaying stays true once set, unlike Unity's, which turns false when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.GetValueOrDefault(name);
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture2D : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public static class Debug
    {
        /// <summary>
        /// This is a settable field that starts true, while Unity's Debug.isDebugBuild is a
        /// read-only property.
        /// </summary>
        public static bool isDebugBuild = true;

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = new UnityEngine.Color(1, 1, 1);
    }
}

namespace UnityEngine.Animations.Rigging
{
    public class DampedTransform : Behaviour
    {
    }
}
