/*
 * Exercises the player-side scripts in built scenes. These cover keyboard walking with footsteps
 * and the walk animation, the light pickup and toggle, the gravity zone, stick movement relative
 * to the camera, D-pad and key turning, camera following and switching, and the pinned jump.
 * Walker and StickPlayer assemble the two kinds of player, with the audio sources and helper
 * objects their scripts toggle. Each test drives input through held keys, taps or fake Joy-Con
 * state, advances the host by seconds or frames, and checks transforms, active flags, audio and
 * animator state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

// Player movement, light, gravity zone, camera, turn keys and jump.
public class PlayerTests : SceneTest
{
    /// <summary>
    /// Builds a Player-tagged walker with speed 5, both audio sources PlayerMove uses, and the
    /// light and gravity objects it turns on and off.
    /// </summary>
    static PlayerMove Walker(string name = "Player")
    {
        var player = Make(name, tag: "Player");
        Box(player);
        var move = player.AddComponent<PlayerMove>();
        move.moveSpeed = 5;
        move.footstepAudio = player.AddComponent<AudioSource>();
        move.kachi = player.AddComponent<AudioSource>();
        move.PointLight = Make("PointLight");
        move.GravityUI = Make("GravityUI");
        return move;
    }

    [Fact]
    public void ArrowsWalkTurnPlayFootstepsAndAnimate()
    {
        // Adds a manager holding no controllers.
        Joycons();
        var move = Walker();
        var anim = move.gameObject.AddComponent<Animator>();
        var joyAnim = move.gameObject.AddComponent<JoyAnimetion>();
        joyAnim.anim = anim;
        var keys = move.gameObject.AddComponent<Animetion>();
        keys.joyAnimetion = joyAnim;

        Host.Keys(KeyCode.RightArrow);
        Host.Run(1f);
        // Speed 5 held for one second moves the player about 5 units along x and turns the body to
        // face +x.
        Assert.Equal(5f, move.transform.position.x, 1);
        Assert.True(move.transform.forward.x > 0.5f);
        Assert.True(move.footstepAudio.isPlaying);
        Assert.True(anim.GetBool("walking"));

        Host.Keys();
        // Two frames after the keys are released, the footsteps stop and the walking bool is
        // cleared.
        Host.Frames(2);
        Assert.False(move.footstepAudio.isPlaying);
        Assert.False(anim.GetBool("walking"));

        // With movement locked, half a second of UpArrow leaves z at 0. Once unlocked, the next
        // half second at speed 5 reaches 2.5.
        move.SetCanMove(false);
        Host.Keys(KeyCode.UpArrow);
        Host.Run(0.5f);
        Assert.Equal(0f, move.transform.position.z, 3);
        move.SetCanMove(true);
        Host.Run(0.5f);
        Assert.Equal(2.5f, move.transform.position.z, 1);
    }

    [Fact]
    public void LightItemUnlocksTheLightToggle()
    {
        var move = Walker();
        var items = move.gameObject.AddComponent<ItemActive>();
        // Each named field gets a fresh object of that name through reflection, so the test can
        // read its active state.
        foreach (var f in new[] { "LightUI", "Lightsub", "BONBEUI", "BONBEItem", "BONBEsub", "GoalUI" }) Set(items, f, Make(f));
        items.LightSE = move.gameObject.AddComponent<AudioSource>();
        items.BONBESE = move.gameObject.AddComponent<AudioSource>();
        var item = Make("Light", new Vector3(2, 0, 0), tag: "Item_Light");
        Box(item);
        items.LightItem = item;

        // Before the light item is picked up, L does nothing.
        Tap(KeyCode.L);
        Assert.False(move.PointLight.activeSelf);
        // 0.3 s at speed 5 carries the player about 1.5 along x. The one-unit boxes start to
        // overlap the item at x = 2 once the player passes x = 1.
        Host.Keys(KeyCode.RightArrow);
        Host.Run(0.3f);
        Host.Keys();
        Assert.True(items.LightUI.activeSelf && items.Lightsub.activeSelf);
        Assert.False(item.activeSelf);
        Assert.True(items.LightSE.isPlaying);
        Assert.True(move.LightFlag);

        // Each L press now flips the light, and the click source plays when it comes on.
        Tap(KeyCode.L);
        Assert.True(move.PointLight.activeSelf);
        Assert.True(move.kachi.isPlaying);
        Tap(KeyCode.L);
        Assert.False(move.PointLight.activeSelf);
        Tap(KeyCode.L);
        Assert.True(move.PointLight.activeSelf);
    }

    [Fact]
    public void GravityZoneRaisesGravityWhileInside()
    {
        var move = Walker();
        // A four-unit trigger box named "G" is centred on the player; inside it, gravity is -30
        // and the gravity UI shows.
        Box(Make("G"), 4f, trigger: true);
        Host.Run(0.1f);
        Assert.Equal(-30f, Physics.gravity.y);
        Assert.True(move.GravityUI.activeSelf);

        // At x = 10 the player is outside the box, which reaches only to x = 2, so gravity falls
        // back to -3 and the UI hides.
        move.transform.position = new Vector3(10, 0, 0);
        Host.Run(0.1f);
        Assert.Equal(-3f, Physics.gravity.y);
        Assert.False(move.GravityUI.activeSelf);
    }

    static (StickMove stick, Joycon left, Joycon right, Animator anim) StickPlayer()
    {
        // pads[0] is the left controller and pads[1] the right, in the order given.
        var pads = Joycons(true, false);
        // The camera has no rotation, so its forward is world +z.
        var camera = Make("Camera", new Vector3(0, 5, -10), tag: "MainCamera");
        camera.AddComponent<Camera>();
        var player = Make("Player");
        var anim = player.AddComponent<Animator>();
        var stick = player.AddComponent<StickMove>();
        stick.targetObject = player;
        stick.cameraob = camera;
        stick.cameratarget = Make("CameraTarget");
        stick.footstepAudio = player.AddComponent<AudioSource>();
        // rotatesmooth is set through reflection.
        Set(stick, "rotatesmooth", 0.05f);
        player.AddComponent<JoyAnimetion>().anim = anim;
        return (stick, pads[0], pads[1], anim);
    }

    [Fact]
    public void StickWalksRelativeToCameraAndStopsWhileHeld()
    {
        var (stick, left, _, anim) = StickPlayer();
        // Full forward on the left stick walks 5 units along the camera's forward, +z, in one
        // second without drifting on x.
        left.stick = new[] { 0f, 1f };
        Host.Run(1f);
        Assert.Equal(5f, stick.transform.position.z, 1);
        Assert.Equal(0f, stick.transform.position.x, 1);
        Assert.True(stick.footstepAudio.isPlaying);
        Assert.True(anim.GetBool("walking"));

        // While locked, the position holds at 5 and the footsteps stop; once unlocked, another
        // half second adds 2.5.
        stick.SetCanMove(false);
        Host.Run(0.5f);
        Assert.Equal(5f, stick.transform.position.z, 1);
        Assert.False(stick.footstepAudio.isPlaying);
        stick.SetCanMove(true);
        Host.Run(0.5f);
        Assert.Equal(7.5f, stick.transform.position.z, 1);
    }

    [Fact]
    public void RightDpadTurnsAndFlipsOncePerHalfSecond()
    {
        var (stick, _, right, _) = StickPlayer();
        // Holding right for half a second gives a yaw of 90; switching to left for the next half
        // second ends at 270.
        right.SetButton(Joycon.Button.DPAD_RIGHT, true);
        Host.Run(0.5f);
        Assert.Equal(90f, stick.transform.eulerAngles.y, 0);
        right.SetButton(Joycon.Button.DPAD_RIGHT, false);
        right.SetButton(Joycon.Button.DPAD_LEFT, true);
        Host.Run(0.5f);
        Assert.Equal(270f, stick.transform.eulerAngles.y, 0);
        right.SetButton(Joycon.Button.DPAD_LEFT, false);

        // DPAD_DOWN flips the body by 180 within a single step.
        right.SetButton(Joycon.Button.DPAD_DOWN, true);
        Host.Step();
        Assert.Equal(180f, stick.transform.eulerAngles.y, 1);
        // After the reset to identity, a release and a new press only a step later do not flip
        // again, so the yaw stays 0: one flip per half second.
        stick.transform.rotation = Quaternion.identity;
        right.SetButton(Joycon.Button.DPAD_DOWN, false);
        Host.Step();
        right.SetButton(Joycon.Button.DPAD_DOWN, true);
        Host.Step();
        Assert.Equal(0f, stick.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void CamerasKeepTheirOffsetAndSwitchWithJoycons()
    {
        // The manager starts with an empty controller list, which leaves CameraFollow enabled and
        // camerasc disabled.
        var manager = Make("JoyconManager").AddComponent<JoyconManager>();
        var player = Make("都音 瀬里髪");
        var camera = Make("Camera", new Vector3(0, 5, -10));
        var follow = camera.AddComponent<CameraFollow>();
        follow.followSpeed = 60;
        var sc = camera.AddComponent<camerasc>();
        sc.followSpeed = 60;
        // target and diff are set through reflection; the player object has the name Stage gives
        // the player.
        Set(sc, "target", player);
        Set(sc, "diff", new Vector3(0, -3, 6));
        var switcher = camera.AddComponent<CameraSwitcher>();
        switcher.cameraFollow = follow;
        switcher.cameraSc = sc;

        Host.Step();
        Assert.True(follow.enabled);
        Assert.False(sc.enabled);
        player.transform.position = new Vector3(4, 0, 2);
        Host.Step();
        // With follow speed 60 the camera catches up in one step and keeps its starting offset:
        // player (4, 0, 2) plus (0, 5, -10) is (4, 5, -8).
        Assert.Equal(new Vector3(4, 5, -8), camera.transform.position);

        // Adding a controller switches to camerasc on the next step.
        manager.j.Add(new Joycon(true));
        Host.Step();
        Assert.False(follow.enabled);
        Assert.True(sc.enabled);
        player.transform.position = new Vector3(0, 0, 0);
        Host.Step();
        // camerasc places the camera at the player minus diff: (0, 0, 0) minus (0, -3, 6) is (0,
        // 3, -6).
        Assert.Equal(new Vector3(0, 3, -6), camera.transform.position);
    }

    [Fact]
    public void TurnKeysFaceSidesOfTheCameraTarget()
    {
        var target = Make("CameraTarget");
        target.transform.rotation = Quaternion.Euler(0, 30, 0);
        var turner = Make("Player").AddComponent<addrotation>();
        turner.cameratarget = target;
        Set(turner, "rotatesmooth", 0.05f);

        Host.Keys(KeyCode.U);
        Host.Run(0.5f);
        Assert.Equal(300f, turner.transform.eulerAngles.y, 0);
        Host.Keys(KeyCode.I);
        Host.Run(0.5f);
        Assert.Equal(120f, turner.transform.eulerAngles.y, 0);
        Tap(KeyCode.K);
        Assert.Equal(210f, turner.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void JumpPinsAtFiveSpawnsAheadAndTiltsCamera()
    {
        var camera = Make("Camera");
        var player = Make("Player");
        player.AddComponent<Rigidbody>();
        var jump = player.AddComponent<PlayerJump>();
        jump.jumpForce = 20;
        jump.mainCamera = camera;
        jump.spawnObject = Host.Prefab("Spawn");

        Host.Step();
        // One step after Jump, the camera is already tilted to 30 degrees about x.
        jump.Jump();
        Host.Step();
        Assert.Equal(30f, camera.transform.eulerAngles.x, 1);
        Host.Run(0.5f);
        // Half a second in, the player is pinned at height 5 with a kinematic body, and nothing
        // has spawned yet.
        Assert.Equal(5f, player.transform.position.y, 3);
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);
        Assert.Null(GameObject.Find("Spawn(Clone)"));
        Host.Run(1f);
        // By 1.5 s the spawned object appears at (0, 6, 2), one unit above and two ahead of the
        // pinned player at (0, 5, 0).
        Assert.Equal(new Vector3(0, 6, 2), GameObject.Find("Spawn(Clone)").transform.position);

        Host.Run(5f);
        // At 6.5 s the camera is tilting back and the body is dynamic again.
        Assert.True(camera.transform.eulerAngles.x < 30f);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);

        // Just after the camera is back, a new jump is pinned at 5 again.
        Host.Run(4.5f);
        Assert.Equal(0f, camera.transform.eulerAngles.x);
        // The player is reset to the origin before the second jump, so the height check measures
        // the new pin.
        player.transform.position = Vector3.zero;
        jump.Jump();
        Host.Run(0.5f);
        Assert.Equal(5f, player.transform.position.y, 3);
    }
}
