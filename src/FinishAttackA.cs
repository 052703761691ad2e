using UnityEngine;

/// <summary>
/// When it touches an "Enemy"-tagged collider, it clears the enemy's Rigidbody velocity and pushes
/// it forward and down relative to this object. After effectDelay seconds it spawns an effect ahead
/// of and below this object, and it destroys itself after 5.5 seconds.
/// </summary>
public class FinishAttackA : MonoBehaviour
{
    public GameObject effectPrefab;
    public float knockbackForce = 10f;
    public float effectLifetime = 5f;
    public float effectDelay = 1f; // 敵が飛んだあと何秒後に演出を出すか
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            // 敵にぶつかった時に自分の前方向に吹き飛ばす処理（下方向付き）
            Rigidbody knockback = other.GetComponent<Rigidbody>();
            // Forward plus down, normalised, gives a 45-degree downward slope when forward is
            // level: (0,0,1)+(0,-1,0) becomes (0,-0.707,0.707), so the default impulse of 10 is
            // split about 7.07 down and 7.07 forward.
            if (knockback != null)
            {
                // 自分の前方向＋下向きの斜め方向に吹き飛ばし
                Vector3 direction = (transform.forward + Vector3.down).normalized;
                knockback.velocity = Vector3.zero; // 現在の速度をリセット
                knockback.AddForce(direction * knockbackForce, ForceMode.Impulse);
            }

            // 数秒経ってから演出を前方斜め下に出す
            Invoke("SpawnEffect", effectDelay);

            // 自分自身を消す
            Invoke("DestroySelf", 5.5f);
        }
    }

    void SpawnEffect()
    {
        if (effectPrefab != null)
        {
            // 前方＋下方向に少し離して演出を生成
            Vector3 spawnPosition = transform.position + transform.forward * 8.5f + Vector3.down * 15.5f;

            GameObject effect = Instantiate(effectPrefab, spawnPosition, Quaternion.identity);
            Destroy(effect, effectLifetime);
        }
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
