/*
 * Watches targetObject's X position in windows of 0.2 s. Within a window, it sets a flag readable
 * through GetFlagStatus and plays A once X has dropped by 2 or more from the window's starting X;
 * for example, 5 to 2.5 flags. When a window expires, the flag clears and both the baseline X and
 * start time reset to the current values.
 */
using UnityEngine;

public class MonitorObject : MonoBehaviour
{
    public Transform targetObject; // ŠÄ‹‚·‚éƒIƒuƒWƒFƒNƒg
    private float previousX; // ‘O‰ñ‚ÌXÀ•W‚ğ•Û‘¶
    private bool flag = false; // ˆÚ“®”»’èƒtƒ‰ƒO
    private float startTime; // ŠÄ‹‚ğŠJn‚µ‚½ŠÔ
    public AudioSource A;

    public bool GetFlagStatus()
    {
        return flag;
    }

    void Start()
    {
        if (targetObject != null)
        {
            previousX = targetObject.position.x;
        }
        startTime = Time.time; // ŠÄ‹ŠJnŠÔ‚ğ‹L˜^
    }

    void Update()
    {
        if (targetObject != null)
        {
            float currentTime = Time.time; // Œ»İ‚ÌŠÔ‚ğæ“¾
            float currentX = targetObject.position.x; // Œ»İ‚ÌXÀ•W‚ğæ“¾

            if (currentTime - startTime <= 0.2f)
            {
                if (currentX - previousX <= -2)
                {
                    // The clip is started only if it isn't already playing, so it plays once.
                    flag = true; // ˆÚ“®”»’èƒtƒ‰ƒO‚ğtrue‚É
                    if (!A.isPlaying) A.Play();
                }
            }
            else
            {
                flag = false;
                startTime = currentTime;
                previousX = currentX;
            }
        }
    }
}
