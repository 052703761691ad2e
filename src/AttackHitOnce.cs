/*
 * Applies at most one hit to each target per activation. On trigger entry it checks the collider
 * against targetTags and records the object in hitTargets, so later entries by the same object are
 * ignored. It then deals damage, adds gauge points and applies knockback. The hit set lasts until
 * the component is disabled, so turning the hitbox off and on defines one attack window.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackHitOnce : MonoBehaviour
{
    [Header("攻撃の種類")]
    public AttackType attackType;

    [Header("攻撃の基本ダメージ")]
    public int damage = 10;

    [Header("当たる対象のTag（複数可）")]
    public string[] targetTags = new string[] { "Enemy", "Boss" };

    [Header("ノックバック設定")]
    public float knockbackForce = 5f;
    public float verticalLift = 0.5f;
    public float Gauge = 10f;

    /// <summary>
    /// Holds the objects already hit during the current activation.
    /// </summary>
    private HashSet<GameObject> hitTargets = new HashSet<GameObject>();
    private GaugeController gaugeController;

    private void Start()
    {
        gaugeController = FindObjectOfType<GaugeController>();
    }

    private void OnTriggerEnter(Collider other)
    {
        bool isTarget = false;

        foreach (string tag in targetTags)
        {
            if (other.CompareTag(tag))
            {
                isTarget = true;
                break;
            }
        }

        // A Sandbag-tagged collider reaches the Sandbag branch at the end only if "Sandbag" is
        // also listed in targetTags, because every other collider returns here.
        if (!isTarget) return;

        GameObject target = other.gameObject;

        // すでに一回目のヒット対象になっていたら何もしない
        if (hitTargets.Contains(target)) return;

        hitTargets.Add(target);

        // HP処理
        EneHitPoint hp = target.GetComponent<EneHitPoint>();
        if (hp != null)
        {
            hp.TakeDamage(damage);
        }

        if (gaugeController != null)
        {
            gaugeController.AddGaugePoint(Gauge);
        }

        // ノックバック処理
        Rigidbody rb = target.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // The vertical part is overwritten, so any height difference is lost. Example: a
            // target 3 units along +x with verticalLift 0.5 gives (1, 0.5, 0), which the normalize
            // below turns into about (0.89, 0.45, 0) before it is scaled by knockbackForce.
            Vector3 knockbackDir = (target.transform.position - transform.position).normalized;
            knockbackDir.y = verticalLift;

            rb.velocity = Vector3.zero;  // 慣性リセット
            rb.AddForce(knockbackDir.normalized * knockbackForce, ForceMode.Impulse);
        }

        // Sandbagの場合
        if (other.CompareTag("Sandbag"))
        {
            SandbagHit sandbagHit = other.GetComponent<SandbagHit>();
            if (sandbagHit != null)
            {
                sandbagHit.TakeHit(attackType);
            }
        }
    }

    private void OnDisable()
    {
        // 攻撃終了後に次の攻撃でまた当たるようリセット
        hitTargets.Clear();
    }
}
