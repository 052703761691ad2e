/*
 * Turns on the AudioListener that FindObjectOfType returns at start, doing nothing if none is
 * found.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    void Start()
    {
        // 他のシーンでも無効にされてる AudioListener を復活させる
        AudioListener listener = FindObjectOfType<AudioListener>();
        if (listener != null)
        {
            listener.enabled = true;
        }
    }
}
