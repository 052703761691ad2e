/*
 * Builds small scenes in code and steps them through simulated time and key taps to check the
 * attack-side scripts: the two sweeping tails, the finishing throws, spawned panti objects, the
 * hit effect, scale growth and the hand monitor. LandingPoints, KnockableEnemy and Tail build the
 * shared pieces. The SceneTest base gives each test a fresh host and the Make, Box, Set, Get and
 * Tap helpers. Most tests first run the host for a while, then hold or tap keys and check tags,
 * positions, velocities, colours or whether objects have been destroyed.
 */
using UnityEngine;
using UnityHost;
using Xunit;

// Old sweeps, finishers, panti, hit effect, special scale and swing monitor.
public class MoreAttackTests : SceneTest
{
    /// <summary>
    /// The three named points sit at fixed positions; the F1 test expects the enemy to end exactly
    /// on the second one, (10, 0, 0).
    /// </summary>
    internal static void LandingPoints()
    {
        Make("吹っ飛び着地点", new Vector3(0, 0, 20));
        Make("吹っ飛び着地点2", new Vector3(10, 0, 0));
        Make("吹っ飛び着地点3", new Vector3(-10, 0, 0));
    }

    // An enemy body with both knockback scripts and the chaser they stun.
    internal static Rigidbody KnockableEnemy(Vector3 position)
    {
        var g = Make("Enemy", position, tag: "Enemy");
        var rb = g.AddComponent<Rigidbody>();
        // With gravity off, the body stays still unless a knock script sets its velocity, and the
        // zero-velocity check after the two-second settle depends on that.
        rb.useGravity = false;
        Box(g);
        // The chaser's "rb" field is filled through reflection so that it drives this same body;
        // its isact flag is what the knockback test reads.
        Set(g.AddComponent<enemys>(), "rb", rb);
        g.AddComponent<EnemyKnock>();
        g.AddComponent<EnemyKnockback>();
        return rb;
    }

    /// <summary>
    /// Parents the tail to the player at a local rest point. It gets a Renderer whose alpha the
    /// tests read, and a one-unit trigger box so it can overlap enemies without pushing them.
    /// </summary>
    static GameObject Tail<T>(string name, GameObject player, Vector3 rest) where T : MonoBehaviour, new()
    {
        var tail = Make(name, rest, player);
        tail.AddComponent<Renderer>();
        Box(tail, 1f, trigger: true);
        tail.AddComponent<T>();
        return tail;
    }

    [Fact]
    public void OldSweepsTagWhileSweepingThenParkHidden()
    {
        var player = Make("Player");
        var left = Tail<LNAGIHARAI>("LTail", player, new Vector3(-3, 2, 0));
        var right = Tail<RNAGIHARAI>("RTail", player, new Vector3(3, 2, 0));
        Host.Run(2f);
        // Tap holds Z for exactly one step, and the sweep is already under way after it. The left
        // tail is tagged "tail", fully opaque, and 5 units from the point above the player rather
        // than at its rest point 3 units away.
        Tap(KeyCode.Z);
        Assert.Equal("tail", left.tag);
        Assert.Equal(1f, left.GetComponent<Renderer>().material.color.a);
        Assert.Equal(5f, Vector3.Distance(left.transform.position, new Vector3(0, 2, 0)), 3);
        // S drives the right tail the same way while the left one is still mid-sweep.
        Tap(KeyCode.S);
        Assert.Equal("tail", right.tag);
        Assert.Equal(5f, Vector3.Distance(right.transform.position, new Vector3(0, 2, 0)), 3);

        // By 0.4 s both sweeps are over: the tags are cleared, the left tail is transparent again,
        // and both tails are exactly back at their rest points.
        Host.Run(0.4f);
        Assert.Equal("Untagged", left.tag);
        Assert.Equal(0f, left.GetComponent<Renderer>().material.color.a);
        Assert.Equal(new Vector3(-3, 2, 0), left.transform.position);
        Assert.Equal("Untagged", right.tag);
        Assert.Equal(new Vector3(3, 2, 0), right.transform.position);

        // A without shift leaves the tail untagged.
        Tap(KeyCode.A);
        Assert.Equal("Untagged", left.tag);
        Host.Run(2f);
        // Shift is held for a step before the Shift+A tap, so it is already down on the frame A
        // arrives; that combination tags the left tail "F1".
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        Tap(KeyCode.LeftShift, KeyCode.A);
        Assert.Equal("F1", left.tag);
    }

    [Fact]
    public void TaggedOldSweepKnocksBackAndF1PinsAndJumps()
    {
        Stage();
        LandingPoints();
        Box(Make("Floor", new Vector3(0, -1, 0))).size = new Vector3(100, 1, 100);
        var player = Make("Player");
        Box(player);
        player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerJump>().jumpForce = 20;
        var tail = Tail<LNAGIHARAI>("LTail", player, new Vector3(-3, 2, 0));
        tail.AddComponent<Attack>();
        tail.AddComponent<PlayerAttack>().player = player;
        var enemy = KnockableEnemy(new Vector3(-5, 2, 0));
        Host.Run(2f);
        // The settle run must leave the gravity-free enemy at rest.
        Assert.Equal(Vector3.zero, enemy.velocity);

        Tap(KeyCode.Z);
        // The enemy at x = -5 is 2 units past the tail's rest point, so only the sweep reaches it;
        // 0.05 s lets the physics step register the overlap.
        Host.Run(0.05f);
        Assert.True(Get<bool>(enemy.GetComponent<EnemyKnock>(), "isKnockedBack"));
        Assert.False(enemy.GetComponent<enemys>().isact);
        // The knock throws the enemy along +z and upward, and switches the chaser off.
        Assert.True(enemy.velocity.z > 0 && enemy.velocity.y > 0);

        Host.Run(2f);
        // The enemy is put back at rest at its start, so the F1 hit begins from the same place.
        enemy.velocity = Vector3.zero;
        enemy.transform.position = new Vector3(-5, 2, 0);
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        Tap(KeyCode.LeftShift, KeyCode.Z);
        Host.Run(0.6f);
        // After the F1 sweep the enemy is pinned exactly at the second landing point and made
        // kinematic, while the jumping player is held with zero vertical speed. Half a second
        // later the player is rising.
        Assert.Equal(new Vector3(10, 0, 0), enemy.transform.position);
        Assert.True(enemy.isKinematic);
        Assert.Equal(0f, player.GetComponent<Rigidbody>().velocity.y);
        Host.Run(0.5f);
        Assert.True(player.GetComponent<Rigidbody>().velocity.y > 0);
    }

    [Fact]
    public void FinishersThrowTheEnemyAndRemoveThemselves()
    {
        Stage();
        LandingPoints();
        var first = KnockableEnemy(new Vector3(0, 0, 0));
        // At an offset of 0.5 from the enemy, the one-unit trigger box overlaps the one-unit enemy
        // box from the first physics step.
        var finish = Make("Finish", new Vector3(0.5f, 0, 0));
        Box(finish, 1f, trigger: true);
        finish.AddComponent<FinishAttack>();
        var second = KnockableEnemy(new Vector3(0, 0, 30));
        // FinishA sits 30 units away on z with its own enemy, so the two throws cannot touch each
        // other's target.
        var finishA = Make("FinishA", new Vector3(0.5f, 0, 30)).AddComponent<FinishAttackA>();
        Box(finishA.gameObject, 1f, trigger: true);
        finishA.effectPrefab = Host.Prefab("Effect");

        Host.Run(0.05f);
        Assert.True(first.velocity.x < 0 && first.velocity.y > 0);
        // FinishA sets an exact velocity. (0, -10, 10) normalized is about (0, -0.707, 0.707), and
        // times 10 it gives roughly (0, -7.07, 7.07).
        Assert.Equal(new Vector3(0, -10, 10).normalized * 10, second.velocity);
        Host.Run(0.5f);
        // FinishAttack is gone by 0.55 s, and FinishA's effect has not spawned yet.
        Assert.True(finish == null);
        Assert.Null(GameObject.Find("Effect(Clone)"));
        Host.Run(0.5f);
        // Between 0.55 and 1.05 s the effect appears at a fixed spot; FinishA itself is destroyed
        // by 5.55 s.
        Assert.Equal(new Vector3(0.5f, -15.5f, 38.5f), GameObject.Find("Effect(Clone)").transform.position);
        Host.Run(4.5f);
        Assert.True(finishA == null);
    }

    [Fact]
    public void PantiSpawnsOnCOrAQuickRiseWithCooldown()
    {
        var hand = Make("Hand");
        var samon = Make("Samon").AddComponent<PantiSamon>();
        samon.targetObject = hand.transform;
        samon.objectToSpawn = Host.Prefab("Panti");
        // Tagging the prefab lets every spawned copy be counted by tag, as Count does.
        samon.objectToSpawn.tag = "panti";
        int Count() => GameObject.FindGameObjectsWithTag("panti").Length;
        Host.Step();
        Tap(KeyCode.C);
        Assert.Equal(1, Count());
        // A second C straight after the first spawns nothing, because the cooldown is still
        // running.
        Tap(KeyCode.C);
        Assert.Equal(1, Count());
        var first = GameObject.FindGameObjectsWithTag("panti")[0];
        Host.Run(2f);
        // Two seconds later C spawns again, so there are two copies until the first one's timer
        // runs out.
        Tap(KeyCode.C);
        Host.Run(0.75f);
        // The first one's timer removes the first one, not the newer one.
        Assert.True(first == null);
        Assert.Equal(1, Count());
        // Another 2.8 s removes the second copy too.
        Host.Run(2.8f);
        Assert.Equal(0, Count());

        // The hand rests at z = 2 for 0.25 s, then moves to z = 6.5 in one step. That rise of 4.5
        // spawns one copy without any key.
        hand.transform.position = new Vector3(0, 0, 2);
        Host.Run(0.25f);
        hand.transform.position = new Vector3(0, 0, 6.5f);
        Host.Step();
        Assert.Equal(1, Count());
    }

    [Fact]
    public void PantiFliesForwardAfterItsWaitThenGoes()
    {
        var panti = Make("Panti").AddComponent<Panti1>();
        panti.gameObject.AddComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
        // Equal minimum and maximum pin the random wait to 0.2 s.
        panti.minWaitTime = panti.maxWaitTime = 0.2f;
        Host.Run(0.15f);
        // At 0.15 s the copy is still invisible; by 0.25 s, past the wait, its alpha is 1.
        Assert.Equal(0f, panti.GetComponent<Renderer>().material.color.a);
        Host.Run(0.1f);
        Assert.Equal(1f, panti.GetComponent<Renderer>().material.color.a);
        Host.Run(0.7f);
        // With zero decimal places the check rounds, so z must round to 4 at 0.95 s. By 1.15 s the
        // object is destroyed.
        Assert.Equal(3.75f, panti.transform.position.z, 0);
        Host.Run(0.2f);
        Assert.True(panti == null);
    }

    [Fact]
    public void TailTouchPlaysHitSoundAndBriefParticle()
    {
        var target = Make("Target");
        Box(target);
        var effect = target.AddComponent<Animations>();
        effect.Attack = target.AddComponent<AudioSource>();
        effect.particlePrefab = Host.Prefab("Spark");
        // The tail starts 5 units away, so the first step sees no contact; moving it to x = 0.5
        // then makes a fresh overlap with the target's box.
        var tail = Make("Tail", new Vector3(5, 0, 0), tag: "Stail");
        Box(tail, 1f, trigger: true);
        Host.Step();
        tail.transform.position = new Vector3(0.5f, 0, 0);
        Host.Run(0.05f);
        Assert.True(effect.Attack.isPlaying);
        // The spark is placed at the target's position, the origin, and is gone within a second.
        Assert.Equal(Vector3.zero, GameObject.Find("Spark(Clone)").transform.position);
        Host.Run(1f);
        Assert.Null(GameObject.Find("Spark(Clone)"));
    }

    [Fact]
    public void ShakeOrTwistGrowsTheObjectByHalf()
    {
        var pad = Joycons(true)[0];
        var k = Make("K").AddComponent<K>();
        Host.Step();
        // An acceleration of 6 on x, held for three frames, is the shake.
        pad.accel = new Vector3(6, 0, 0);
        Host.Frames(3);
        pad.accel = Vector3.zero;
        Host.Run(0.6f);
        // The later twist is a gyro value of 6 on y for one step, and its expected 2.25 is 1.5 ×
        // 1.5.
        Assert.Equal(Vector3.one * 1.5f, k.transform.localScale);
        pad.gyro = new Vector3(0, 6, 0);
        Host.Step();
        pad.gyro = Vector3.zero;
        Host.Run(0.6f);
        Assert.Equal(Vector3.one * 2.25f, k.transform.localScale);
    }

    [Fact]
    public void MonitorFlagsADropOfTwoWithinItsWindow()
    {
        var hand = Make("Hand");
        var monitor = Make("Monitor").AddComponent<MonitorObject>();
        monitor.targetObject = hand.transform;
        monitor.A = monitor.gameObject.AddComponent<AudioSource>();
        Host.Step();
        // A drop of 1.5 from the start point does not set the flag.
        hand.transform.position = new Vector3(-1.5f, 0, 0);
        Host.Step();
        Assert.False(monitor.GetFlagStatus());
        // At -2.5 the hand is 2.5 below where it began and 1 below the previous step; the flag
        // goes up and the AudioSource assigned to A plays.
        hand.transform.position = new Vector3(-2.5f, 0, 0);
        Host.Step();
        Assert.True(monitor.GetFlagStatus());
        Assert.True(monitor.A.isPlaying);
        // Within 0.25 s the flag clears again.
        Host.Run(0.25f);
        Assert.False(monitor.GetFlagStatus());
    }
}
