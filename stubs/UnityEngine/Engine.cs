// Stand-in for Unity's UnityEngine (the host engine is not here): the frame loop, messages, coroutines,
// Invoke, destroys, instantiation and plain physics contacts. UnityHost.Host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, MethodInfo method, double at)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> errors = new List<string>();
        internal static bool playing, building;
        internal static string pendingScene;
        internal static double time, realtime, fixedAccumulator;
        internal static int fixedSteps;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static GameObject Root(Object o)
        {
            var t = o is GameObject g ? g.transform : ((Component)o).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        internal static bool InScene(GameObject g) => !g.destroyed && !Root(g).prefab;
        internal static List<GameObject> SceneObjects() => objects.Where(InScene).ToList();

        static IEnumerable<MonoBehaviour> Behaviours(GameObject g) => g.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = Method(mb.GetType(), message, args.Length);
            if (m != null) Call(mb, m, args);
        }

        static bool Live(GameObject g) => playing && !building && InScene(g) && g.activeInHierarchy;

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && Live(c.gameObject)) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.isEnabled && !mb.enableSent && !mb.destroyed) { mb.enableSent = true; Send(mb, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
        }

        internal static void AwakeAll()
        {
            foreach (var g in SceneObjects().Where(g => g.activeInHierarchy))
                foreach (var mb in Behaviours(g)) Activate(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool value)
        {
            if (!Live(mb.gameObject) || !mb.awoken) return;
            if (value) Activate(mb); else Deactivate(mb);
        }

        internal static void HierarchyActiveChanged(GameObject g, bool nowActive)
        {
            if (!playing || building || !InScene(g)) return;
            if (!nowActive) contacts.RemoveWhere(p => p.Item1.gameObject == g || p.Item2.gameObject == g);
            foreach (var mb in Behaviours(g))
            {
                if (nowActive) Activate(mb);
                else
                {
                    Deactivate(mb);
                    foreach (var c in coroutines.Where(c => c.owner == mb)) c.stopped = true;
                }
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.active) HierarchyActiveChanged(child.gameObject, nowActive);
        }

        // Calls a message on every live, enabled behaviour that has started.
        internal static void Broadcast(string message)
        {
            foreach (var g in SceneObjects())
                foreach (var mb in Behaviours(g))
                    if (mb.started && !mb.destroyed && mb.isActiveAndEnabled && InScene(g)) Send(mb, message);
        }

        internal static void CallStarts()
        {
            foreach (var g in SceneObjects())
                foreach (var mb in Behaviours(g))
                    if (mb.awoken && !mb.started && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start"); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            c.Advance();
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void RunCoroutines(bool fixedPhase)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.stopped || c.owner.destroyed) c.done = true;
                else if (c.Ready(fixedPhase)) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            var m = Method(owner.GetType(), name, 0);
            if (m == null) Debug.LogError($"Trying to Invoke method: {owner.GetType().Name}.{name} couldn't be called.");
            else invokes.Add((owner, m, time + delay));
        }

        internal static void RunInvokes()
        {
            var due = invokes.Where(i => i.at <= time + 1e-9).ToList();
            invokes.RemoveAll(i => i.at <= time + 1e-9 || i.owner.destroyed);
            foreach (var i in due) if (!i.owner.destroyed) Call(i.owner, i.method);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            destroys.Add((obj, time + delay));
        }

        internal static void RunDestroys()
        {
            var due = destroys.Where(d => d.at <= time + 1e-9).ToList();
            destroys.RemoveAll(d => d.at <= time + 1e-9);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform passed alone falls through both branches and nothing happens, with no
            // message, whereas Unity logs an error for destroying a Transform.
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                // OnDestroy is sent here even to behaviours that were never awoken, as on an
                // inactive or prefab object, while Unity sends it only to objects that have been
                // active.
                foreach (var mb in Behaviours(g)) { Deactivate(mb); Send(mb, "OnDestroy"); }
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) { Deactivate(mb); Send(mb, "OnDestroy"); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // Copies the object, its children and components; references inside the copied tree point at the copy.
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject Copy(GameObject from, Transform parent)
            {
                var to = new GameObject(from.name) { tag = from.tag, active = from.active };
                map[from] = to;
                map[from.transform] = to.transform;
                to.transform.SetParent(parent, false);
                to.transform.localPosition = from.transform.localPosition;
                to.transform.localRotation = from.transform.localRotation;
                to.transform.localScale = from.transform.localScale;
                foreach (var c in from.components.Where(c => !(c is Transform) && !c.destroyed))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    to.Attach(copy);
                    map[c] = copy;
                    pairs.Add((c, copy));
                }
                foreach (var child in from.transform.children.ToList()) Copy(child.gameObject, to.transform);
                return to;
            }
            var root = Copy(original, null);
            root.name = original.name + "(Clone)";
            root.transform.position = position ?? original.transform.position;
            root.transform.rotation = position.HasValue ? rotation : original.transform.rotation;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (Live(root))
                foreach (var g in root.GetComponentsInChildren<Transform>().Select(t => t.gameObject).ToList())
                    foreach (var mb in Behaviours(g)) if (g.activeInHierarchy) Activate(mb);
            return root;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
            var standIn = typeof(Engine).Assembly;
            for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == standIn;
                    if (serialized && !f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// Only arrays are copied and remapped; a List or an instance of a plain serializable class
        /// is set on the copy as the same reference, so original and copy share it, where Unity
        /// gives the copy its own.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            if (value is Array a && !(value is string))
            {
                var result = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) result.SetValue(Remap(a.GetValue(i), map), i);
                return result;
            }
            return value;
        }

        /// <summary>
        /// Bodies move by plain Euler steps that ignore mass, drag and angularVelocity, and are
        /// pushed out only of colliders with no Rigidbody, so two bodies pass through each other;
        /// Unity's physics rotates bodies, applies drag and resolves body-against-body contacts.
        /// </summary>
        internal static void FixedStep()
        {
            float dt = Time.fixedDeltaTime;
            Broadcast("FixedUpdate");
            var live = SceneObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (var rb in live.Select(g => g.GetComponent<Rigidbody>()).Where(rb => rb != null))
            {
                if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
                rb.velocity += (rb.force + (rb.useGravity ? Physics.gravity : Vector3.zero)) * dt;
                rb.force = Vector3.zero;
                rb.transform.position += rb.velocity * dt;
            }
            var colliders = live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    // Any two overlapping colliders on different objects get trigger or collision
                    // messages here, even when neither has a Rigidbody, while Unity needs a
                    // Rigidbody on at least one side; OnCollisionStay and OnCollisionExit are
                    // never sent, though Unity sends both.
                    bool trigger = a.isTrigger || b.isTrigger, fresh = !contacts.Contains((a, b));
                    if (trigger) Contact(a, b, fresh ? "OnTriggerEnter" : "OnTriggerStay", x => x);
                    else if (fresh) Contact(a, b, "OnCollisionEnter", x => new Collision(x));
                }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)))
                if ((a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b)) Contact(a, b, "OnTriggerExit", x => x);
            contacts = now;
            foreach (var body in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() is Rigidbody rb && !rb.isKinematic))
                foreach (var wall in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() == null))
                    PushOut(body, wall);
            fixedSteps++;
            RunCoroutines(true);
        }

        static void Contact(Collider a, Collider b, string message, Func<Collider, object> arg)
        {
            foreach (var mb in Behaviours(a.gameObject)) if (!a.destroyed && !b.destroyed) Send(mb, message, arg(b));
            foreach (var mb in Behaviours(b.gameObject)) if (!a.destroyed && !b.destroyed) Send(mb, message, arg(a));
        }

        // A moving body is pushed out of a static collider along the shallowest axis and stops moving into it.
        static void PushOut(Collider body, Collider wall)
        {
            Bounds a = body.bounds, b = wall.bounds;
            if (!a.Intersects(b)) return;
            var rb = body.GetComponent<Rigidbody>();
            float best = float.MaxValue; int axis = 0; float sign = 1;
            for (int k = 0; k < 3; k++)
            {
                float up = b.max[k] - a.min[k], down = a.max[k] - b.min[k];
                if (up < best) { best = up; axis = k; sign = 1; }
                if (down < best) { best = down; axis = k; sign = -1; }
            }
            if (best <= 0f) return;
            var shift = Vector3.zero; shift[axis] = best * sign;
            body.transform.position += shift;
            var v = rb.velocity;
            if (v[axis] * sign < 0) { v[axis] = 0; rb.velocity = v; }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, stopped;
        object waitingFor;
        double until;
        int mark;

        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { done = true; return; }
            waitingFor = routine.Current;
            switch (waitingFor)
            {
                case WaitForSeconds w: until = Engine.time + w.seconds; break;
                case WaitForSecondsRealtime w: until = Engine.realtime + w.seconds; break;
                case WaitForFixedUpdate _: mark = Engine.fixedSteps; break;
                default: mark = Time.frameCount; break;
            }
        }

        internal bool Ready(bool fixedPhase)
        {
            if (waitingFor is WaitForFixedUpdate) return fixedPhase && Engine.fixedSteps > mark;
            if (fixedPhase) return false;
            switch (waitingFor)
            {
                case WaitForSeconds _: return Engine.time >= until - 1e-9;
                case WaitForSecondsRealtime _: return Engine.realtime >= until - 1e-9;
                case Coroutine c: return c.done;
                default: return Time.frameCount > mark;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// fixedDeltaTime is fixed at 0.02 and internal here, so game code can neither read nor
        /// change it, while in Unity it is public and settable.
        /// </summary>
        internal static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message)
        {
            Engine.errors.Add(message?.ToString());
            Console.Error.WriteLine("Error: " + message);
        }
        public static void LogException(Exception exception) => LogError(exception);
    }

    public static class Application
    {
        /// <summary>
        /// Setting this changes nothing here, as frame length comes from the host's frameLength,
        /// while Unity uses it to cap the frame rate.
        /// </summary>
        public static int targetFrameRate = -1;
    }

    /// <summary>
    /// Values live only in memory for the run and only floats are kept, unlike Unity, which also
    /// stores ints and strings and saves them to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public static float GetFloat(string key, float defaultValue = 0f) => floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => floats[key] = value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
