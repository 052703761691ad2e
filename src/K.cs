using UnityEngine;
using System.Collections;

/// <summary>
/// Grows this object by 1.5 times when any Joy-Con's acceleration or gyro magnitude passes its
/// threshold.
/// </summary>
public class K : MonoBehaviour
{

    public float KASOKUDO = 5f;
    public float Gyro = 5f; // ジャイロの回転速度のしきい値

    private System.Collections.Generic.List<Joycon> joycons;
    private bool isScaling = false; // 拡大中かどうか

    void Start()
    {
        joycons = JoyconManager.Instance.j;
    }

    void Update()
    {
        if (joycons == null || joycons.Count == 0) return;

        // 加速度チェックと拡大処理（KASOKUDOを使用）
        foreach (var j in joycons)
        {
            Vector3 accel = j.GetAccel();
            if (accel.magnitude > KASOKUDO)
            {
                ActivateSpecialMove();
            }
        }

        // ジャイロチェック（Gyroを使用）
        foreach (var j in joycons)
        {
            Vector3 gyro = j.GetGyro();
            if (gyro.magnitude > Gyro)
            {
                Debug.Log("ジャイロの回転速度が一定値を超えた！処理を実行！");
                ActivateJMove();
            }
        }
    }

    private void ActivateSpecialMove()
    {
        Debug.Log("必殺技発動！！🔥");
        StartCoroutine(ScaleUp());
    }

    /// <summary>
    /// Scales up from the current scale, so repeated runs compound, e.g. 1 to 1.5 to 2.25. A run
    /// requested while one is going is dropped, so a shake over several frames grows it once.
    /// </summary>
    private IEnumerator ScaleUp()
    {
        if (isScaling) yield break;
        isScaling = true;
        Vector3 originalScale = transform.localScale;
        Vector3 targetScale = originalScale * 1.5f; // 1.5倍に拡大
        float duration = 0.5f;                    // 拡大するまでの時間
        float elapsed = 0f;

        while (elapsed < duration)
        {
            // elapsed / duration runs from 0 up to just below 1; the line after the loop snaps to
            // the exact target.
            transform.localScale = Vector3.Lerp(originalScale, targetScale, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }

        transform.localScale = targetScale;
        isScaling = false;
    }

    private void ActivateJMove()
    {
        StartCoroutine(ScaleUp());
    }
}
