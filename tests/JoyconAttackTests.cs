/*
 * Tests for Joy-Con attack scripts: swing-up and swing-down slams, directional sweeps and punches,
 * the hand-ring direction check, and the two-handed cross. Each test fakes two controllers, drives
 * their accel, gyro and SHOULDER_2 (ZR) values frame by frame, and reads gauge costs and attack
 * state. The two hands share JoyconAttackManager, so one hand's attack can hold back the other's.
 */
using UnityEngine;
using UnityHost;
using Xunit;

// Joy-Con slams, sweeps, punches and the two-handed cross, with the shared attack manager.
public class JoyconAttackTests : SceneTest
{
    /// <summary>
    /// Reads the private isSlamming flag of a Tatakituke.
    /// </summary>
    static bool Slamming(Tatakituke t) => Get<bool>(t, "isSlamming");

    [Fact]
    public void JoyVerSwingUpSlamsAndWithZrAndGaugeEnhances()
    {
        var gauge = Gauge(400);
        var pads = Joycons(true, false);
        var player = Make("Player");
        var t = AttackTests.Slammer(player);
        var l = player.AddComponent<L_JoyVer>();
        var r = player.AddComponent<R_JoyVer>();
        l.tatakiScript = r.tatakiScript = t;
        l.cooldownTime = r.cooldownTime = 1f;
        Host.Step();
        // The upward swing threshold on pads[0] lies between accel y 2 and 3. A normal slam leaves
        // the 400 gauge unchanged.
        pads[0].accel = new Vector3(0, 2, 0);
        Host.Step();
        Assert.False(Slamming(t));
        pads[0].accel = new Vector3(0, 3, 0);
        Host.Step();
        Assert.True(Slamming(t));
        Assert.Equal(400f, gauge.GaugePoint);
        // A swing held past the slam starts no second slam within the cooldown.
        Host.Run(0.8f);
        Assert.False(Slamming(t));

        // After the 1 s cooldown, ZR on pads[1] plus a swing gives an enhanced slam. The gauge
        // goes 400 → 150, a cost of 250, and the enhanced hitbox takes the Stail tag.
        pads[0].accel = Vector3.zero;
        Host.Run(1f);
        pads[1].SetButton(Joycon.Button.SHOULDER_2, true);
        pads[1].accel = new Vector3(0, 3, 0);
        Host.Step();
        pads[1].accel = Vector3.zero;
        Assert.Equal(150f, gauge.GaugePoint);
        Host.Run(0.3f);
        Assert.Equal("Stail", t.enhancedHitbox.tag);

        // With 100 left, below 250, the same swing falls back to the normal hitbox tagged tail and
        // leaves the gauge untouched. The slam ends within 0.8 s.
        gauge.GaugePoint = 100;
        Host.Run(1f);
        pads[1].accel = new Vector3(0, 3, 0);
        Host.Run(0.3f);
        Assert.Equal("tail", t.normalHitbox.tag);
        Assert.Equal(100f, gauge.GaugePoint);
        Host.Run(0.5f);
        Assert.False(Slamming(t));
    }

    [Fact]
    public void JoyTateSwingDownSlamsAndBlocksTheOtherHand()
    {
        var gauge = Gauge(40);
        var pads = Joycons(true, false);
        var left = AttackTests.Slammer(Make("LeftTail"));
        var right = AttackTests.Slammer(Make("RightTail"));
        var leftHand = Make("LeftHand").AddComponent<LR_JoyTate>();
        leftHand.tatakiScript = left;
        var rightHand = Make("RightHand").AddComponent<LR_JoyTate>();
        rightHand.isLeftJoycon = false;
        rightHand.tatakiScript = right;
        Host.Step();

        // At gauge 40, holding ZR with a downward swing (accel y −3) does not slam; releasing ZR
        // does.
        pads[0].SetButton(Joycon.Button.SHOULDER_2, true);
        pads[0].accel = new Vector3(0, -3, 0);
        Host.Step();
        Assert.False(Slamming(left));
        pads[0].SetButton(Joycon.Button.SHOULDER_2, false);
        Host.Step();
        Assert.True(Slamming(left));
        pads[0].accel = Vector3.zero;

        // The right hand's swing (gyro y −3) cannot slam while the left slam runs, and fires
        // within 0.5 s once that ends.
        pads[1].gyro = new Vector3(0, -3, 0);
        Host.Step();
        Assert.False(Slamming(right));
        Host.Run(0.5f);
        Assert.True(Slamming(right));
        pads[1].gyro = Vector3.zero;

        // With 60 in the gauge, a held-ZR swing slams enhanced and costs all 60 (60 → 0).
        gauge.GaugePoint = 60;
        Host.Run(1.1f);
        pads[0].SetButton(Joycon.Button.SHOULDER_2, true);
        pads[0].accel = new Vector3(0, -3, 0);
        Host.Run(0.3f);
        Assert.Equal("Stail", left.enhancedHitbox.tag);
        Assert.Equal(0f, gauge.GaugePoint);
    }

    [Fact]
    public void JoyYokoSweepsByDirectionPunchesWithZrAndWaitsForTheOtherHand()
    {
        var gauge = Gauge(0);
        var pads = Joycons(true, false);
        var (_, right, left, punch) = AttackTests.Sweeps();
        var yoko = Make("Yoko").AddComponent<LR_JoyYoko>();
        yoko.lNagiharai = left;
        yoko.rNagiharai = right;
        yoko.lPunch = yoko.rPunch = punch;
        Host.Step();

        // At gauge 0, the left pad's gyro z −3 with accel x 1.5 starts the left sweep on the
        // second frame and turns it past 180°.
        pads[0].gyro = new Vector3(0, 0, -3);
        pads[0].accel = new Vector3(1.5f, 0, 0);
        Host.Step();
        Assert.False(left.IsRotating);
        Host.Step();
        Assert.True(left.IsRotating);
        pads[0].gyro = pads[0].accel = Vector3.zero;
        Host.Step();
        Assert.True(left.transform.localEulerAngles.y > 180f);

        // The right sweep waits for at least three frames while the left one runs, then turns
        // below 180°.
        pads[1].gyro = new Vector3(0, 0, 3);
        pads[1].accel = new Vector3(1.5f, 0, 0);
        Host.Frames(3);
        Assert.False(right.IsRotating);
        Host.Run(0.5f);
        Assert.True(right.IsRotating);
        Assert.True(right.transform.localEulerAngles.y < 180f);
        pads[1].gyro = pads[1].accel = Vector3.zero;

        // With 120 in the gauge and ZR held, the same right swing punches within two frames and
        // costs 100 (120 → 20).
        gauge.GaugePoint = 120;
        Host.Run(1f);
        pads[1].SetButton(Joycon.Button.SHOULDER_2, true);
        pads[1].gyro = new Vector3(0, 0, 3);
        pads[1].accel = new Vector3(1.5f, 0, 0);
        Host.Frames(2);
        Assert.True(punch.IsPunching);
        Assert.Equal(20f, gauge.GaugePoint);
    }

    [Fact]
    public void HanteiRingTellsForwardFromReverseAndPunchesWithZ()
    {
        Gauge(200);
        var pads = Joycons(true, false);
        var (_, _, _, punch) = AttackTests.Sweeps();
        var marks = new GameObject[3];
        // The trigger marks sit at x 0, 3 and 6, and each hand starts well away from them.
        for (int i = 0; i < 3; i++) Box(marks[i] = Make("Mark" + i, new Vector3(3 * i, 0, 0)), 1f, trigger: true);
        var leftHand = Make("LeftHand", new Vector3(-10, 0, 0));
        Box(leftHand);
        var l = leftHand.AddComponent<L_Hantei>();
        l.hanteiObjects = marks;
        l.J = Make("LJ");
        l.K = Make("LK");
        var rightHand = Make("RightHand", new Vector3(-10, 5, 0));
        Box(rightHand);
        var r = rightHand.AddComponent<R_Hantei>();
        r.hanteiObjects = marks;
        r.J = Make("RJ");
        r.K = Make("RK");
        // Touch jumps a hand onto a mark and gives physics 0.05 s to report the trigger.
        void Touch(GameObject hand, int mark) { hand.transform.position = marks[mark].transform.position; Host.Run(0.05f); }
        Host.Step();

        // Touching mark 0 and then 1 reads as forward: J shows, K stays hidden, and without ZR
        // there is no punch.
        Touch(leftHand, 0);
        Assert.False(l.J.activeSelf);
        Touch(leftHand, 1);
        Assert.True(l.J.activeSelf);
        Assert.False(l.K.activeSelf);
        Assert.False(punch.IsPunching);
        // The left hand is moved away so its box no longer sits on a mark while the right hand is
        // tested.
        leftHand.transform.position = new Vector3(-10, 0, 0);

        // The right hand, with ZR held, touches mark 1 and then 0. This reads as reverse: K shows
        // and a punch starts.
        pads[1].SetButton(Joycon.Button.SHOULDER_2, true);
        Touch(rightHand, 1);
        Touch(rightHand, 0);
        Assert.True(r.K.activeSelf);
        Assert.False(r.J.activeSelf);
        Assert.True(punch.IsPunching);
    }

    [Fact]
    public void CrossFiresWhenBothHandsSwingDownWithinTolerance()
    {
        var gauge = Gauge(300);
        var pads = Joycons(true, false);
        var player = Make("Player");
        var cross = player.AddComponent<LR_JoyCross>();
        cross.CrossWave = AttackTests.Waves(player);
        var mover = player.AddComponent<MoveForward>();
        mover.speed = 0;
        cross.moveController = mover;
        // Holds gyro y −3 on one pad for the given number of frames, then clears it.
        void Swing(Joycon pad, int frames = 1) { pad.gyro = new Vector3(0, -3, 0); Host.Frames(frames); pad.gyro = Vector3.zero; }
        Host.Step();

        // Left swing, five frames, then right swing is within tolerance: a Wave spawns and costs
        // 50 (300 → 250). Movement is disabled on the next frame and restored by 2.5 s.
        Swing(pads[0]);
        Host.Frames(5);
        Assert.Null(GameObject.Find("Wave(Clone)"));
        Swing(pads[1]);
        Assert.NotNull(GameObject.Find("Wave(Clone)"));
        Assert.Equal(250f, gauge.GaugePoint);
        Host.Step();
        Assert.False(mover.enabled);

        Host.Run(2.5f);
        Assert.True(mover.enabled);
        // With both ZR held and both swings in the same frame, a PowerWave spawns and costs 100
        // (250 → 150).
        pads[0].SetButton(Joycon.Button.SHOULDER_2, true);
        pads[1].SetButton(Joycon.Button.SHOULDER_2, true);
        pads[0].gyro = new Vector3(0, -3, 0);
        Swing(pads[1]);
        pads[0].gyro = Vector3.zero;
        Assert.NotNull(GameObject.Find("PowerWave(Clone)"));
        Assert.Equal(150f, gauge.GaugePoint);
    }

    [Fact]
    public void CrossNeedsSyncMatchingTriggersAndAFreeManager()
    {
        var gauge = Gauge(300);
        var pads = Joycons(true, false);
        var player = Make("Player");
        var cross = player.AddComponent<LR_JoyCross>();
        cross.CrossWave = AttackTests.Waves(player);
        // Swings both pads down in one frame, then clears them.
        void Both() { pads[0].gyro = pads[1].gyro = new Vector3(0, -3, 0); Host.Step(); pads[0].gyro = pads[1].gyro = Vector3.zero; }
        Host.Step();

        // Three attempts fail and leave the gauge at 300: swings 0.3 s apart, ZR held on only one
        // pad, and a swing already registered directly with the manager.
        pads[0].gyro = new Vector3(0, -3, 0);
        Host.Step();
        pads[0].gyro = Vector3.zero;
        Host.Run(0.3f);
        pads[1].gyro = new Vector3(0, -3, 0);
        Host.Step();
        pads[1].gyro = Vector3.zero;
        Host.Run(1f);
        pads[0].SetButton(Joycon.Button.SHOULDER_2, true);
        Both();
        pads[0].SetButton(Joycon.Button.SHOULDER_2, false);
        Host.Run(1f);
        JoyconAttackManager.Instance.RegisterSwing(true);
        Both();
        Assert.Equal(300f, gauge.GaugePoint);
        Assert.Null(GameObject.Find("Wave(Clone)"));

        // After a second, the same synced swing fires a Wave and costs 50.
        Host.Run(1f);
        Both();
        Assert.Equal(250f, gauge.GaugePoint);
    }
}
