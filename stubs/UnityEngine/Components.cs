// Stand-in for Unity's UnityEngine (the host engine is not here): input, plain physics bodies and colliders,
// audio, animator, renderer and material state, particles, camera and canvas. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, LeftArrow, RightArrow, LeftShift, RightShift, Return, JoystickButton0
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>(), upFrame = new Dictionary<KeyCode, int>();

        // The host holds or releases a key before the frame that reads it.
        internal static void Set(KeyCode key, bool down)
        {
            if (down == held.Contains(key)) return;
            if (down) { held.Add(key); downFrame[key] = Time.frameCount; }
            else { held.Remove(key); upFrame[key] = Time.frameCount; }
        }

        static KeyCode Parse(string name) => name == "joystick button 0" ? KeyCode.JoystickButton0
            : System.Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => upFrame.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
    }

    public enum ForceMode { Force, Impulse }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        internal Vector3 force;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Impulse) velocity += f; else force += f;
        }
    }

    // A box: the host sets size (and center) in local units; bounds follow position and scale, not rotation.
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;
        public Bounds bounds
        {
            get
            {
                var s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(float length) { this.length = length; }
    }

    // Plays in unscaled time; a clip that does not loop stops after its length, no clip plays until Stop.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        double startedAt;

        public void Play() { playing = true; startedAt = Engine.realtime; }
        public void Stop() => playing = false;
        public bool isPlaying => playing && (loop || clip == null || Engine.realtime - startedAt < clip.length);
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1f;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => bools[name] = true;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        public int renderQueue = 2000;

        // Shader settings only matter to a renderer, which is not here.
        public void SetFloat(string name, float value) { }
        public void SetInt(string name, int value) { }
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }

    // material and materials hand out this renderer's own copies of the shared materials.
    public class Renderer : Component
    {
        public Material[] sharedMaterials = { new Material() };
        bool ownCopies;

        Material[] Own()
        {
            if (!ownCopies) { sharedMaterials = sharedMaterials.Select(m => new Material { color = m.color, renderQueue = m.renderQueue }).ToArray(); ownCopies = true; }
            return sharedMaterials;
        }
        public Material material => Own()[0];
        public Material[] materials => (Material[])Own().Clone();
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear }

    public class ParticleSystem : Component
    {
        public class MinMaxCurve { public float constantMax = 5f; }
        public class MainModule { public float duration = 5f; public MinMaxCurve startLifetime = new MinMaxCurve(); }

        public MainModule main = new MainModule();
        // Nothing is drawn, so playing and stopping change nothing here.
        public void Play() { }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main => Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}
