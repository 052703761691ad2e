/*
 * Detects horizontal swings on both Joy-Cons independently and turns each into a chain punch or a
 * Nagiharai sweep. Each frame a hand's gyro Z goes into a three-sample buffer; a swing needs two
 * of those samples over swingThreshold plus strong X acceleration with small Y and Z.
 * JoyconAttackManager and a per-hand cooldown then gate it; SHOULDER_2 held with 50 gauge points
 * gives a punch, otherwise the sign of the current gyro Z picks the sweep. The hands keep separate
 * buffers and timestamps but share every threshold.
 */
using System.Collections.Generic;
using UnityEngine;

public class LR_JoyYoko : MonoBehaviour
{
    private List<Joycon> joycons;
    private Joycon joyconL;
    private Joycon joyconR;

    [Header("横振り判定のしきい値")]
    public float swingThreshold = 2f; // Z軸のしきい値
    public float accelThreshold = 1.0f; // X軸加速度の最低値
    public float maxVerticalAccel = 1.2f; // X軸以外の加速度が許容される上限値

    [Header("Z軸回転での内外識別")]
    public float outwardZThreshold = 1.2f; // 外向き（外側へ）
    public float inwardZThreshold = 0.5f; // 内向き（内側へ）

    [Header("フラグ制御")]
    public bool enableOuterSwing = true;   // 外側振りの判定を有効
    public bool enableInnerSwing = true;   // 内側振りの判定を有効

    [Header("連携スクリプト")]
    public NagiharaiController lNagiharai; // 左手用
    public ChainPunch lPunch;
    public NagiharaiController rNagiharai; // 右手用
    public ChainPunch rPunch;
    public GaugeController gaugeController;

    [Header("クールダウン時間（秒）")]
    public float cooldownTime = 0.5f;  // 打撃後の待機時間
    private float lastSwingTimeL = -Mathf.Infinity;  // 前回の振った時間
    private float lastSwingTimeR = -Mathf.Infinity;  // 前回の振った時間

    /// <summary>
    /// Recent gyro Z readings per hand, one added per frame and trimmed to bufferSize.
    /// </summary>
    private Queue<float> gyroZBufferL = new Queue<float>();
    private Queue<float> gyroZBufferR = new Queue<float>();
    private int bufferSize = 3;


    void Start()
    {
        joycons = JoyconManager.Instance.j;
        gaugeController = FindObjectOfType<GaugeController>();
        if (joycons.Count > 0)
        {
            // First left and first right controller in the list; either may be null, which just
            // skips that hand in Update.
            joyconL = joycons.Find(c => c.isLeft);
            joyconR = joycons.Find(c => !c.isLeft);
        }
    }

    void Update()
    {
        if (joyconL != null)
            HandleJoyconLeft();

        if (joyconR != null)
            HandleJoyconRight();
    }

    void HandleJoyconLeft()
    {
        Vector3 gyro = joyconL.GetGyro();
        Vector3 accel = joyconL.GetAccel();

        float gyroZ = gyro.z;

        UpdateGyroBuffer(gyroZBufferL, gyroZ);
        bool canSwing = JoyconAttackManager.Instance.CanTriggerSwing(true);

        // Example with defaults: buffer {2.4, 1.1, -2.6} has two magnitudes over 2, and accel
        // (1.5, 0.3, 0.9) passes since 1.5 > 1.0 and 0.3 and 0.9 are under 1.2; an accel z of 1.3
        // would fail.
        if (IsSwingBuffered(gyroZBufferL, swingThreshold) &&
            Mathf.Abs(accel.x) > accelThreshold &&
            Mathf.Abs(accel.y) < maxVerticalAccel &&
            Mathf.Abs(accel.z) < maxVerticalAccel)
        {
            if (!canSwing) return; // 他方で攻撃中なら処理しない

            if (Time.time < lastSwingTimeL + cooldownTime) return;

            if (joyconL.GetButton(Joycon.Button.SHOULDER_2) && gaugeController.GaugePoint >= 50f)
            {
                lPunch.TriggerLeftPunch();
            }
            else
            {
                // Uses only this frame's gyro Z, not the buffer, and the bands leave a gap: with
                // defaults a value of -0.8 is neither below -1.2 nor above 0.5, so no sweep
                // starts.
                bool isOuter = gyroZ < -outwardZThreshold;
                bool isInner = gyroZ > inwardZThreshold;

                if (isOuter && enableOuterSwing)
                {
                    Debug.Log("[LEFT] Outer swing triggered");
                    lNagiharai?.StartRotation(NagiharaiController.SwingType.LeftInner);
                }
                else if (isInner && enableInnerSwing)
                {
                    Debug.Log("[LEFT] Inner swing triggered");
                    lNagiharai?.StartRotation(NagiharaiController.SwingType.LeftOuter);
                }
            }

            // Reached even when the gap above started no attack, so such a swing still costs the
            // cooldown and is registered.
            lastSwingTimeL = Time.time;
            JoyconAttackManager.Instance.RegisterSwing(true);


        }
    }

    void HandleJoyconRight()
    {
        Vector3 gyro = joyconR.GetGyro();
        Vector3 accel = joyconR.GetAccel();

        float gyroZ = gyro.z;

        UpdateGyroBuffer(gyroZBufferR, gyroZ);
        bool canSwing = JoyconAttackManager.Instance.CanTriggerSwing(false);

        if (IsSwingBuffered(gyroZBufferR, swingThreshold) &&
            Mathf.Abs(accel.x) > accelThreshold &&
            Mathf.Abs(accel.y) < maxVerticalAccel &&
            Mathf.Abs(accel.z) < maxVerticalAccel)

        {
            if (!canSwing) return; // 他方で攻撃中なら処理しない

            if (Time.time < lastSwingTimeR + cooldownTime) return;

            if (joyconR.GetButton(Joycon.Button.SHOULDER_2) && gaugeController.GaugePoint >= 50f)
            {
                rPunch.TriggerRightPunch();
            }
            else
            {
                // Same bands as the left hand; here a negative Z maps to RightOuter and a positive
                // one to RightInner.
                bool isOuter = gyroZ < -outwardZThreshold;
                bool isInner = gyroZ > inwardZThreshold;

                if (isOuter && enableOuterSwing)
                {
                    Debug.Log("[RIGHT] Outer swing triggered");
                    rNagiharai?.StartRotation(NagiharaiController.SwingType.RightOuter);
                }
                else if (isInner && enableInnerSwing)
                {
                    Debug.Log("[RIGHT] Inner swing triggered");
                    rNagiharai?.StartRotation(NagiharaiController.SwingType.RightInner);
                }

            }

            lastSwingTimeR = Time.time;
            JoyconAttackManager.Instance.RegisterSwing(false);


        }
    }
    void UpdateGyroBuffer(Queue<float> buffer, float newVal)
    {
        buffer.Enqueue(newVal);
        // Drops the oldest once past bufferSize, so with 3 the queue holds the last three frames.
        if (buffer.Count > bufferSize) buffer.Dequeue();
    }

    bool IsSwingBuffered(Queue<float> buffer, float threshold)
    {
        int count = 0;
        foreach (var val in buffer)
        {
            // Compares the magnitude, so readings of either sign count.
            if (Mathf.Abs(val) > threshold) count++;
        }
        // With fewer than two entries, as on the first frame, this is false.
        return count >= 2; // 3フレーム中2つが条件を超えていれば
    }
}
