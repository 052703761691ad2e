using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Persists across scene loads as a single instance. A duplicate created by loading a scene
/// hands its slider to the instance and destroys itself, so the sceneLoaded handler is registered
/// only once.
/// </summary>
public class VolumeManager : MonoBehaviour
{
    public Slider volumeSlider;
    private static VolumeManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
        {
            instance.volumeSlider = volumeSlider;
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Restores the saved level, defaulting to full volume, 1, when nothing is saved yet.
        AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1f);
        if (volumeSlider != null)
        {
            volumeSlider.value = AudioListener.volume;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            ChangeVolume(0.1f);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            ChangeVolume(-0.1f);
        }

        // Re-synced every frame so the slider always shows the current listener volume.
        if (volumeSlider != null)
        {
            volumeSlider.value = AudioListener.volume;
        }
    }

    public void ChangeVolume(float amount)
    {
        // Clamped to 0..1, so 0.95 + 0.1 gives 1. Every change is saved.
        float newVolume = Mathf.Clamp(AudioListener.volume + amount, 0f, 1f);
        AudioListener.volume = newVolume;
        if (volumeSlider != null)
        {
            volumeSlider.value = newVolume;
        }
        PlayerPrefs.SetFloat("Volume", newVolume);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The previous slider went away with its scene; the new scene's own VolumeManager handed
        // over its slider in Awake (none if the scene has no volume slider).
        if (volumeSlider != null)
        {
            volumeSlider.value = AudioListener.volume;
        }
    }
}
