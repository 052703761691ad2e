/*
 * Tests for the start screen, the loading screen, replay, volume persistence, the listener, BGM
 * looping, Joy-Con recentring, animator bools and small scripts. Keyboard input goes through Tap
 * and Host.Keys, and controllers are faked with Joycons. Host.Scene registers a scene whose
 * contents a lambda builds when it loads.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityHost;
using Xunit;

// Game flow, settings and small scripts.
public class FlowAndSettingsTests : SceneTest
{
    static GameStart StartScreen()
    {
        // Builds GameStart with its start text and three child objects so tests can check which of
        // them are shown.
        var start = Make("GameStart").AddComponent<GameStart>();
        start.StartText = Make("StartText");
        start.child1 = Make("child1");
        start.child2 = Make("child2");
        start.child3 = Make("child3");
        return start;
    }

    [Fact]
    public void GameStartHoldsTimeUntilAHeldAndReturn()
    {
        // With this controller setup child3 shows and child2 hides. With Joycons(false) in the
        // next test, the two swap.
        Joycons();
        var start = StartScreen();
        Host.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(start.StartText.activeSelf);
        Assert.True(start.child3.activeSelf);
        Assert.False(start.child2.activeSelf);

        // Return alone keeps time stopped. A is held for one frame first, so it is already down
        // when Return is tapped; time then resumes and the start text hides.
        Tap(KeyCode.Return);
        Assert.Equal(0f, Time.timeScale);
        Host.Keys(KeyCode.A);
        Host.Step();
        Tap(KeyCode.A, KeyCode.Return);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(start.StartText.activeSelf);
    }

    [Fact]
    public void GameStartResumesOnDpadRightThenShake()
    {
        var joycon = Joycons(false)[0];
        var start = StartScreen();
        Host.Step();
        Assert.True(start.child2.activeSelf);
        Assert.False(start.child3.activeSelf);

        // A shake (accel y 6) before DPAD_RIGHT does nothing. After DPAD_RIGHT and two frames, the
        // same shake resumes time.
        joycon.accel = new Vector3(0, 6, 0);
        Host.Step();
        Assert.Equal(0f, Time.timeScale);

        joycon.accel = Vector3.zero;
        joycon.SetButton(Joycon.Button.DPAD_RIGHT, true);
        Host.Step();
        Host.Step();
        joycon.accel = new Vector3(0, 6, 0);
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(start.StartText.activeSelf);
    }

    [Fact]
    public void MainLoadCountsUpThenLoadsMain()
    {
        Host.Scene("Main", () => Make("MainStage"));
        var load = Make("Loading").AddComponent<MainLoad>();
        load.progressText = Make("Progress").AddComponent<Text>();
        load.LoadTime = 2f;
        // Progress has to advance even while timeScale is 0.
        Time.timeScale = 0f;

        // At 0.75 s the progress reads about half. At 1.75 s it shows 100% but Main is not loaded
        // yet. By 2.05 s Main is loaded and the loading object is gone.
        Host.Run(0.75f);
        Assert.InRange(int.Parse(load.progressText.text.TrimEnd('%')), 45, 55);
        Host.Run(1f);
        Assert.Equal("100%", load.progressText.text);
        Assert.Null(GameObject.Find("MainStage"));
        Host.Run(0.3f);
        Assert.NotNull(GameObject.Find("MainStage"));
        Assert.Null(GameObject.Find("Loading"));
    }

    [Fact]
    public void RePlayLoadsItsSceneOnlyWithRHeld()
    {
        Host.Scene("Stage", () => Make("StageRoot"));
        Make("RePlay").AddComponent<RePlay>().sceneName = "Stage";
        // Return alone does nothing. R must be held across a frame and still be down when Return
        // is tapped.
        Tap(KeyCode.Return);
        Assert.Null(GameObject.Find("StageRoot"));

        Host.Keys(KeyCode.R);
        Host.Step();
        Tap(KeyCode.R, KeyCode.Return);
        Assert.NotNull(GameObject.Find("StageRoot"));
    }

    [Fact]
    public void VolumeStepsAreClampedSavedAndSurviveSceneLoad()
    {
        PlayerPrefs.SetFloat("Volume", 0.85f);
        var manager = Make("Volume").AddComponent<VolumeManager>();
        manager.volumeSlider = Make("Slider").AddComponent<Slider>();
        Host.Step();
        // The saved 0.85 is applied on the first frame. Each Up adds 0.1 with a cap of 1: 0.85 →
        // 0.95 → 1.0. Down then gives 0.9, and every change is written to the Volume key.
        Assert.Equal(0.85f, AudioListener.volume, 3);

        Tap(KeyCode.UpArrow);
        Tap(KeyCode.UpArrow);
        Assert.Equal(1f, AudioListener.volume, 3);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Volume"), 3);
        Tap(KeyCode.DownArrow);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("Volume"), 3);

        Slider next = null;
        VolumeManager duplicate = null;
        // The next scene creates another slider first, then NextSlider and a second VolumeManager
        // bound to NextSlider. After the load the first manager survives, adopts NextSlider
        // showing 0.9, and the duplicate is destroyed.
        Host.Scene("Next", () =>
        {
            Make("GaugeBar").AddComponent<Slider>();
            next = Make("NextSlider").AddComponent<Slider>();
            duplicate = Make("Volume").AddComponent<VolumeManager>();
            duplicate.volumeSlider = next;
        });
        SceneManager.LoadScene("Next");
        Host.Step();
        Host.Step();
        Assert.True(manager != null);
        Assert.Same(next, manager.volumeSlider);
        Assert.Equal(0.9f, next.value, 3);
        Assert.True(duplicate == null);
    }

    [Fact]
    public void SoundManagerReenablesTheListener()
    {
        // SoundManager turns a disabled AudioListener back on during its first frame.
        var listener = Make("Camera").AddComponent<AudioListener>();
        listener.enabled = false;
        Make("Sound").AddComponent<SoundManager>();
        Host.Step();
        Assert.True(listener.enabled);
    }

    [Fact]
    public void LoopPlaysIntroOnceThenRestartsMainBgm()
    {
        var bgm = Make("BGM");
        var loop = bgm.AddComponent<Loop>();
        loop.FBGM = bgm.AddComponent<AudioSource>();
        // The intro clip is 1 s and the main clip 2 s. The intro plays at 0.5 s and main has
        // started by 1.1 s. At 3.2 s, past the main clip's 2 s length, main is playing again and
        // the intro has not restarted.
        loop.FBGM.clip = new AudioClip(1f);
        loop.NBGM = bgm.AddComponent<AudioSource>();
        loop.NBGM.clip = new AudioClip(2f);

        Host.Run(0.5f);
        Assert.True(loop.FBGM.isPlaying);
        Assert.False(loop.NBGM.isPlaying);
        Host.Run(0.6f);
        Assert.True(loop.NBGM.isPlaying);
        Host.Run(2.1f);
        Assert.True(loop.NBGM.isPlaying);
        Assert.False(loop.FBGM.isPlaying);
    }

    [Fact]
    public void JoyConCubeFollowsItsControllerAndRecentres()
    {
        var pads = Joycons(true, false);
        var cube = Make("Cube").AddComponent<JoyConCube>();
        // jc_ind 1 ties the cube to pads[1]: its 90° yaw is copied, and DPAD_DOWN recentres the
        // cube to identity.
        cube.jc_ind = 1;
        pads[1].orientation = Quaternion.Euler(0, 90, 0);
        Host.Step();
        Assert.Equal(90f, cube.transform.eulerAngles.y, 1);

        pads[1].SetButton(Joycon.Button.DPAD_DOWN, true);
        Host.Step();
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, cube.transform.rotation), 1);
    }

    [Fact]
    public void JoyConCubeRemovesItselfWithTooFewControllers()
    {
        Joycons(true);
        var cube = Make("Cube").AddComponent<JoyConCube>();
        // With this setup no controller exists at index 1, and the cube destroys itself on its
        // first frame.
        cube.jc_ind = 1;
        Host.Step();
        Assert.True(cube == null);
    }

    [Fact]
    public void ResetJoyRecentresAnyAndLeavesWithNone()
    {
        var pad = Joycons(false)[0];
        Make("Reset").AddComponent<ResetJoy>();
        pad.orientation = Quaternion.Euler(30, 0, 0);
        // DPAD_RIGHT recentres the pad, so GetVector returns identity. After the reset with
        // Joycons(), ResetJoy destroys itself.
        pad.SetButton(Joycon.Button.DPAD_RIGHT, true);
        Host.Step();
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, pad.GetVector()), 1);

        Host.Reset();
        Joycons();
        var lonely = Make("Reset").AddComponent<ResetJoy>();
        Host.Step();
        Assert.True(lonely == null);
    }

    [Fact]
    public void AniAtaSetsAttackBoolsWhileKeysAreDown()
    {
        var g = Make("Player");
        var anim = g.AddComponent<Animator>();
        g.AddComponent<Ani_Ata>();
        // Ata1 is true while S is held and clears when S is released. Tapping C sets Ata2_Right.
        Host.Keys(KeyCode.S);
        Host.Step();
        Assert.True(anim.GetBool("Ata1"));
        Host.Keys();
        Host.Step();
        Assert.False(anim.GetBool("Ata1"));
        Tap(KeyCode.C);
        Assert.True(anim.GetBool("Ata2_Right"));
    }

    [Fact]
    public void SmallScriptsSetFrameRateLogButtonAndDoNothing()
    {
        var g = Make("Misc");
        g.AddComponent<FPS>();
        g.AddComponent<Controller>();
        g.AddComponent<Audio>();
        // Console.Error is swapped for a StringWriter so Controller's message on JoystickButton0
        // can be read. It is restored in finally so later tests write to the real stream. FPS must
        // set 60 and Audio must run without errors.
        var log = new StringWriter();
        var old = System.Console.Error;
        System.Console.SetError(log);
        try { Tap(KeyCode.JoystickButton0); }
        finally { System.Console.SetError(old); }
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Contains("ボタンが押された", log.ToString());
        Assert.Empty(Host.Errors);
    }
}
