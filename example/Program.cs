// The host's part: builds one battle scene from the game's own classes, as the editor would, then plays it.
// Each stdin line names the keys held for one frame (KeyCode names, e.g. "LeftShift S"), or says "wait N"
// for N frames with no key. Time, gauge, each enemy's HP and the count text are printed when they change.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

static class Program
{
    /// <summary>
    /// Fills an instance field by name, public or private, as the inspector would; for a name the
    /// runtime type lacks, GetField gives null and SetValue then throws.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// The slider's maxValue matches objHP at 30, so the bar starts full; the chase script's
    /// private rb field is filled through Set.
    /// </summary>
    static EneHitPoint Enemy(string name, Vector3 position)
    {
        var g = Make(name, position);
        g.tag = "Enemy";
        var rb = g.AddComponent<Rigidbody>();
        g.AddComponent<Collider>();
        var bar = Make(name + " HP", Vector3.up, g.transform);
        var hp = g.AddComponent<EneHitPoint>();
        hp.objHP = 30;
        hp.eneBar = bar.AddComponent<Slider>();
        hp.eneBar.maxValue = 30;
        hp.barCanvas = bar.AddComponent<Canvas>();
        hp.enemysisact = g;
        var chase = g.AddComponent<enemys>();
        Set(chase, "rb", rb);
        var knock = g.AddComponent<EnemyKnockback>();
        knock.knockbackForce1 = knock.knockbackForce2 = knock.knockbackForce3 = 0f;
        return hp;
    }

    static void Main()
    {
        // The floor spans y -1.5 to -0.5, so a unit box at y 0, such as the player or an enemy,
        // sits on its top face.
        Make("Floor", new Vector3(0, -1, 0)).AddComponent<Collider>().size = new Vector3(100, 1, 100);
        var camera = Make("Main Camera", new Vector3(0, 5, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject("JoyconManager").AddComponent<JoyconManager>();
        // Three landing points: the first name is bare, the next two end in 2 and 3, and they sit
        // at z 10, 20 and 30.
        for (int i = 1; i <= 3; i++) Make(i == 1 ? "吹っ飛び着地点" : "吹っ飛び着地点" + i, new Vector3(0, 0, 10 * i));

        var gaugeObject = new GameObject("Gauge");
        var gauge = gaugeObject.AddComponent<GaugeController>();
        gauge.gaugeSlider = gaugeObject.AddComponent<Slider>();
        gauge.gaugeSlider.maxValue = 500;
        gauge.GaugePoint = 0;
        gauge.MaxPoint_SE = gaugeObject.AddComponent<AudioSource>();

        var counter = new GameObject("残数").AddComponent<Text>();
        var zoen = new GameObject("zoen").AddComponent<zouen>();
        zoen.ClearText = new GameObject("ClearText");
        Set(zoen, "targetdeath", 2f);

        var player = Make("都音 瀬里髪", Vector3.zero);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        var move = player.AddComponent<PlayerMove>();
        move.moveSpeed = 5;
        move.footstepAudio = player.AddComponent<AudioSource>();
        move.kachi = player.AddComponent<AudioSource>();
        move.PointLight = Make("PointLight", Vector3.up, player.transform);
        move.GravityUI = new GameObject("GravityUI");

        // With the player at the origin, this trigger covers x -2 to 2 and z 1 to 3, so both
        // enemies' unit boxes, centered at x -1 and 1 with z 2, fall inside it.
        var hitbox = Make("TailHitbox", new Vector3(0, 0, 2), player.transform);
        var box = hitbox.AddComponent<Collider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 2, 2);
        hitbox.AddComponent<AttackHitOnce>().knockbackForce = 0f;
        hitbox.SetActive(false);
        var slam = player.AddComponent<Tatakituke>();
        slam.normalHitbox = hitbox;
        slam.playerTransform = player.transform;
        slam.animator = player.AddComponent<Animator>();
        player.AddComponent<LTatakiYobi>().tatakiScript = slam;
        player.AddComponent<RTatakiYobi>().tatakiScript = slam;

        var enemies = new[] { Enemy("Enemy1", new Vector3(-1, 0, 2)), Enemy("Enemy2", new Vector3(1, 0, 2)) };

        var start = new GameObject("GameStart").AddComponent<GameStart>();
        start.StartText = new GameObject("StartText");
        start.child1 = new GameObject("child1");
        start.child2 = new GameObject("child2");
        start.child3 = new GameObject("child3");

        string last = null;
        // Prints only when the state line differs from the last one, so frames where nothing
        // changes print nothing.
        void Report()
        {
            string hp = string.Join(" ", enemies.Select(e => $"{e.gameObject.name}={(e == null ? "destroyed" : e.objHP.ToString())}"));
            string state = $"gauge={gauge.GaugePoint} {hp} count={counter.text}";
            if (state != last) Console.WriteLine($"t={Time.time:F2} {state}");
            last = state;
        }

        // Sends Awake and OnEnable to everything built above before the first input line is read.
        Host.Play();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            // For wait N the words are emptied, so Keys below releases every key for all N frames.
            if (words.Length == 2 && words[0] == "wait") { frames = int.Parse(words[1]); words = new string[0]; }
            // Names are parsed ignoring case; a word that is no KeyCode makes Enum.Parse throw,
            // which ends the program.
            Host.Keys(words.Select(w => Enum.Parse<KeyCode>(w, true)).ToArray());
            // A line's keys are held only for its first frame: set before that Step, they read as
            // GetKeyDown there, and released after it, they read as GetKeyUp in the next frame.
            for (int i = 0; i < frames; i++) { Host.Step(); Report(); if (i == 0) Host.Keys(); }
        }
    }
}
