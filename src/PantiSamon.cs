/*
 * Spawns objectToSpawn at this transform when C is pressed, or when targetObject gains 4 or more
 * in Z within a 0.2 s window. After each spawn, further spawns are blocked for coolDownTime. Each
 * spawn gets its own timer that destroys it 2.75 s later if it still exists. An expired window
 * resets the flag, the baseline Z and the start time.
 */
using UnityEngine;
using System.Collections;

public class PantiSamon : MonoBehaviour
{
    public GameObject objectToSpawn;
    public float coolDownTime = 2.0f;
    private GameObject spawnedObject;
    public Transform targetObject; // ŠÄ‹‚·‚éƒIƒuƒWƒFƒNƒg
    private float previousZ; // ‘O‰ñ‚ÌZÀ•W‚ğ•Û‘¶
    private bool flag = false; // ˆÚ“®”»’èƒtƒ‰ƒO
    private float startTime; // ŠÄ‹‚ğŠJn‚µ‚½ŠÔ
    private bool isCoolingDown = false;

    void Start()
    {
        if (targetObject != null)
        {
            previousZ = targetObject.position.z;
        }
        startTime = Time.time; // ŠÄ‹Šó‚ğ‹L˜^
    }

    void Update()
    {
        // PÌ‚ğ—ˆ‚Ä‚Ù‚µ‚¢ @¨ƒL[I
        if (Input.GetKeyDown(KeyCode.C) && !isCoolingDown)
        {
            SpawnObject();
        }

        if (targetObject != null)
        {
            float currentTime = Time.time; // Œ»İ‚ÌŠÔ‚ğæ“¾
            float currentZ = targetObject.position.z; // Œ»İ‚ÌZÀ•W‚ğæ“¾

            if (currentTime - startTime <= 0.2f)
            {
                if (currentZ - previousZ >= 4) // ZÀ•W‚Ì•Ï‰»—Ê‚ª4ˆÈã‚Ìê‡
                {
                    flag = true; // ˆÚ“®”»’èƒtƒ‰ƒO‚ğtrue‚É
                }
            }
            else
            {
                flag = false;
                startTime = currentTime;
                previousZ = currentZ;
            }

            // Because the flag is cleared right after spawning, it stays true only while a spawn
            // is held back by the cooldown.
            if (flag && !isCoolingDown)
            {
                SpawnObject();
                flag = false; // flag‚ð‰Šú‰»
            }
        }
    }

    public bool GetFlagStatus()
    {
        return flag;
    }

    void SpawnObject()
    {
        if (objectToSpawn != null)
        {
            // Each spawn is destroyed 2.75 s after it appears, if still present.
            spawnedObject = Instantiate(objectToSpawn, transform.position, transform.rotation);
            StartCoroutine(DestroyAfterTime(2.75f));
            // Both the key path and the movement path check isCoolingDown. With the default 2 s, a
            // spawn at 10 s allows the next one at 12 s.
            StartCoroutine(CoolDown());
        }
    }

    IEnumerator DestroyAfterTime(float time)
    {
        // このタイマーの生成物を覚えておく（後の生成で上書きされるため）
        GameObject spawned = spawnedObject;
        yield return new WaitForSeconds(time);
        if (spawned != null)
        {
            Destroy(spawned);
        }
    }

    IEnumerator CoolDown()
    {
        isCoolingDown = true;
        yield return new WaitForSeconds(coolDownTime);
        isCoolingDown = false;
    }
}
