using UnityEngine;

/// <summary>
/// When it touches an "Enemy"-tagged collider, it calls that enemy's
/// EnemyKnockback.KnockbackToTarget with 3 if the enemy has one, then destroys this object half a
/// second later.
/// </summary>
public class FinishAttack : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            // 敵にぶつかった時に自分の前方向に吹き飛ばす処理
            EnemyKnockback knockback = other.GetComponent<EnemyKnockback>();
            if (knockback != null)
            {
                knockback.KnockbackToTarget( 3 );
            }
            Invoke("DestroySelf", .5f);
        }
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
