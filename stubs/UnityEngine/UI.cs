// Stand-in for Unity's UnityEngine.UI, UnityEngine.Events and UnityEngine.SceneManagement (the host engine
// is not here): UI state without drawing, events, and scene loading through scenes the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.UI
{
    // value always stays within minValue..maxValue.
    public class Slider : Behaviour
    {
        readonly float min = 0f;
        float max = 1f, current;
        public float minValue => min;
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Mathf.Clamp(value, min, max); }
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Loads at the end of the frame: every object not kept is destroyed, then the host's builder runs.
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.pendingScene = sceneName;
            else Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void LoadPending()
        {
            string name = Engine.pendingScene;
            if (name == null) return;
            Engine.pendingScene = null;
            foreach (var g in Engine.SceneObjects().Where(g => g.transform.parent == null && !g.kept)) Engine.DestroyNow(g);
            Engine.building = true;
            try { Engine.scenes[name](); } finally { Engine.building = false; }
            Engine.AwakeAll();
            sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
        }

        internal static void Clear() => sceneLoaded = null;
    }
}
