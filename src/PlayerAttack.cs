/*
 * Turns trigger contacts with Enemy-tagged objects into knockbacks, with this object's own tag
 * choosing the kind. tail and panti send the enemy to target 1, and F1 sends it to target 2. An F1
 * hit also makes the player object jump one second later through PlayerJump.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    public GameObject player; // ƒvƒŒƒCƒ„[‚ÌƒQ[ƒ€ƒIƒuƒWƒFƒNƒg

    private void OnTriggerEnter(Collider other)
    {
        // tail/panti
        if (CompareTag("tail") || CompareTag("panti"))
        {
            if (other.CompareTag("Enemy"))
            {
                EnemyKnockback enemyKnockback = other.GetComponent<EnemyKnockback>();
                if (enemyKnockback != null)
                {
                    enemyKnockback.KnockbackToTarget(1);
                }
            }
        }

        // F1‚É‚æ‚éEnemy‚Ö‚ÌÁŒ‚
        if (CompareTag("F1"))
        {
            if (other.CompareTag("Enemy"))
            {
                EnemyKnockback enemyKnockback = other.GetComponent<EnemyKnockback>();
                if (enemyKnockback != null)
                {
                    enemyKnockback.KnockbackToTarget(2);
                }

                // 1•bŒã‚ÉƒOƒHƒSƒD–Óop‚É•Ï‹M
                if (player != null)
                {
                    // Each F1 contact with an Enemy schedules its own Invoke, so touching two
                    // enemies queues two jumps.
                    Invoke("DelayedJump", 1.0f);
                }
            }
        }
    }

    private void DelayedJump()
    {
        if (player != null)
        {
            PlayerJump playerJump = player.GetComponent<PlayerJump>();
            if (playerJump != null)
            {
                playerJump.Jump();
            }
        }
    }
}
