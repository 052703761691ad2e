/*
 * Checks the interface and scripted-scene behaviours by building each scene in code. It covers the
 * sandbag tutorial with its typed hitboxes, three dialogue pagers, the combo counter, the
 * shake-driven QTE, the clock, HP and item pickups, and a set of motion scripts. Helpers assemble
 * a walking player, the tutorial scene, inactive attack hitboxes, dialogue pages, and the QTE with
 * two fake controllers. Tests drive everything through held or tapped keys, button clicks, Joy-Con
 * state and host time. They read back text, slider values, active flags, Time.timeScale and
 * transforms, and several read private counters through reflection.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

// Tutorial, dialogue, combo, QTE, clock, old stage and motion scripts.
public class UiTests : SceneTest
{
    /// <summary>
    /// Builds a walking player with speed 5, its footstep source, and the light and gravity objects
    /// PlayerMove is given; unlike the player tests' walker, it has no click source.
    /// </summary>
    static PlayerMove Player(Vector3 position = default)
    {
        var player = Make("Player", position, tag: "Player");
        Box(player);
        var move = player.AddComponent<PlayerMove>();
        move.moveSpeed = 5;
        move.footstepAudio = player.AddComponent<AudioSource>();
        move.PointLight = Make("PointLight");
        move.GravityUI = Make("GravityUI");
        return move;
    }

    /// <summary>
    /// Holds the parts of one tutorial scene that the tests need after building it.
    /// </summary>
    class Tutorial
    {
        public SandbagTutorialManager manager;
        public GameObject sandbag, vertical, horizontal, both;
        public PlayerMove player;
        public Camera camera;
    }

    /// <summary>
    /// Each hitbox is a trigger that carries one attack type and aims at the "Sandbag" tag. It
    /// starts inactive so Hit can switch it on for each strike.
    /// </summary>
    static GameObject Hitbox(AttackType type, Vector3 position)
    {
        var g = Make(type + " hitbox", position);
        Box(g, 1f, trigger: true);
        var hit = g.AddComponent<AttackHitOnce>();
        hit.attackType = type;
        hit.targetTags = new[] { "Sandbag" };
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Builds the camera, the player at the origin, the tutorial manager with its three count
    /// texts, the sandbag at (6, 2, 0) with its drop prefab, and all three hitboxes on the sandbag.
    /// withTrigger adds a start trigger at x = 1 beside the player; without it, the tutorial only
    /// starts through StartTutorial.
    /// </summary>
    static Tutorial TutorialScene(bool withTrigger = true)
    {
        var t = new Tutorial();
        var cam = Make("Main Camera", new Vector3(0, 5, -10), tag: "MainCamera");
        t.camera = cam.AddComponent<Camera>();
        var controller = cam.AddComponent<CameraController>();
        t.player = Player();
        t.manager = Make("Tutorial").AddComponent<SandbagTutorialManager>();
        t.manager.cameraController = controller;
        t.manager.tutorialUI = Make("TutorialUI");
        t.manager.verticalText = Make("V").AddComponent<TextMeshProUGUI>();
        t.manager.horizontalText = Make("H").AddComponent<TextMeshProUGUI>();
        t.manager.bothText = Make("B").AddComponent<TextMeshProUGUI>();
        t.sandbag = Make("Sandbag", new Vector3(6, 2, 0), tag: "Sandbag");
        Box(t.sandbag);
        t.manager.sandbag = t.sandbag;
        var hit = t.sandbag.AddComponent<SandbagHit>();
        hit.tutorialManager = t.manager;
        hit.dropItemPrefab = Host.Prefab("Drop");
        // The drop prefab gets an Animator so the tenth-hit test can read its Drop bool.
        hit.dropItemPrefab.AddComponent<Animator>();
        if (withTrigger) { var trigger = Make("Trigger", new Vector3(1, 0, 0)); Box(trigger, 1f, trigger: true); trigger.AddComponent<StartTutorialTrigger>().tutorialManager = t.manager; }
        t.vertical = Hitbox(AttackType.Vertical, t.sandbag.transform.position);
        t.horizontal = Hitbox(AttackType.Horizontal, t.sandbag.transform.position);
        t.both = Hitbox(AttackType.Both, t.sandbag.transform.position);
        return t;
    }

    /// <summary>
    /// Each strike enables the hitbox and runs 0.05 s so the overlap is seen, then disables it;
    /// switching it off between strikes makes the next strike a new contact.
    /// </summary>
    static void Hit(GameObject hitbox, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            hitbox.SetActive(true);
            Host.Run(0.05f);
            hitbox.SetActive(false);
        }
    }

    [Fact]
    public void SandbagTutorialZoomsLocksAndCountsDownByAttackType()
    {
        var t = TutorialScene();
        // Within 0.1 s the start trigger has shown the tutorial UI.
        Host.Run(0.1f);
        Assert.True(t.manager.tutorialUI.activeSelf);
        Host.Keys(KeyCode.RightArrow);
        // During the intro the player cannot move despite RightArrow. Meanwhile the camera centres
        // on the sandbag at x = 6 and zooms to a field of view of 30.
        Host.Run(1.2f);
        Assert.Equal(0f, t.player.transform.position.x, 2);
        Assert.Equal(6f, t.camera.transform.position.x, 2);
        Assert.Equal(30f, t.camera.fieldOfView, 2);
        Host.Keys();
        // After 2.5 s more the camera is back at x = 0 with a field of view of 60, and walking
        // works again: 0.2 s at speed 5 covers about 1.
        Host.Run(2.5f);
        Assert.Equal(0f, t.camera.transform.position.x, 2);
        Assert.Equal(60f, t.camera.fieldOfView, 2);
        Host.Keys(KeyCode.RightArrow);
        Host.Run(0.2f);
        Assert.True(t.player.transform.position.x > 0.5f);

        // Vertical starts at 2, so one hit leaves 1 in the text.
        Hit(t.vertical);
        Assert.Equal("縦攻撃：あと 1 回！", t.manager.verticalText.text);
        Hit(t.vertical);
        Hit(t.horizontal, 2);
        Assert.Equal("横攻撃：あと 0 回！", t.manager.horizontalText.text);
        // Vertical and horizontal are both done, but the tutorial stays incomplete until the
        // single combined hit lands.
        Assert.False(Get<bool>(t.manager, "tutorialCompleted"));
        Hit(t.both);
        Assert.Equal("同時攻撃：あと 0 回！", t.manager.bothText.text);
        Assert.True(Get<bool>(t.manager, "tutorialCompleted"));
    }

    [Fact]
    public void TutorialIgnoresHitsBeforeStartAndAfterCompletion()
    {
        var t = TutorialScene(withTrigger: false);
        // Without the trigger the tutorial has not started, so this hit leaves the vertical count
        // at its starting 2.
        Hit(t.vertical);
        Assert.Equal("縦攻撃：あと 2 回！", t.manager.verticalText.text);
        t.manager.StartTutorial();
        Hit(t.vertical, 2);
        Hit(t.horizontal, 2);
        Hit(t.both);
        // This horizontal hit arrives after completion, so the private counter stays at 2.
        Hit(t.horizontal);
        Assert.Equal(2, Get<int>(t.manager, "horizontalHitCount"));
    }

    [Fact]
    public void SandbagDropsItsItemOnTheTenthHit()
    {
        var t = TutorialScene(withTrigger: false);
        // The sandbag counts hits even though the tutorial never started: nine leave it standing,
        // and the tenth destroys it.
        Hit(t.vertical, 9);
        Assert.True(t.sandbag != null);
        Hit(t.vertical);
        Assert.True(t.sandbag == null);
        var drop = GameObject.Find("Drop(Clone)");
        // The drop appears one unit above the sandbag's (6, 2, 0) with its Drop bool set.
        Assert.Equal(new Vector3(6, 3, 0), drop.transform.position);
        Assert.True(drop.GetComponent<Animator>().GetBool("Drop"));
    }

    static GameObject[] Pages(int count) =>
        Enumerable.Range(0, count).Select(i => { var p = Make("Page" + i); p.SetActive(i == 0); return p; }).ToArray();

    [Fact]
    public void TextChanger1PagesWithTimeStoppedThenTurnsOff()
    {
        var talk = Make("Talk").AddComponent<TextChanger1>();
        talk.nextButton = Make("Next").AddComponent<Button>();
        talk.canvases = Pages(3);
        talk.TalkingUI = Make("TalkingUI");
        Host.Step();
        // Idle, it leaves a freeze set elsewhere alone.
        Time.timeScale = 0f;
        Host.Step();
        Assert.Equal(0f, Time.timeScale);
        // StartFlag opens the talk UI and holds time at 0.
        talk.StartFlag = true;
        Host.Step();
        Assert.True(talk.TalkingUI.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        // Each click moves to the next page. The click past the last page hides every page and the
        // UI, sets timeScale back to 1 and disables the component.
        talk.nextButton.onClick.Invoke();
        Assert.True(talk.canvases[1].activeSelf && !talk.canvases[0].activeSelf);
        talk.nextButton.onClick.Invoke();
        talk.nextButton.onClick.Invoke();
        Assert.DoesNotContain(talk.canvases, c => c.activeSelf);
        Assert.False(talk.TalkingUI.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(talk.enabled);
    }

    [Fact]
    public void TextChanger2WaitsForItsKeysAtPagesOneFourSeven()
    {
        var talk = Make("Talk").AddComponent<TextChanger2>();
        talk.nextButton = Make("Next").AddComponent<Button>();
        talk.canvases = Pages(9);
        talk.TalkingUI = Make("TalkingUI");
        Host.Step();
        // StartFlag2 starts this pager and freezes time.
        talk.StartFlag2 = true;
        Host.Step();
        Assert.Equal(0f, Time.timeScale);
        int Page() => System.Array.FindIndex(talk.canvases, c => c.activeSelf);
        void Click() => talk.nextButton.onClick.Invoke();

        // Each tuple gives a page that waits for a key, a key that must not advance it, and the
        // key that must.
        foreach (var (page, wrong, right) in new[] { (1, KeyCode.Q, KeyCode.C), (4, KeyCode.C, KeyCode.D), (7, KeyCode.S, KeyCode.Q) })
        {
            while (Page() < page) Click();
            // The two extra clicks show that clicking does not move this page on; while it waits,
            // the UI is hidden and time runs.
            Click();
            Click();
            Assert.Equal(page, Page());
            Assert.False(talk.TalkingUI.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            // Each key is tapped and then given 1.1 s: the wrong key leaves the page alone, while
            // the right key advances it, brings back the UI and freezes time again.
            Tap(wrong);
            Host.Run(1.1f);
            Assert.Equal(page, Page());
            Tap(right);
            Host.Run(1.1f);
            Assert.Equal(page + 1, Page());
            Assert.True(talk.TalkingUI.activeSelf);
            Assert.Equal(0f, Time.timeScale);
        }
        // After page 8, one click closes everything: no page is active, time runs and the
        // component is off.
        Click();
        Assert.Equal(-1, Page());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(talk.enabled);
    }

    [Fact]
    public void TextChanger3ShowsPickUiAndWaitsForShiftKeyAtPageThree()
    {
        var talk = Make("Talk").AddComponent<TextChanger3>();
        talk.nextButton = Make("Next").AddComponent<Button>();
        talk.canvases = Pages(5);
        talk.TalkingUI = Make("TalkingUI");
        talk.PickUI = Make("PickUI");
        Host.Step();
        talk.StartFlag = true;
        Host.Step();
        // The first click reaches page 1 and shows the pick UI; the next click, to page 2, hides
        // it.
        talk.nextButton.onClick.Invoke();
        Assert.True(talk.PickUI.activeSelf);
        talk.nextButton.onClick.Invoke();
        Assert.False(talk.PickUI.activeSelf);
        talk.nextButton.onClick.Invoke();
        talk.nextButton.onClick.Invoke();
        // Two more clicks land on page 3, where the UI hides to wait for a key.
        Assert.True(talk.canvases[3].activeSelf);
        Assert.False(talk.TalkingUI.activeSelf);

        // X alone does not advance page 3.
        Tap(KeyCode.X);
        Host.Run(1.1f);
        Assert.True(talk.canvases[3].activeSelf);
        // Shift is held a step before Shift+X, so it is down when X arrives; after 1.1 s page 4
        // shows and time is frozen again.
        Host.Keys(KeyCode.LeftShift);
        Host.Step();
        Tap(KeyCode.LeftShift, KeyCode.X);
        Host.Run(1.1f);
        Assert.True(talk.canvases[4].activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // The last click ends the talk and restores time.
        talk.nextButton.onClick.Invoke();
        Assert.False(talk.enabled);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ComboCountsOverlapFramesAndResetsAfterFourSeconds()
    {
        var combo = Make("Combo").AddComponent<Combo>();
        combo.pierceText = Make("Text").AddComponent<Text>();
        combo.pierceSlider = Make("Slider").AddComponent<Slider>();
        combo.pierceSlider.maxValue = 100;
        var tail = Make("Tail", tag: "tail");
        Box(tail);
        // The enemy box at x = 0.5 overlaps the tail's box at the origin.
        Box(Make("Enemy", new Vector3(0.5f, 0, 0), tag: "Enemy"));

        // Three frames of overlap give a count of 3 in both the text and the slider.
        Host.Frames(3);
        Assert.Equal("3", combo.pierceText.text);
        Assert.Equal(3f, combo.pierceSlider.value);
        // The tail is moved away so the count no longer grows, and ReducePierceValue takes one
        // off.
        tail.transform.position = new Vector3(10, 0, 0);
        combo.ReducePierceValue();
        Assert.Equal("2", combo.pierceText.text);
        // The value holds through 3.9 s and is reset to 0 by 4.1 s.
        Host.Run(3.9f);
        Assert.Equal("2", combo.pierceText.text);
        Host.Run(0.2f);
        Assert.Equal("0", combo.pierceText.text);
        // Reducing at 0 leaves the count at 0.
        combo.ReducePierceValue();
        Assert.Equal("0", combo.pierceText.text);
    }

    static QTEGauge Qte(out Joycon left, out Joycon right)
    {
        // The left controller comes first, then the right.
        var pads = Joycons(true, false);
        left = pads[0]; right = pads[1];
        var qte = Make("QTE").AddComponent<QTEGauge>();
        qte.gaugeSlider = Make("Slider").AddComponent<Slider>();
        qte.Text_Shake = Make("Shake");
        qte.Text_OK = Make("OK");
        return qte;
    }

    [Fact]
    public void QteFreezesTimeAndFillsByShakesWithPacedRumble()
    {
        var qte = Qte(out var left, out _);
        Host.Step();
        // Q and T without E do not start the QTE.
        Host.Keys(KeyCode.Q, KeyCode.T);
        Host.Step();
        Assert.False(qte.gaugeSlider.gameObject.activeSelf);
        Host.Keys(KeyCode.Q, KeyCode.T, KeyCode.E);
        Host.Step();
        // Q, T and E together start it: time stops, and the gauge and the shake prompt appear.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(qte.gaugeSlider.gameObject.activeSelf && qte.Text_Shake.activeSelf);

        // A shake of 3 on x adds 5 to the gauge in one step and sends a rumble with time 60.
        left.accel = new Vector3(3, 0, 0);
        Host.Step();
        Assert.Equal(5f, qte.gaugeSlider.value);
        Assert.Equal(60, left.rumble.time);
        // After the rumble is cleared, five more shaking frames send no new one, so rumbles are
        // paced.
        left.rumble = default;
        Host.Frames(5);
        Assert.Equal(0, left.rumble.time);
        // Thirteen more frames make 1 + 5 + 13 = 19 shaking steps, and 19 × 5 = 95; by then a
        // rumble has been sent again.
        Host.Frames(13);
        Assert.Equal(95f, qte.gauge);
        Assert.Equal(60, left.rumble.time);
        // The next 5 fills the gauge to 100 and ends the QTE: time resumes, OK shows and the
        // prompt hides.
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(qte.Text_OK.activeSelf);
        Assert.False(qte.Text_Shake.activeSelf);
        // The keys are still held: no new QTE starts.
        Host.Run(0.4f);
        Assert.False(qte.gaugeSlider.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void QteStartedByDpadUpEndsAfterTenSeconds()
    {
        var qte = Qte(out _, out var right);
        Host.Step();
        // DPAD_UP on the right controller starts the QTE without any keys.
        right.SetButton(Joycon.Button.DPAD_UP, true);
        Host.Step();
        Assert.Equal(0f, Time.timeScale);
        // It ends between 9.9 and 10.1 s even though Time.timeScale stays 0 the whole time; the
        // gauge is still 0, yet the OK text is shown.
        Host.Run(9.9f);
        Assert.Equal(0f, Time.timeScale);
        Host.Run(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(qte.Text_OK.activeSelf);
        Assert.Equal(0f, qte.gauge);
    }

    [Fact]
    public void ClockFillsByElapsedOverLimit()
    {
        var clock = Make("Clock").AddComponent<Clock>();
        var image = clock.gameObject.AddComponent<Image>();
        var timer = Make("Timer").AddComponent<ClockTimer>();
        // clock and timerLimit are set through reflection.
        Set(timer, "clock", clock);
        Set(timer, "timerLimit", 10f);
        Host.Run(5f);
        // 5 s of a 10 s limit fills half the image.
        Assert.Equal(0.5f, image.fillAmount, 2);
    }

    [Fact]
    public void GmDrainsFromFullAndStopsThePlayerAtZero()
    {
        var bar = Make("HPbar").AddComponent<Slider>();
        var player = Player();
        player.jumpPower = 3;
        var gm = player.gameObject.AddComponent<GM>();
        // After one step the test expects the bar at 11997, which is 3 below the HP set here.
        gm.HP = 12000;
        gm.Over = Make("Over");
        gm.Light = Make("Light");
        Host.Step();
        Assert.Equal(11997f, bar.value);
        Assert.False(gm.Over.activeSelf);

        // The bomb-tagged box at x = 0.5 overlaps the player, and the range allows up to 6 more to
        // come off the bar during 0.05 s of contact.
        var bomb = Make("Bomb", new Vector3(0.5f, 0, 0), tag: "Item_BONBE");
        Box(bomb);
        Host.Run(0.05f);
        Assert.InRange(bar.value, 11991f, 11997f);
        bomb.SetActive(false);
        // With the bomb switched off, 4000 frames are run before the end state is checked.
        Host.Frames(4000);
        Assert.True(gm.Over.activeSelf);
        Assert.False(gm.Light.activeSelf);
        Assert.Equal(0f, player.moveSpeed);
        Assert.Equal(0f, player.jumpPower);
    }

    [Fact]
    public void ItemActivePicksUpBombAndGoal()
    {
        var player = Player();
        var items = player.gameObject.AddComponent<ItemActive>();
        foreach (var f in new[] { "LightUI", "Lightsub", "LightItem", "BONBEUI", "BONBEsub", "GoalUI" }) Set(items, f, Make(f));
        items.BONBESE = player.gameObject.AddComponent<AudioSource>();
        // The bomb overlaps the player from the start, so one contact shows both bomb UI objects,
        // plays its sound and hides the bomb.
        var bomb = Make("Bomb", new Vector3(0.5f, 0, 0), tag: "Item_BONBE");
        Box(bomb);
        items.BONBEItem = bomb;
        Host.Run(0.05f);
        Assert.True(items.BONBEUI.activeSelf && items.BONBEsub.activeSelf && items.BONBESE.isPlaying);
        Assert.False(bomb.activeSelf);

        // The goal at y = 0.5 overlaps as well, which shows the goal UI and stops the player.
        Box(Make("Goal", new Vector3(0, 0.5f, 0), tag: "Goal"));
        Host.Run(0.05f);
        Assert.True(items.GoalUI.activeSelf);
        Assert.Equal(0f, player.moveSpeed);
    }

    [Fact]
    public void ItemAuraShowsFifteenSeconds()
    {
        var player = Make("Player");
        Box(player);
        var item = player.AddComponent<Item>();
        foreach (var f in new[] { "RedAura", "GreenAura", "RedTimer", "RedTimer2", "GreenTimer", "GreenTimer2", "TextTri", "TextWax" }) Set(item, f, Make(f));
        item.Tri_SE = player.AddComponent<AudioSource>();
        item.Wax_SE = player.AddComponent<AudioSource>();
        // Touching the Tri trigger shows the green aura and its text, plays its sound and destroys
        // the pickup.
        var tri = Make("Tri", new Vector3(0.5f, 0, 0), tag: "Tri");
        Box(tri, 1f, trigger: true);
        Host.Run(0.05f);
        Assert.True(item.GreenAura.activeSelf && item.TextTri.activeSelf && item.Tri_SE.isPlaying);
        Assert.False(item.RedAura.activeSelf);
        Assert.True(tri == null);

        // Wax is touched about 7.55 s after Tri and shows the red aura with its second timer.
        Host.Run(7.5f);
        Box(Make("Wax", new Vector3(0, 0.5f, 0), tag: "Wax"), 1f, trigger: true);
        Host.Run(0.05f);
        Assert.True(item.RedAura.activeSelf && item.RedTimer2.activeSelf);
        // Around 15 s after Tri the green aura is off, while the red one, about 7.5 s old,
        // remains; 7.6 s later the red aura and its text are off as well.
        Host.Run(7.5f);
        Assert.False(item.GreenAura.activeSelf);
        Assert.True(item.RedAura.activeSelf);
        Host.Run(7.6f);
        Assert.False(item.RedAura.activeSelf || item.TextWax.activeSelf);
    }

    [Fact]
    public void MotionScriptsTurnMoveCircleHideAndAim()
    {
        var local = Make("Local");
        var world = Make("World");
        // Both objects start at Euler(90, 0, 0), so the order of rotation shows whether a turn is
        // local or world.
        foreach (var g in new[] { local, world }) g.transform.rotation = Quaternion.Euler(90, 0, 0);
        Set(local.AddComponent<Rotation>(), "rotateY", 90f);
        Set(world.AddComponent<RotationWorld>(), "rotateY", 90f);
        var mover = Make("Mover").AddComponent<MoveForward>();
        var flash = Make("Flash").AddComponent<FalseLoop>();
        var canvas = Make("Canvas", new Vector3(0, 100, 0)).AddComponent<RectTransform>();
        var ring = Make("Ring");
        // Five RoadScene children of one ring share the same canvas rect.
        var road = Enumerable.Range(0, 5).Select(i => { var r = Make("Road" + i, parent: ring).AddComponent<RoadScene>(); r.canvasRect = canvas; return r; }).ToArray();
        var aim = Make("Aim").AddComponent<JoyConSphere>();
        aim.StartPoint = Make("Start", new Vector3(0, 2, 0));
        aim.StartPoint.transform.forward = new Vector3(1, -1, 0);
        aim.Plane = Make("Plane");

        Host.Run(0.25f);
        Assert.True(flash.gameObject.activeSelf);
        Host.Run(0.75f);
        // After one second at 90 per second, the local turn equals the start rotation times a 90
        // yaw, while the world turn applies the yaw first, in world space.
        Assert.True(Quaternion.Angle(Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, 90, 0), local.transform.rotation) < 1f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0) * Quaternion.Euler(90, 0, 0), world.transform.rotation) < 1f);
        // MoveForward advances 5 units along +z in that second. FalseLoop, still active at 0.25 s,
        // is inactive by 1 s.
        Assert.Equal(new Vector3(0, 0, 5), mover.transform.position);
        Assert.False(flash.gameObject.activeSelf);
        // The aim ray from (0, 2, 0) along (1, -1, 0) falls 2 in height over 2 in x, so it meets
        // the height of the Plane object, which stays at the origin, at (2, 0, 0).
        Assert.Equal(new Vector3(2, 0, 0), aim.transform.position);
        // The centre is 30 below the canvas at (0, 100, 0).
        var center = new Vector3(0, 70, 0);
        for (int i = 0; i < 5; i++)
        {
            var d = road[i].transform.position - center;
            Assert.Equal(100f, d.magnitude, 2);
            // Each road sits 100 from the centre, at an angle of Time.time in radians turned to
            // degrees plus 72 per index, so the five roads are spaced evenly; road 2, for example,
            // is 144 degrees ahead of road 0. With zero decimal places the angles are compared
            // after rounding.
            Assert.Equal(Mathf.Repeat(Time.time * Mathf.Rad2Deg + 72 * i, 360f), Mathf.Repeat(Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg, 360f), 0);
        }
    }
}
