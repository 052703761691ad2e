/*
 * Fires a slam on Tatakituke whenever the left Joy-Con's Y acceleration exceeds swingThreshold and
 * the cooldown has passed. SHOULDER_2 held with at least 150 gauge points makes it an enhanced
 * slam that spends those 150; otherwise, even with the button held but too little gauge, the else
 * branch gives a normal slam.
 */
using System.Collections.Generic;
using UnityEngine;

public class L_JoyVer : MonoBehaviour
{
    private List<Joycon> joycons;
    private Joycon joyconL;

    public Tatakituke tatakiScript;

    public GaugeController gaugeController;

    [Header("縦振り判定のしきい値")]
    public float swingThreshold = 2.5f;

    [Header("クールダウン時間（秒）")]
    public float cooldownTime = 0.5f;  // 打撃後の待機時間
    private float lastSwingTime = -Mathf.Infinity;  // 前回の振った時間

    void Start()
    {
        joycons = JoyconManager.Instance.j;
        gaugeController = FindObjectOfType<GaugeController>();
        if (joycons.Count > 0)
        {
            joyconL = joycons.Find(c => c.isLeft);
        }

    }

    void Update()
    {
        // With no left Joy-Con found in Start, nothing below runs.
        if (joyconL == null) return;

        Vector3 accel = joyconL.GetAccel();

        if (Time.time >= lastSwingTime + cooldownTime &&
            accel.y > swingThreshold &&
            joyconL.GetButton(Joycon.Button.SHOULDER_2) &&
            gaugeController.GaugePoint >= 150f)
        {
            lastSwingTime = Time.time;
            tatakiScript.RequestEnhancedSlam();
            gaugeController.AddGaugePoint(-150);
        }
        else if (Time.time >= lastSwingTime + cooldownTime &&accel.y > swingThreshold)
        {
            lastSwingTime = Time.time;
            tatakiScript.RequestNormalSlam();
        }
    }
}
