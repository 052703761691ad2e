/*
 * Checks the keyboard attacks against a simulated host: each test builds a small rig with the
 * shared scene helpers, taps keys, steps or runs frames, and reads tags, hitbox activity, animator
 * bools, velocities, enemy hit points and the gauge. The builder methods wire the attack
 * components to their hitboxes, segments, prefabs and each other. Throughout, a hit adds 10 gauge
 * per target, enhanced slams and punches cost 100 and a plain shockwave 50.
 */
using UnityEngine;
using UnityHost;
using Xunit;

// Keyboard attacks, the gauge and the hit-once hitbox.
public class AttackTests : SceneTest
{
    /// <summary>
    /// An inactive trigger box at (0, 0, 2) under the parent, so nothing is hit until the attack
    /// opens it; its AttackHitOnce carries the damage (10 normal, 20 enhanced).
    /// </summary>
    static GameObject HitboxOn(GameObject parent, string name, int damage)
    {
        var h = Make(name, new Vector3(0, 0, 2), parent);
        Box(h, 2f, trigger: true);
        h.AddComponent<AttackHitOnce>().damage = damage;
        h.SetActive(false);
        return h;
    }

    /// <summary>
    /// One gravity-free segment with a renderer fills both the normal and enhanced arrays, so tests
    /// read its velocity and alpha whichever slam runs.
    /// </summary>
    internal static Tatakituke Slammer(GameObject player)
    {
        var t = player.AddComponent<Tatakituke>();
        t.normalHitbox = HitboxOn(player, "NormalHitbox", 10);
        t.enhancedHitbox = HitboxOn(player, "EnhancedHitbox", 20);
        t.playerTransform = player.transform;
        t.animator = player.AddComponent<Animator>();
        var segment = Make("Segment", new Vector3(0, 1, -1), player).AddComponent<Rigidbody>();
        segment.useGravity = false;
        segment.gameObject.AddComponent<Renderer>();
        t.normalSegments = t.enhancedSegments = new[] { segment };
        return t;
    }

    /// <summary>
    /// Both key readers drive the same Tatakituke; the enemy is kinematic, as in the last test
    /// before its repeat hit, so it stays where the hitbox opens.
    /// </summary>
    static Tatakituke KeyboardSlam(out EneHitPoint enemy)
    {
        var player = Stage();
        Counter(10);
        var t = Slammer(player);
        player.AddComponent<LTatakiYobi>().tatakiScript = t;
        player.AddComponent<RTatakiYobi>().tatakiScript = t;
        enemy = Enemy(new Vector3(0, 0, 2));
        enemy.GetComponent<Rigidbody>().isKinematic = true;
        Host.Step();
        return t;
    }

    [Fact]
    public void SlamShowsLiftsSlamsAndOpensTheTailHitboxOnce()
    {
        var gauge = Gauge(0);
        var t = KeyboardSlam(out var enemy);
        var segment = t.normalSegments[0];
        Tap(KeyCode.S);
        Assert.True(t.animator.GetBool("Ata1"));
        Assert.Equal(1f, segment.GetComponent<Renderer>().material.color.a);
        Assert.True(segment.velocity.y > 0);

        // By 0.25 s the segment falls and the tail hitbox is open, having hit once for 10 (enemy
        // at 20) and added 10 to the gauge.
        Host.Run(0.25f);
        Assert.True(t.normalHitbox.activeSelf);
        Assert.Equal("tail", t.normalHitbox.tag);
        Assert.True(segment.velocity.y < 0);
        Assert.Equal(20, enemy.objHP);
        Assert.Equal(10f, gauge.GaugePoint);
        // This D tap comes mid-attack and starts nothing: after the hitbox closes and the bool
        // clears, the enemy still has 20.
        Tap(KeyCode.D);
        Host.Run(0.2f);
        Assert.False(t.normalHitbox.activeSelf);
        Assert.Equal("Untagged", t.normalHitbox.tag);
        Assert.Equal(0f, segment.GetComponent<Renderer>().material.color.a);
        Host.Run(0.3f);
        Assert.False(t.animator.GetBool("Ata1"));
        Assert.Equal(20, enemy.objHP);

        // Once the attack has ended, D starts a fresh slam whose reopened hitbox hits the same
        // enemy again.
        Tap(KeyCode.D);
        Host.Run(0.3f);
        Assert.Equal(10, enemy.objHP);
    }

    [Fact]
    public void ShiftSlamIsEnhancedOnlyWithFiftyGauge()
    {
        var gauge = Gauge(120);
        var t = KeyboardSlam(out var enemy);
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        // The enhanced slam is paid up front (120 - 100 = 20), then its 20-damage hit adds 10,
        // giving 30.
        Tap(KeyCode.LeftShift, KeyCode.S);
        Assert.Equal(20f, gauge.GaugePoint);
        Host.Run(0.3f);
        Assert.Equal("Stail", t.enhancedHitbox.tag);
        Assert.Equal(10, enemy.objHP);
        Assert.Equal(30f, gauge.GaugePoint);

        // With only 30 gauge Shift+D falls back to the normal slam: no cost, tag tail, and the hit
        // adds 10 for 40.
        Host.Run(1f);
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        Tap(KeyCode.LeftShift, KeyCode.D);
        Host.Run(0.3f);
        Assert.Equal("tail", t.normalHitbox.tag);
        Assert.Equal(40f, gauge.GaugePoint);
    }

    /// <summary>
    /// Both tail sweepers share one trigger hitbox and follower; the chain punch gets a single
    /// right ball and no left balls, and NagiYobi is wired to all three.
    /// </summary>
    internal static (NagiYobi keys, NagiharaiController right, NagiharaiController left, ChainPunch punch) Sweeps()
    {
        var player = Make("Player");
        player.AddComponent<Animator>();
        var right = Make("RightTail", parent: player).AddComponent<NagiharaiController>();
        var left = Make("LeftTail", parent: player).AddComponent<NagiharaiController>();
        var hitbox = Make("TailHitbox");
        Box(hitbox, 1f, trigger: true);
        var follower = Make("Follower").AddComponent<TailHitBoxFollower>();
        foreach (var n in new[] { right, left })
        {
            n.tailHitBoxFollower = follower;
            n.tailHitBoxObject = hitbox;
            n.attackParticlePrefab = Host.Prefab("Particle");
        }
        var punch = player.AddComponent<ChainPunch>();
        var ball = Make("Ball", parent: player).AddComponent<Rigidbody>();
        ball.useGravity = false;
        ball.gameObject.AddComponent<Renderer>();
        punch.rightPunchBalls = new[] { ball };
        punch.leftPunchBalls = new Rigidbody[0];
        punch.rightPunchRoot = punch.leftPunchRoot = player.transform;
        punch.rightHitBox = Make("RightPunchHitbox");
        punch.leftHitBox = Make("LeftPunchHitbox");
        var keys = player.AddComponent<NagiYobi>();
        keys.RNagiharai = right;
        keys.LNagiharai = left;
        keys.chainPunch = punch;
        return (keys, right, left, punch);
    }

    [Fact]
    public void SweepSwingsCarriesTheHitboxAndEnds()
    {
        Gauge(0);
        var (keys, right, _, _) = Sweeps();
        var hitbox = right.tailHitBoxObject;
        Host.Step();
        Tap(KeyCode.V);
        Assert.True(right.IsRotating);
        // After the tap frame the right tail has turned 12 degrees and the shared hitbox sits 1.5
        // units from it; the particle clone appears near the hitbox one frame later.
        Assert.Equal(12f, right.transform.localEulerAngles.y, 1);
        Assert.True(hitbox.activeSelf);
        Assert.Equal(1.5f, Vector3.Distance(hitbox.transform.position, right.transform.position), 3);
        Host.Step();
        Assert.True(Vector3.Distance(GameObject.Find("Particle(Clone)").transform.position, hitbox.transform.position) < 0.5f);
        Assert.True(keys.animator.GetBool("Ata2_Right"));

        // Within 0.15 s the sweep ends and the tail returns exactly to identity.
        Host.Run(0.15f);
        Assert.False(right.IsRotating);
        Assert.Equal(Quaternion.identity, right.transform.localRotation);
        Assert.False(hitbox.activeSelf);
        Assert.False(keys.animator.GetBool("Ata2_Right"));
    }

    [Fact]
    public void SweepKeysPickSideAndDirectionOneAtATime()
    {
        Gauge(0);
        var (keys, right, left, _) = Sweeps();
        Host.Step();
        Tap(KeyCode.C);
        // C swings the right tail the other way: -12 degrees reads as 348 because eulerAngles
        // wraps into 0..360; Z and X do the same for the left tail.
        Assert.Equal(348f, right.transform.localEulerAngles.y, 1);
        Host.Run(0.2f);
        Tap(KeyCode.Z);
        Assert.Equal(348f, left.transform.localEulerAngles.y, 1);
        Assert.True(keys.animator.GetBool("Ata2_Left"));
        Host.Run(0.2f);
        Tap(KeyCode.X);
        Assert.Equal(12f, left.transform.localEulerAngles.y, 1);
        // V arrives while the left sweep still runs and the right tail stays still, so only one
        // sweep runs at a time.
        Tap(KeyCode.V);
        Assert.False(right.IsRotating);
    }

    [Fact]
    public void ShiftPunchNeedsGaugeHasCooldownAndWaitsForSweeps()
    {
        var gauge = Gauge(120);
        var (keys, right, _, punch) = Sweeps();
        var ball = punch.rightPunchBalls[0];
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        // With 120 gauge Shift+C becomes a punch instead of a sweep: 100 is paid, the ball flies
        // at 600 along z and the right punch hitbox opens tagged Stail.
        Tap(KeyCode.LeftShift, KeyCode.C);
        Assert.True(punch.IsPunching);
        Assert.Equal(600f, ball.velocity.z, 1);
        Assert.Equal("Stail", punch.rightHitBox.tag);
        Assert.True(punch.rightHitBox.activeSelf);
        Assert.Equal(20f, gauge.GaugePoint);
        Assert.False(right.IsRotating);

        Host.Run(0.45f);
        Assert.False(punch.rightHitBox.activeSelf);
        Assert.Equal("Untagged", punch.rightHitBox.tag);
        // Refilled to 200, a second punch 0.45 s after the first is refused by the cooldown and
        // costs nothing.
        gauge.GaugePoint = 200;
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        Tap(KeyCode.LeftShift, KeyCode.V);
        Assert.Equal(200f, gauge.GaugePoint);

        Host.Run(0.6f);
        // A Shift+V during the V sweep is held back (still 200); 0.2 s later, the sweep over, the
        // punch fires for 100.
        Tap(KeyCode.V);
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        Tap(KeyCode.LeftShift, KeyCode.V);
        Assert.Equal(200f, gauge.GaugePoint);
        Host.Run(0.2f);
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        Tap(KeyCode.LeftShift, KeyCode.V);
        Assert.Equal(100f, gauge.GaugePoint);

        // Past the cooldown, 40 gauge can't pay for a punch, so Shift+C gives an ordinary right
        // sweep.
        gauge.GaugePoint = 40;
        Host.Run(1.1f);
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        Tap(KeyCode.LeftShift, KeyCode.C);
        Assert.False(punch.IsPunching);
        Assert.True(right.IsRotating);
    }

    internal static ShockWave Waves(GameObject owner)
    {
        var wave = owner.AddComponent<ShockWave>();
        GameObject Prefab(string name) { var p = Host.Prefab(name); p.AddComponent<Rigidbody>().useGravity = false; return p; }
        wave.shockwavePrefab = Prefab("Wave");
        wave.shockwavePrefabPowerUP = Prefab("PowerWave");
        wave.shockwavePrefabMini = Prefab("MiniWave");
        return wave;
    }

    [Fact]
    public void ShockwaveFiresForwardCostsGaugeAndHoldsMovement()
    {
        var gauge = Gauge(200);
        var player = Make("Player");
        var keys = player.AddComponent<WaveYobi>();
        keys.Shougekiha = Waves(player);
        var mover = player.AddComponent<MoveForward>();
        mover.speed = 0;
        keys.moveController = mover;
        Host.Step();
        // Q spends 50 of 200 and launches a Wave clone at (0, 0.5, 2) moving 10 along z; from the
        // next frame MoveForward is disabled.
        Tap(KeyCode.Q);
        var wave = GameObject.Find("Wave(Clone)");
        Assert.Equal(new Vector3(0, 0.5f, 2), wave.transform.position);
        Assert.Equal(new Vector3(0, 0, 10), wave.GetComponent<Rigidbody>().velocity);
        Assert.Equal(150f, gauge.GaugePoint);
        Host.Step();
        Assert.False(keys.moveController.enabled);

        // A second Q here costs nothing; after 2.1 s the wave is destroyed and movement is
        // re-enabled.
        Tap(KeyCode.Q);
        Assert.Equal(150f, gauge.GaugePoint);
        Host.Run(2.1f);
        Assert.True(wave == null);
        Assert.True(keys.moveController.enabled);

        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        // Shift+Q costs 100 (150 to 50) and fires the power wave at 20; a 0.7-scale mini wave
        // appears only after about a second.
        Tap(KeyCode.LeftShift, KeyCode.Q);
        Assert.Equal(50f, gauge.GaugePoint);
        Assert.Equal(new Vector3(0, 0, 20), GameObject.Find("PowerWave(Clone)").GetComponent<Rigidbody>().velocity);
        Assert.Null(GameObject.Find("MiniWave(Clone)"));
        Host.Run(1.05f);
        Assert.Equal(new Vector3(0.7f, 0.7f, 0.7f), GameObject.Find("MiniWave(Clone)").transform.localScale);
    }

    [Fact]
    public void GaugeClampsFloorsAndSoundsOncePerFill()
    {
        var gauge = Gauge(490);
        gauge.MaxPoint_SE.clip = new AudioClip(0.5f);
        Host.Step();
        Assert.False(gauge.MaxPoint_SE.isPlaying);
        // 490 + 20 shows as 500 on the slider and starts the full-gauge sound; the 0.5 s clip has
        // stopped a second later.
        gauge.AddGaugePoint(20);
        Host.Step();
        Assert.Equal(500f, gauge.gaugeSlider.value);
        Assert.True(gauge.MaxPoint_SE.isPlaying);
        Host.Run(1f);
        Assert.False(gauge.MaxPoint_SE.isPlaying);

        // Reductions and negative additions floor at 0; refilling by 500 plays the sound again,
        // once per fill.
        gauge.ReduceGauge(600);
        Assert.Equal(0f, gauge.GaugePoint);
        gauge.AddGaugePoint(-50);
        Assert.Equal(0f, gauge.GaugePoint);
        Host.Step();
        gauge.AddGaugePoint(500);
        Host.Step();
        Assert.True(gauge.MaxPoint_SE.isPlaying);
    }

    [Fact]
    public void HitboxDamagesFillsAndKnocksEachTargetOncePerActivation()
    {
        var gauge = Gauge(0);
        Stage();
        Counter(10);
        var enemy = Enemy(new Vector3(1, 0, 0));
        var boss = Enemy(new Vector3(-1, 0, 0), tag: "Boss");
        var hitbox = Make("Hitbox");
        Box(hitbox, 2f, trigger: true);
        hitbox.AddComponent<AttackHitOnce>();
        // The hitbox opens between the two targets, so both are hit, the boss tag included, each
        // losing 10, and the gauge gains 10 per target.
        Host.Run(0.05f);
        Assert.Equal(20, enemy.objHP);
        Assert.Equal(20, boss.objHP);
        Assert.Equal(20f, gauge.GaugePoint);
        // Knockback points away from the hitbox and upward, at speed 5.
        var push = enemy.GetComponent<Rigidbody>().velocity;
        Assert.True(push.x > 0 && push.y > 0);
        Assert.Equal(5f, push.magnitude, 3);
        // Held kinematic and put back inside the box, the targets take no second hit during the
        // same activation.
        foreach (var e in new[] { enemy, boss }) e.GetComponent<Rigidbody>().isKinematic = true;
        enemy.transform.position = new Vector3(1, 0, 0);
        boss.transform.position = new Vector3(-1, 0, 0);
        Host.Run(0.3f);
        Assert.Equal(20, enemy.objHP);

        // Turning the hitbox off and on starts a new activation, so both are hit once more and the
        // gauge reaches 40.
        hitbox.SetActive(false);
        hitbox.SetActive(true);
        Host.Run(0.05f);
        Assert.Equal(10, boss.objHP);
        Assert.Equal(10, enemy.objHP);
        Assert.Equal(40f, gauge.GaugePoint);
    }
}
