// Stand-in for the Unity engine: cameras, renderers, animation, audio, 2D colliders. Plain components that hold their
// fields; nothing is drawn, played or collided.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>The camera of the object named "Main Camera" (the scene's main camera), else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                var cams = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToList();
                return cams.FirstOrDefault(c => c.name == "Main Camera") ?? cams.FirstOrDefault();
            }
        }

        public void Render() { }

        // An orthographic view of orthographicSize half-height centred on the camera, over the fixed screen.
        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public abstract class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    /// <summary>Holds the state asked for; the animations are blank, so every state has played through (normalizedTime 1).</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string state;
        internal string trigger;

        public float speed { get; set; } = 1f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = 1f };
        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => trigger = name;
    }

    public class AnimationClip : Object { }

    /// <summary>Holds its clips; the clips are blank (no length), so a played animation is over at once.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public bool isPlaying => false;
        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        public bool Play() => clips.Count > 0;
        public bool Play(string animation) => clips.ContainsKey(animation);
        public void Stop() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public int value { get; set; }

        /// <summary>The engine's built-in layers by name; any other name gets the next free user layer (8 and up), the same each time.</summary>
        public static int NameToLayer(string layerName)
        {
            int i = System.Array.IndexOf(names, layerName);
            if (i >= 0) return i;
            lock (userLayers)
            {
                if (!userLayers.Contains(layerName)) userLayers.Add(layerName);
                return 8 + userLayers.IndexOf(layerName);
            }
        }

        private static readonly List<string> userLayers = new List<string>();

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
