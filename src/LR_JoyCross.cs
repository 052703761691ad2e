/*
 * Detects a two-handed downward swing on a pair of Joycon controllers and fires a shockwave. Each
 * frame it reads both gyros and stamps a side's swing time when its angular speed exceeds
 * gyroThreshold and its axis points down enough. When a fresh swing lands within syncTolerance of
 * the other side's last swing, it picks the powered or basic dual attack from the ZL/ZR state and
 * the gauge, subject to JoyconAttackManager. Movement is disabled while the shockwave is active,
 * and attackCooldown throttles detection after each attempt.
 */
using System.Collections.Generic;
using UnityEngine;

public class LR_JoyCross : MonoBehaviour
{
    private Joycon joyconL;
    private Joycon joyconR;

    [Header("調整パラメータ")]
    public float gyroThreshold = 2f;
    public float syncTolerance = 0.25f;
    public float downwardDotThreshold = 0.7f;
    public float attackCooldown = 0.6f;

    /// <summary>
    /// Both times start at negative infinity, which keeps bothSwingInSync false until each side has
    /// swung. The difference of two infinities is NaN, and the difference of an infinity and a
    /// finite time is infinite.
    /// </summary>
    private float leftSwingTime = float.NegativeInfinity;
    private float rightSwingTime = float.NegativeInfinity;
    private float lastAttackTime = float.NegativeInfinity;

    [Header("移動スクリプト（無効化対象）")]
    public MonoBehaviour moveController;

    [Header("リンク")]
    public ShockWave CrossWave;
    public GaugeController gaugeController;

    void Start()
    {
        List<Joycon> joycons = JoyconManager.Instance.j;
        gaugeController = FindObjectOfType<GaugeController>();
        if (joycons.Count > 0)
        {
            joyconL = joycons.Find(c => c.isLeft);
            joyconR = joycons.Find(c => !c.isLeft);
        }
    }

    void Update()
    {
        if (moveController != null && CrossWave != null)
        {
            // This runs before the controller checks, so movement is still toggled when no Joycons
            // were found.
            moveController.enabled = !CrossWave.IsActive;
        }

        if (joyconL == null || joyconR == null)
        {
            return;
        }

        float now = Time.time;
        // The cooldown starts after every evaluated attempt, including attempts that misfire for
        // lack of gauge.
        if (now - lastAttackTime < attackCooldown)
        {
            return;
        }

        Vector3 gyroL = joyconL.GetGyro();
        Vector3 gyroR = joyconR.GetGyro();

        float speedL = gyroL.magnitude;
        float speedR = gyroR.magnitude;

        Vector3 dirL = gyroL.normalized;
        Vector3 dirR = gyroR.normalized;

        // The dot with world down is the cosine of the angle between the gyro vector and down, so
        // the default 0.7 accepts directions within about 45 degrees.
        float dotL = Vector3.Dot(dirL, Vector3.down);
        float dotR = Vector3.Dot(dirR, Vector3.down);

        bool isSwingLeft = speedL > gyroThreshold && dotL > downwardDotThreshold;
        bool isSwingRight = speedR > gyroThreshold && dotR > downwardDotThreshold;

        if (isSwingLeft)
            leftSwingTime = now;
        if (isSwingRight)
            rightSwingTime = now;

        // Example: a left swing at 10.00 s and a right swing at 10.20 s differ by 0.20 < 0.25 and
        // count as in sync; at 10.30 s the gap of 0.30 fails.
        bool bothSwingInSync = Mathf.Abs(leftSwingTime - rightSwingTime) < syncTolerance;

        bool zlHeld = joyconL.GetButton(Joycon.Button.SHOULDER_2);
        bool zrHeld = joyconR.GetButton(Joycon.Button.SHOULDER_2);

        float gaugePoint = gaugeController.GaugePoint;

        // Evaluated on a frame where either side swings while the other side's last swing is within
        // syncTolerance.
        if ((isSwingLeft || isSwingRight) && bothSwingInSync)
        {
            // The powered attack needs both triggers held and a gauge of 100, and the basic attack
            // needs neither trigger and a gauge of 50. Holding only one trigger falls through to
            // the misfire branch.
            if (zlHeld && zrHeld && gaugePoint >= 100 &&
                JoyconAttackManager.Instance.CanTriggerAttack(JoyconAttackManager.AttackType.PowerDual))
            {
                TriggerDualPowerAttack();
                JoyconAttackManager.Instance.RegisterAttack(JoyconAttackManager.AttackType.PowerDual);
            }
            else if (!zlHeld && !zrHeld && gaugePoint >= 50 &&
                     JoyconAttackManager.Instance.CanTriggerAttack(JoyconAttackManager.AttackType.BasicDual))
            {
                TriggerBasicDualAttack();
                JoyconAttackManager.Instance.RegisterAttack(JoyconAttackManager.AttackType.BasicDual);
            }
            else
            {
                Debug.Log("ゲージ不足 or 条件不一致で攻撃不発");
            }

            lastAttackTime = now;
            // Clearing both times stops the same pair of swings from firing again once the
            // cooldown expires.
            ResetSwingTimes();
        }
    }

    private void TriggerDualPowerAttack()
    {
        Debug.Log("★★ 強化攻撃（ZL+ZR+両手下振り）発動！");
        CrossWave.LaunchPowerUPShockwave();
    }

    private void TriggerBasicDualAttack()
    {
        Debug.Log("★ 通常攻撃（両手下振り）発動！");
        CrossWave.LaunchShockwave();
    }

    private void ResetSwingTimes()
    {
        leftSwingTime = float.NegativeInfinity;
        rightSwingTime = float.NegativeInfinity;
    }
}
