/*
 * Launches an enemy with a physics impulse toward one of three landing points found by object
 * name. A name that isn't found leaves the inspector-assigned Transform in place.
 * KnockbackToTarget picks the target and its force, resets velocity, applies the impulse and stuns
 * the enemy through enemys. A timed Invoke then ends the knockback; for target 2 it first freezes
 * the enemy at the landing point for three seconds. A tail trigger on this object asks for target
 * 1 directly.
 */
using UnityEngine;

public class EnemyKnockback : MonoBehaviour
{
    public float knockbackForce1 = 10f; // KnockbackTarget1への吹っ飛ばし力
    public float knockbackForce2 = 15f; // KnockbackTarget2への吹っ飛ばし力
    public float knockbackForce3 = 50f; // KnockbackTarget3への吹っ飛ばし力
    public float knockbackDuration = 0.5f; // 吹っ飛ぶ時間
    public Transform knockbackTarget;  // KnockbackTarget1
    public Transform knockbackTarget2; // KnockbackTarget2
    public Transform knockbackTarget3; // KnockbackTarget3
    private Rigidbody rb;              // 敵のRigidbody
    private bool isKnockedBack;        // 吹っ飛ばされているかどうか
    private Transform currentTarget;    // 現在の吹っ飛ぶ目標地点

    private enemys enesc;

    void Start()
    {
        GameObject Target1Object = GameObject.Find("吹っ飛び着地点");
        GameObject Target2Object = GameObject.Find("吹っ飛び着地点2");
        GameObject Target3Object = GameObject.Find("吹っ飛び着地点3");

        if (Target1Object != null)
        {
            knockbackTarget = Target1Object.transform;
        }

        if (Target2Object != null)
        {
            knockbackTarget2 = Target2Object.transform;
        }

        if (Target3Object != null)
        {
            knockbackTarget3 = Target3Object.transform;
        }


        rb = GetComponent<Rigidbody>(); // Rigidbodyを取得
        enesc = GetComponent<enemys>();
    }

    /// <summary>
    /// Ignored while a knockback or target 2's hold is in progress, so a tail trigger here and
    /// PlayerAttack hitting the same enemy produce one knockback. Indices other than 2 or 3 use
    /// target 1 and knockbackForce1.
    /// </summary>
    public void KnockbackToTarget(int targetIndex)
    {
        // isKnockedBack covers the flight, and the pending ResetKnockback Invoke covers target 2's
        // hold, when isKnockedBack is already false again.
        if (!isKnockedBack && !IsInvoking("ResetKnockback"))
        {
            isKnockedBack = true;

            // 番号に応じたターゲットを選択
            switch (targetIndex)
            {
                case 1:
                    currentTarget = knockbackTarget;
                    break;
                case 2:
                    currentTarget = knockbackTarget2;
                    break;
                case 3:
                    currentTarget = knockbackTarget3;
                    break;
                default:
                    currentTarget = knockbackTarget; // デフォルトはターゲット1
                    break;
            }

            // 吹っ飛ばし力を選択（番号によって異なる）
            float selectedForce = (targetIndex == 3) ? knockbackForce3 : (targetIndex == 2) ? knockbackForce2 : knockbackForce1;

            // ターゲットの方向にベクトルを作成（上方向に加算して自然な吹っ飛ばしを演出）
            Vector3 direction = (currentTarget.position - transform.position).normalized;
            // y is overwritten after normalizing, so the vector isn't unit length. For a target
            // level with the enemy it is (x, 0.6, z) with x and z of length 1, about 1.17 long,
            // giving force1 10 an impulse of about 11.7.
            direction.y = 0.6f; // 上方向への飛びを追加

            // Rigidbodyの速度リセット
            rb.velocity = Vector3.zero;

            // 吹っ飛ばし力を加える
            rb.AddForce(direction * selectedForce, ForceMode.Impulse);
            enesc.stun();

            // KnockbackTarget2(チンパンジー)に飛ばされた場合は吹っ飛び中に地面を掴んでその場に停止
            if (targetIndex == 2)
            {
                // StopAtTarget schedules ResetKnockback itself, so with the default 0.5 s the
                // target-2 case stays blocked for 3.5 s in total.
                Invoke("StopAtTarget", knockbackDuration);
            }
            else
            {
                Invoke("ResetKnockback", knockbackDuration);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("tail"))
        {
            KnockbackToTarget(1);
        }
    }

    // ターゲットで敵を停止するメソッド
    void StopAtTarget()
    {
        // 速度を0に設定し、Rigidbodyの物理演算を一時無効化
        rb.velocity = Vector3.zero;
        rb.isKinematic = true;  // 物理演算を無効にする
        // Snaps to the exact target even if the flight fell short or overshot.
        transform.position = currentTarget.position; // 敵をターゲット位置に設定
        // KnockbackToTarget stays blocked after this by the ResetKnockback Invoke scheduled next.
        isKnockedBack = false;
        Invoke("ResetKnockback", 3.0f);
    }

    // Knockback状態をリセットするメソッド
    void ResetKnockback()
    {
        isKnockedBack = false;
        rb.isKinematic = false; // Rigidbodyの物理演算を元に戻す
    }
}
