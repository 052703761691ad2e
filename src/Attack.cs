/*
 * Knocks back an enemy when this object is tagged "tail" or "panti" and the collider entering its
 * trigger is tagged "Enemy" and has an EnemyKnock. RNAGIHARAI gives its object the "tail" tag
 * during a swing.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if(CompareTag("tail")||CompareTag("panti")){
            // 当たったオブジェクトのタグが "Enemy" であれば
            if (other.CompareTag("Enemy"))
            {
                
                EnemyKnock enemy = other.GetComponent<EnemyKnock>();
                if (enemy != null)
                {
                    enemy.KnockbackToTarget(); 
                }
            }
        }
        
    }
}
