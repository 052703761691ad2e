/*
 * Acts as the hit box for an enemy punch. When a collider tagged "Player" enters its trigger, it
 * pushes rb with an impulse of size force toward targetob, subtracts damage from the DamageSystem
 * on PlayerHP, and plays the hit sound. Every entry counts again.
 */
using UnityEngine;

public class enefistHitBox : MonoBehaviour
{
    public AudioSource EneAta_SE;
    public GameObject targetob;
    Transform target;
    public Rigidbody rb;
    public float force;

    //damage
    public GameObject PlayerHP;
    [SerializeField]float damage;
    DamageSystem damagesys;
    
    void Start()
    {
        target=targetob.transform;
        damagesys=PlayerHP.GetComponent<DamageSystem>();
    }

    void Update()
    {
        
    }

    // 他のColliderと衝突したときに呼ばれる
    private void OnTriggerEnter(Collider other)
    {
        // Playerと衝突した場合
        if (other.CompareTag("Player"))
        {
            // The direction is normalized, so the impulse strength is the same at any distance.
            Vector3 direction = (target.position - transform.position).normalized;
            rb.AddForce(direction * force, ForceMode.Impulse);
            damagesys.currentHP-=damage;

            EneAta_SE.Play();
        }
    }

    
}
