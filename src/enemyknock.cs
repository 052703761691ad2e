/*
 * Flings this enemy toward the scene object named "吹っ飛び着地点" when KnockbackToTarget is called, as
 * Attack does on a hit. isKnockedBack allows only one knockback per knockbackDuration, until
 * ResetKnockback clears it.
 */
using UnityEngine;

public class EnemyKnock : MonoBehaviour
{
    public Transform knockbackTarget; // 吹き飛ばしの対象
    public float knockbackForce = 10f; // 吹き飛ばしの力
    public float knockbackDuration = 0.5f; // 吹き飛ばしの持続時間

    private Rigidbody rb;
    private bool isKnockedBack;
    private GameObject huttobimokuhyou;

    void Start()
    {   
        // GameObject.Find returns null when no object has this name, and then the next line
        // throws.
        huttobimokuhyou = GameObject.Find("吹っ飛び着地点");
        knockbackTarget = huttobimokuhyou.GetComponent<Transform>();

        rb = GetComponent<Rigidbody>();
    }

    // 吹き飛ばしの方向を設定
    public void KnockbackToTarget()
    {
        if (!isKnockedBack && knockbackTarget != null)
        {
            isKnockedBack = true;

            // 吹き飛ばす方向をターゲットの方向に設定し、力を加える
            Vector3 direction = (knockbackTarget.position - transform.position).normalized;
            // The fixed 0.6 lift is added after normalizing and the vector is not normalized
            // again. A flat direction grows to a length of about 1.17, so with force 10 the
            // impulse is about 11.7.
            direction.y = 0.6f;
            // Zeroing velocity first makes the flight independent of how the enemy was already
            // moving.
            rb.velocity = Vector3.zero; // 速度をリセット
            rb.AddForce(direction * knockbackForce, ForceMode.Impulse);

            // 吹き飛ばしが終わるまで一定時間後にリセット
            Invoke(nameof(ResetKnockback), knockbackDuration);
        }
    }

    // 吹き飛ばしの効果をリセット
    private void ResetKnockback()
    {
        isKnockedBack = false;
        
    }
}
