using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene in code, as the editor would, on a fresh engine.
public abstract class SceneTest
{
    protected SceneTest() { Host.Reset(); }

    protected static GameObject Make(string name, Vector3 position = default, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = position;
        return g;
    }

    protected static Collider Box(GameObject g, float size = 1f, bool trigger = false)
    {
        var c = g.AddComponent<Collider>();
        c.size = Vector3.one * size;
        c.isTrigger = trigger;
        return c;
    }

    // The Joy-Con manager with these controllers (true: left).
    protected static Joycon[] Joycons(params bool[] lefts)
    {
        var manager = Make("JoyconManager").AddComponent<JoyconManager>();
        foreach (var left in lefts) manager.j.Add(new Joycon(left));
        return manager.j.ToArray();
    }

    static FieldInfo Field(object o, string name) =>
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    protected static void Set(object o, string field, object value) => Field(o, field).SetValue(o, value);
    protected static T Get<T>(object o, string field) => (T)Field(o, field).GetValue(o);

    protected static void Tap(params KeyCode[] keys)
    {
        Host.Keys(keys);
        Host.Step();
        Host.Keys();
    }
}
