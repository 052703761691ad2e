using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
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

    protected static GaugeController Gauge(float points)
    {
        var g = Make("Gauge");
        var gauge = g.AddComponent<GaugeController>();
        gauge.gaugeSlider = g.AddComponent<Slider>();
        gauge.gaugeSlider.maxValue = 500;
        gauge.GaugePoint = points;
        gauge.MaxPoint_SE = g.AddComponent<AudioSource>();
        return gauge;
    }

    // The main camera and the player that the enemies look for by name.
    protected static GameObject Stage()
    {
        Make("Main Camera", new Vector3(0, 5, -10), tag: "MainCamera").AddComponent<Camera>();
        return Make("都音 瀬里髪");
    }

    // The death counter "zoen" with its "残数" text.
    protected static zouen Counter(float target, float startenemy = 0, GameObject reinforcement = null)
    {
        Make("残数").AddComponent<Text>();
        var z = Make("zoen").AddComponent<zouen>();
        z.ClearText = Make("ClearText");
        z.enemyprefab = reinforcement;
        Set(z, "targetdeath", target);
        Set(z, "startenemy", startenemy);
        return z;
    }

    // An enemy as the battle scene holds it: HP bar, chaser and body; Stage and Counter must exist.
    protected static EneHitPoint Enemy(Vector3 position, int hp = 30, string tag = "Enemy")
    {
        var g = Make("Enemy", position, tag: tag);
        var rb = g.AddComponent<Rigidbody>();
        rb.useGravity = false;
        Box(g);
        var bar = Make("Bar", Vector3.up, g);
        var e = g.AddComponent<EneHitPoint>();
        e.objHP = hp;
        e.eneBar = bar.AddComponent<Slider>();
        e.eneBar.maxValue = hp;
        e.barCanvas = bar.AddComponent<Canvas>();
        e.enemysisact = g;
        Set(g.AddComponent<enemys>(), "rb", rb);
        return e;
    }
}
