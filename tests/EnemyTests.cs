/*
 * Xunit tests that build small scenes with the SceneTest helpers, advance the host clock with
 * Host.Step or Host.Run, and check enemy behaviour: HP bars and death counting, reinforcement and
 * clear logic, chasing and boid flags, punching the player, knockback and spawn placement. Chaser,
 * Flock and Assign assemble enemies and write their private fields by name through Set, and Get
 * reads them back. Each test builds its own objects. PopAround calls Host.Reset first, so its
 * repeated scenes do not pile up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

// Enemy HP, death count, chasing, punching, knockback and spawn position.
public class EnemyTests : SceneTest
{
    [Fact]
    public void EnemyHpBarFacesCameraAndDeathIsCountedOnce()
    {
        Stage();
        // Tilting the camera 20° about x makes the facing check meaningful, because a bar left at
        // identity rotation would be 20° off and fail.
        Camera.main.transform.rotation = Quaternion.Euler(20, 0, 0);
        var counter = Counter(10);
        var enemy = Enemy(new Vector3(0, 0, 5), hp: 20);
        // One frame lets the enemy turn its bar canvas to the camera's rotation, and the check
        // allows 0.01° of error.
        Host.Step();
        Assert.True(Quaternion.Angle(Camera.main.transform.rotation, enemy.barCanvas.transform.rotation) < 0.01f);
        // 20 HP minus 5 leaves 15, and the slider value has to follow objHP.
        enemy.TakeDamage(5);
        Assert.Equal(15, enemy.objHP);
        Assert.Equal(15f, enemy.eneBar.value);

        // The chaser is taken before the kills so it can still be read after its object is
        // destroyed.
        var chaser = enemy.GetComponent<enemys>();
        // The first 20 takes the remaining 15 HP below zero. The second hit lands on an enemy that
        // is already dying, and the "1/10" text below shows the death was counted only once.
        enemy.TakeDamage(20);
        enemy.TakeDamage(20);
        Host.Step();
        Assert.False(chaser.isact);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // detect.
        Assert.True(enemy == null);
        Assert.Equal("1/10", GameObject.Find("残数").GetComponent<Text>().text);
    }

    [Fact]
    public void EneHpLosesTenToTailFiveToPantiAndIsCounted()
    {
        // The target of 10 gives the "x/10" text read at the end of the test.
        Counter(10);
        var body = Make("Enemy");
        Box(body);
        var hp = body.AddComponent<EneHP>();
        hp.maxHP = 15;
        var bar = Make("HPSlider");
        var slider = bar.AddComponent<Slider>();
        hp.hpSlider = bar.AddComponent<EnemyHPSlider>();
        // Both triggers start 5 units from the body, so the first frame registers no hit.
        var tail = Make("Tail", new Vector3(5, 0, 0), tag: "tail");
        Box(tail, 1f, trigger: true);
        var panti = Make("Panti", new Vector3(-5, 0, 0), tag: "panti");
        Box(panti, 1f, trigger: true);
        Host.Step();
        // After one frame the slider's range and value both come from maxHP 15.
        Assert.Equal(15f, slider.maxValue);
        Assert.Equal(15f, slider.value);

        // Moving the unit box to 0.5 overlaps the body, and 0.05 s gives physics a trigger pass. A
        // tail hit takes 10 HP (15 → 5).
        tail.transform.position = new Vector3(0.5f, 0, 0);
        Host.Run(0.05f);
        Assert.Equal(5f, slider.value);
        // A panti hit takes 5 HP (5 → 0), which destroys EneHP and counts the death.
        panti.transform.position = new Vector3(-0.5f, 0, 0);
        Host.Run(0.05f);
        Assert.True(hp == null);
        Assert.Equal("1/10", GameObject.Find("残数").GetComponent<Text>().text);
    }

    [Fact]
    public void DeathCountReinforcesEveryFifthUntilCutOffThenClears()
    {
        var prefab = Host.Prefab("Reinforcement");
        prefab.tag = "Enemy";
        // Deaths 1–4 add nothing and the fifth spawns one reinforcement tagged Enemy. The tenth
        // reaches the target of 10 without spawning another, so a single Enemy remains.
        var z = Counter(10, startenemy: 3, reinforcement: prefab);
        Host.Step();
        var text = GameObject.Find("残数").GetComponent<Text>();
        Assert.Equal("0/10", text.text);
        for (int i = 0; i < 4; i++) z.enemydeath();
        // The prefab itself carries the Enemy tag but is not found by the tag search; only spawned
        // copies are.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        z.enemydeath();
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        for (int i = 0; i < 4; i++) z.enemydeath();
        // At nine deaths the clear text is still hidden.
        Host.Step();
        Assert.False(z.ClearText.activeSelf);
        z.enemydeath();
        Assert.Equal("10/10", text.text);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        // The clear text appears on the frame after the tenth death. Time keeps running for at
        // least 0.9 s and has stopped by 1.1 s.
        Host.Step();
        Assert.True(z.ClearText.activeSelf);
        Host.Run(0.9f);
        Assert.Equal(1f, Time.timeScale);
        Host.Run(0.2f);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void YottyCounterSpawnsOnQAndEveryFifthDeath()
    {
        var text = Make("残数").AddComponent<Text>();
        var z = Make("Yotty").AddComponent<zouen_Yotty>();
        z.enemyprefab = Host.Prefab("Reinforcement");
        z.enemyprefab.tag = "Enemy";
        // targetdeath 20, set by name, gives "0/20". Q spawns one reinforcement and the fifth
        // death spawns a second.
        Set(z, "targetdeath", 20f);
        Host.Step();
        Assert.Equal("0/20", text.text);
        Tap(KeyCode.Q);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        for (int i = 0; i < 5; i++) z.enemydeath();
        Assert.Equal("5/20", text.text);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }

    [Fact]
    public void ClearShowsOnceNoBossRemains()
    {
        // The clear UI stays hidden while the Boss-tagged object is active, and shows on the frame
        // after that object is deactivated.
        var clear = Make("Clear").AddComponent<Clear>();
        clear.ClearUI = Make("ClearUI");
        var boss = Make("Boss", tag: "Boss");
        Host.Step();
        Assert.False(clear.ClearUI.activeSelf);
        boss.SetActive(false);
        Host.Step();
        Assert.True(clear.ClearUI.activeSelf);
    }

    /// <summary>
    /// Builds an Enemy-tagged body with dash speed 10, decdistance 8, distancelimit 3 and push 5.
    /// Gravity is off so y stays where a test puts it, which the punch test relies on.
    /// </summary>
    static enemys Chaser(Vector3 position, out Rigidbody rb)
    {
        var g = Make("Enemy", position, tag: "Enemy");
        rb = g.AddComponent<Rigidbody>();
        rb.useGravity = false;
        var e = g.AddComponent<enemys>();
        Set(e, "rb", rb);
        Set(e, "dashspeed", 10f);
        Set(e, "decdistance", 8f);
        Set(e, "distancelimit", 3f);
        Set(e, "pushpower", 5f);
        return e;
    }

    [Fact]
    public void ChaserDashesSlowsNearStopsClosestAndFacesThePlayer()
    {
        Stage();
        var e = Chaser(new Vector3(0, 0, 20), out var rb);
        // After 0.1 s the chaser faces −z and holds the full dash speed of 10.
        Host.Run(0.1f);
        Assert.Equal(Vector3.back, e.transform.forward);
        Assert.Equal(10f, Get<float>(e, "speed"));
        Assert.True(rb.velocity.z < 0);
        // Velocity is zeroed before each case so the speed read depends on position alone. z=5 is
        // inside decdistance 8 but outside distancelimit 3 and gives 2; z=2 is inside 3 and gives
        // 0.
        foreach (var (z, speed) in new[] { (5f, 2f), (2f, 0f) })
        {
            e.transform.position = new Vector3(0, 0, z);
            rb.velocity = Vector3.zero;
            Host.Run(0.05f);
            Assert.Equal(speed, Get<float>(e, "speed"));
        }

        // With Leadescape set and a Lead facing +x, the chaser is pushed along +x within 0.1 s,
        // and the flag clears within another second.
        e.transform.position = new Vector3(0, 0, 5);
        e.Lead = Make("Lead").transform;
        e.Lead.forward = Vector3.right;
        e.Leadescape = true;
        rb.velocity = Vector3.zero;
        Host.Run(0.1f);
        Assert.True(rb.velocity.x > 0);
        Host.Run(1f);
        Assert.False(e.Leadescape);
    }

    [Fact]
    public void AttackAndStunPauseTheChaser()
    {
        Stage();
        var e = Chaser(new Vector3(0, 0, 20), out var rb);
        Host.Step();
        // attack holds isact false and velocity at zero for about 3 s: still paused at 2.9 s,
        // resumed by 3.1 s. stun holds for about 4 s.
        e.attack();
        Host.Run(2.9f);
        Assert.False(e.isact);
        Assert.Equal(Vector3.zero, rb.velocity);
        Host.Run(0.2f);
        Assert.True(e.isact);
        e.stun();
        Host.Run(3.9f);
        Assert.False(e.isact);
        Host.Run(0.2f);
        Assert.True(e.isact);
    }

    [Fact]
    public void OldChaserSteersAtItsTarget()
    {
        var target = Make("Target", new Vector3(10, 0, 0));
        var g = Make("Enemy");
        var rb = g.AddComponent<Rigidbody>();
        rb.useGravity = false;
        var e = g.AddComponent<enemysc>();
        e.targetpos = target.transform;
        Set(e, "rb", rb);
        Set(e, "distancelimit", 2f);
        // enemysc steers at targetpos. At 0.1 s it faces +x at speed 10. At x=9, 1 unit from the
        // target and inside distancelimit 2, its speed drops to 0.
        Host.Run(0.1f);
        Assert.True(g.transform.forward.x > 0.99f);
        Assert.Equal(10f, Get<float>(e, "speed"));
        g.transform.position = new Vector3(9, 0, 0);
        Host.Run(0.05f);
        Assert.Equal(0f, Get<float>(e, "speed"));
    }

    static GameObject[] Flock<T>(float x0) where T : MonoBehaviour, new()
    {
        // Five kinematic bodies sit at x0 plus 0, 2, 20, 30 and 32, so boids 0–1 and 3–4 are 2
        // apart and boid 2 is at least 10 from every other. Being kinematic keeps physics from
        // moving them during the run.
        var flock = new GameObject[5];
        float[] xs = { 0, 2, 20, 30, 32 };
        for (int i = 0; i < 5; i++)
        {
            flock[i] = Make("Boid" + i, new Vector3(x0 + xs[i], 0, 0));
            var rb = flock[i].AddComponent<Rigidbody>();
            rb.isKinematic = true;
            Set(flock[i].AddComponent<T>(), "rb", rb);
        }
        return flock;
    }

    static void Assign(object boids, GameObject[] flock)
    {
        // Index 0 fills the lead slots and indexes 1–4 fill A–D. Each slot gets both its
        // GameObject field and its matching transform field, set by name.
        string[] names = { "lead", "A", "B", "C", "D" }, transforms = { "enelead", "eneA", "eneB", "eneC", "eneD" };
        for (int i = 0; i < 5; i++) { Set(boids, names[i], flock[i]); Set(boids, transforms[i], flock[i].transform); }
    }

    [Fact]
    public void BoidsFlagEnemiesTooCloseToLeaderOrNeighbour()
    {
        Stage();
        var flock = Flock<enemys>(0);
        var boids = Make("Boids").AddComponent<boidsconsc>();
        Assign(boids, flock);
        // With range 3, boid 1 (2 from the lead) gets Leadescape with Lead set to the lead. Boid 3
        // (2 from boid 4) gets otherescape pointing at boid 4, while boid 4 itself stays
        // unflagged. Boid 2 gets neither flag.
        Set(boids, "range", 3f);
        // The enemysc flock sits 100 units away so the two flocks never come within range. Each
        // member is given a distant targetpos, and boidsleader must flag the same pairs as
        // boidsconsc.
        var old = Flock<enemysc>(100);
        foreach (var g in old) g.GetComponent<enemysc>().targetpos = Make("Far", new Vector3(0, 0, 500)).transform;
        Assign(Make("Leader").AddComponent<boidsleader>(), old);

        Host.Run(1.1f);
        foreach (var (a, b) in new[] { (flock[1].GetComponent<enemys>(), flock[4].GetComponent<enemys>()) })
        {
            Assert.True(a.Leadescape);
            Assert.Same(flock[0].transform, a.Lead);
            Assert.True(b.otherescape == false && b.Leadescape == false);
        }
        Assert.True(flock[3].GetComponent<enemys>().otherescape);
        Assert.Same(flock[4].transform, flock[3].GetComponent<enemys>().otherene);
        Assert.False(flock[2].GetComponent<enemys>().Leadescape || flock[2].GetComponent<enemys>().otherescape);
        Assert.True(old[1].GetComponent<enemysc>().Leadescape);
        Assert.True(old[3].GetComponent<enemysc>().otherescape);
        Assert.False(old[2].GetComponent<enemysc>().Leadescape || old[2].GetComponent<enemysc>().otherescape);
    }

    [Fact]
    public void NearestEnemyRisesThenPunchesWithTheHitboxAhead()
    {
        var player = Stage();
        // near sits at z=3 with no dash and a kinematic body, so only enemyaction moves it. far,
        // at z=10, must stay untouched because only the closest enemy is picked.
        var near = Chaser(new Vector3(0, 0, 3), out var rb);
        Set(near, "dashspeed", 0f);
        rb.isKinematic = true;
        var far = Chaser(new Vector3(0, 0, 10), out _);
        Set(far, "dashspeed", 0f);
        var fist = Make("Fist");
        var action = Make("Action").AddComponent<enemyaction>();
        action.hitbox = fist;
        Set(action, "player", player);
        Set(action, "ct", 2f);
        // Another one whose player has no enemy within 1000 picks none and does nothing.
        var lone = Make("Lone").AddComponent<enemyaction>();
        lone.hitbox = Make("LoneFist");
        Set(lone, "player", Make("Away", new Vector3(0, 0, 5000)));
        Set(lone, "ct", 2f);
        // After ct 2 s plus a margin, the near enemy has risen to y=2 and is still active, and far
        // stays at y=0. The empty error list shows the lone action ran without failing.
        Host.Run(2.1f);
        Assert.Empty(Host.Errors);
        Assert.Equal(2f, near.transform.position.y, 3);
        Assert.Equal(0f, far.transform.position.y, 3);
        Assert.True(near.isact);
        // A second later the near enemy is paused and the hitbox sits at (0,2,1), 2 units ahead of
        // it along −z at its raised height. Half a second after that, the hitbox is parked at
        // (0,−30,0).
        Host.Run(1f);
        Assert.False(near.isact);
        Assert.Equal(new Vector3(0, 2, 1), fist.transform.position);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(0, -30, 0), fist.transform.position);
    }

    [Fact]
    public void EnemyFistPushesHurtsAndFillsThePlayerHpImage()
    {
        // The image fill starts at 1 with 100 of 100 HP.
        Make("GameManager").AddComponent<HPSystem>();
        var image = Make("Image").AddComponent<Image>();
        var hp = Make("PlayerHP").AddComponent<DamageSystem>();
        hp.currentHP = 100;
        var player = Make("Player", tag: "Player");
        Box(player);
        var body = player.AddComponent<Rigidbody>();
        body.useGravity = false;
        var fist = Make("Fist", new Vector3(5, 0, 0));
        Box(fist, 1f, trigger: true);
        var hit = fist.AddComponent<enefistHitBox>();
        hit.EneAta_SE = fist.AddComponent<AudioSource>();
        hit.targetob = Make("Away", new Vector3(0.5f, 0, -10));
        hit.rb = body;
        hit.force = 4;
        hit.PlayerHP = hp.gameObject;
        Set(hit, "damage", 25f);
        Host.Step();
        Assert.Equal(1f, image.fillAmount);

        // Moving the fist to 0.5 overlaps the player box. 25 damage leaves 75, the sound plays and
        // the fill becomes 75/100 = 0.75. The velocity (0,0,−4) matches force 4 times the unit
        // direction from the fist at (0.5,0,0) to targetob at (0.5,0,−10).
        fist.transform.position = new Vector3(0.5f, 0, 0);
        Host.Run(0.05f);
        Assert.Equal(75f, hp.currentHP);
        Assert.True(hit.EneAta_SE.isPlaying);
        Assert.Equal(new Vector3(0, 0, -4), body.velocity);
        Assert.Equal(0.75f, image.fillAmount, 3);
    }

    [Fact]
    public void KnockbackFliesToItsTargetOneAtATimeAndTwoPins()
    {
        Stage();
        MoreAttackTests.LandingPoints();
        var rb = MoreAttackTests.KnockableEnemy(Vector3.zero);
        var knock = rb.GetComponent<EnemyKnockback>();
        Host.Step();
        // Target 1 launches at (0,6,10) and pauses the chaser. A call with target 3 while still
        // flying leaves the velocity unchanged.
        knock.KnockbackToTarget(1);
        Assert.Equal(new Vector3(0, 6, 10), rb.velocity);
        Assert.False(rb.GetComponent<enemys>().isact);
        knock.KnockbackToTarget(3);
        Assert.Equal(new Vector3(0, 6, 10), rb.velocity);

        // After 0.6 s the first flight is over, so a fresh knockback can start from a reset body.
        Host.Run(0.6f);
        rb.velocity = Vector3.zero;
        rb.transform.position = Vector3.zero;
        // Target 2 launches at (15,9,0). By 0.55 s the body is at (10,0,0) and made kinematic. It
        // is held there past 2.9 s and released by 3.1 s.
        knock.KnockbackToTarget(2);
        Assert.Equal(new Vector3(15, 9, 0), rb.velocity);
        Host.Run(0.55f);
        Assert.Equal(new Vector3(10, 0, 0), rb.transform.position);
        Assert.True(rb.isKinematic);
        Host.Run(2.9f);
        Assert.Equal(new Vector3(10, 0, 0), rb.transform.position);
        Host.Run(0.2f);
        Assert.False(rb.isKinematic);

        var old = rb.GetComponent<EnemyKnock>();
        rb.velocity = Vector3.zero;
        rb.transform.position = Vector3.zero;
        // EnemyKnock on the same body launches at (0,6,10) once. An immediate second call leaves
        // the zeroed velocity alone.
        old.KnockbackToTarget();
        Assert.Equal(new Vector3(0, 6, 10), rb.velocity);
        rb.velocity = Vector3.zero;
        old.KnockbackToTarget();
        Assert.Equal(Vector3.zero, rb.velocity);
    }

    static Vector3 PopAround(float yaw, float left = -100, float back = -100)
    {
        // Resets the host, places a player at (10,0,20) with the given yaw, sets the right and
        // forward limits to 100 and the left and back limits from the arguments, plays, and
        // returns where popposition placed itself.
        Host.Reset();
        var player = Make("都音 瀬里髪", new Vector3(10, 0, 20));
        player.transform.rotation = Quaternion.Euler(0, yaw, 0);
        var pop = Make("Pop").AddComponent<popposition>();
        foreach (var (f, v) in new[] { ("limitright", 100f), ("limitleft", left), ("limitforward", 100f), ("limitback", back) }) Set(pop, f, v);
        Host.Play();
        return pop.transform.position;
    }

    [Fact]
    public void SpawnPointSitsFifteenFromThePlayerOnTheYawSide()
    {
        // Each spawn lands 15 units behind the player. Yaw 0 moves z from 20 to 5, yaw 90 moves x
        // from 10 to −5, yaw 180 gives z 35 and yaw 270 gives x 25.
        Assert.Equal(new Vector3(10, -9.8f, 5), PopAround(0));
        Assert.Equal(new Vector3(-5, -9.8f, 20), PopAround(90));
        Assert.Equal(new Vector3(10, -9.8f, 35), PopAround(180));
        Assert.Equal(new Vector3(25, -9.8f, 20), PopAround(270));
        // With back 6, z=5 falls below the limit and the point moves to x −5 instead. With left 0
        // at yaw 90, x −5 falls below that limit and z 35 is used.
        Assert.Equal(new Vector3(-5, -9.8f, 20), PopAround(0, back: 6));
        Assert.Equal(new Vector3(10, -9.8f, 35), PopAround(90, left: 0, back: 6));
    }
}
