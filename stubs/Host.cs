// The host's side of the Unity stand-in: what the editor and the player would do. It builds nothing itself;
// the example and the tests build scenes in code, then play them frame by frame through this class.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityHost
{
    public static class Host
    {
        public static float frameLength = 1f / 60f;
        public static IReadOnlyList<string> Errors => Engine.errors;

        // Empties the scene and every global the engine keeps, as a fresh start of the player.
        public static void Reset()
        {
            foreach (var g in Engine.objects.ToList())
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            Engine.objects.Clear(); Engine.coroutines.Clear(); Engine.invokes.Clear(); Engine.destroys.Clear();
            Engine.contacts.Clear(); Engine.scenes.Clear(); Engine.errors.Clear();
            Engine.playing = Engine.building = false;
            Engine.pendingScene = null;
            Engine.time = Engine.realtime = Engine.fixedAccumulator = 0;
            Engine.fixedSteps = 0;
            Time.timeScale = 1f; Time.frameCount = 0; Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Input.held.Clear(); Input.downFrame.Clear(); Input.upFrame.Clear();
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            AudioListener.volume = 1f;
            PlayerPrefs.floats.Clear();
            Application.targetFrameRate = -1;
            UnityEngine.Random.rng = new System.Random(0);
            SceneManager.Clear();
            frameLength = 1f / 60f;
        }

        // A prefab: an object kept out of the scene, never updated or found, only copied by Instantiate.
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        // The builder runs when SceneManager.LoadScene(name) takes effect.
        public static void Scene(string name, Action build) => Engine.scenes[name] = build;

        // Starts play: the objects built so far get Awake and OnEnable.
        public static void Play()
        {
            if (Engine.playing) return;
            Engine.playing = true;
            Engine.AwakeAll();
        }

        // Holds exactly these keys (releasing the others) for the frames that follow.
        public static void Keys(params KeyCode[] keys)
        {
            foreach (var k in Input.held.Except(keys).ToList()) Input.Set(k, false);
            foreach (var k in keys) Input.Set(k, true);
        }

        public static void Step()
        {
            Play();
            Time.unscaledDeltaTime = frameLength;
            Time.deltaTime = frameLength * Time.timeScale;
            Engine.time += Time.deltaTime;
            Engine.realtime += frameLength;
            Engine.CallStarts();
            float frameDelta = Time.deltaTime;
            Engine.fixedAccumulator += frameDelta;
            Time.deltaTime = Time.fixedDeltaTime;
            while (frameDelta > 0 && Engine.fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                Engine.fixedAccumulator -= Time.fixedDeltaTime;
                Engine.FixedStep();
            }
            Time.deltaTime = frameDelta;
            Engine.Broadcast("Update");
            Engine.RunCoroutines(false);
            Engine.RunInvokes();
            Engine.Broadcast("LateUpdate");
            Engine.RunDestroys();
            SceneManager.LoadPending();
            Time.frameCount++;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Step();
        }

        // Runs frames for this many seconds of real (unscaled) time.
        public static void Run(float seconds) => Frames((int)Math.Ceiling(seconds / frameLength - 1e-4));
    }
}
