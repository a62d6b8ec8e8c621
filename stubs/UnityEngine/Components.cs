// Stands in for Unity's built-in components and assets: 2D physics, camera, rendering, animation, audio, Android bridge, WWW.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Moves its transform by its velocity each frame; no collision detection.
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Gravity is never applied, unlike Unity, where a dynamic body with the default gravity
        /// scale of 1 falls.
        /// </summary>
        public Vector2 velocity { get; set; }

        // Mass 1, over one physics step of 0.02 s.
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                // Ignores rotation and the collider's offset, unlike Unity, whose bounds enclose
                // the rotated shape in world space.
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0));
            }
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider, ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public Collider2D collider { get; }
        public ContactPoint2D[] contacts { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 centroid { get; set; }
    }

    public enum CapsuleDirection2D { Vertical }

    public static class Physics2D
    {
        // There is no physics scene here: a cast never hits.
        public static RaycastHit2D CapsuleCast(Vector2 origin, Vector2 size, CapsuleDirection2D capsuleDirection, float angle, Vector2 direction) =>
            new RaycastHit2D();
    }

    // Screen and world map 1:1; screen z is the distance from the camera.
    public class Camera : Behaviour
    {
        public static Camera main =>
            Engine.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
                .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c is not null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, transform.position.z + position.z);
        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x, position.y, position.z - transform.position.z);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool blocksRaycasts { get; set; } = true;
    }

    // Records what was played and set, for whoever drives the run to read.
    public class Animator : Behaviour
    {
        [NonSerialized] public List<string> played = new List<string>();
        [NonSerialized] public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] public List<string> triggers = new List<string>();

        public void Play(string stateName) => played.Add(stateName);
        /// <summary>
        /// Layer and normalizedTime are ignored, where Unity would start the state on that layer at
        /// that point of its length.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => played.Add(stateName);
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        /// <summary>
        /// No state machine runs here, so nothing calls this, while Unity calls it when the
        /// animator leaves the state.
        /// </summary>
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public MinMaxGradient colorOverLifetimeColor;

        public MainModule main => new MainModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration => system.duration;
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient color { get => system.colorOverLifetimeColor; set => system.colorOverLifetimeColor = value; }
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; }
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }

    public class Renderer : Component
    {
        [NonSerialized] Material m_material;

        public bool enabled { get; set; } = true;

        // Each renderer gets its own material, as Renderer.material does in Unity.
        public Material material { get => m_material ??= new Material { name = "Default" }; set => m_material = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        /// <summary>
        /// Only two points, with no positionCount to change, unlike Unity's LineRenderer, whose
        /// count starts at 2 but can be set.
        /// </summary>
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    // Plain playback state; nothing is heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// No time passes for the clip, so isPlaying stays true until Stop or Pause, while in Unity
        /// it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = clip is not null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip is not null;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }

        public string text { get; }

        public override string ToString() => text;
    }

    [Serializable]
    public class Gradient { }

    public enum TextAnchor { MiddleCenter }

    // No Android here: calls are logged and answer a default.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Dispose() { }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log($"AndroidJavaObject {className}.{methodName}");
            return default;
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log($"AndroidJavaObject {className}.{fieldName}");
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // No network here: done at once, with an error.
    public class WWW : IDisposable
    {
        public WWW(string url) { }
        public WWW(string url, byte[] postData) { }

        public bool isDone => true;
        public string error => "No network here.";
        public string text => "";

        public void Dispose() { }
    }
}
