/*
 * Tracks an enemy's hit points and lowers them when a trigger collider tagged tail or panti
 * enters: 10 for tail and 5 for panti. Each change is mirrored on an optional EnemyHPSlider. Awake
 * finds the object named zoen and its zouen component. Once HP reaches zero or below, the enemy
 * destroys itself and calls zouenscript.enemydeath.
 */
using UnityEngine;

public class EneHP : MonoBehaviour
{
    public int maxHP = 100;
    private int currentHP;
    public EnemyHPSlider hpSlider;
    public GameObject zouencount;
    [SerializeField] zouen zouenscript;

    void Start()
    {
        currentHP = maxHP;
        if (hpSlider != null)
        {
            hpSlider.SetMaxHP(maxHP);
        }
       
    }
    private void Awake()
    {
        zouencount = GameObject.Find("zoen");
        zouenscript = zouencount.GetComponent<zouen>();
    }
    void Update()
    {
        if (currentHP <= 0)
        {
            // Destroy takes effect at the end of the frame, so the enemydeath call below still
            // runs.
            Destroy(gameObject);
            zouenscript.enemydeath();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("tail"))
        {
            TakeDamage(10);
           
        }
        if (other.CompareTag("panti"))
        {
            TakeDamage(5);
          
        }
    }

    private void TakeDamage(int damage)
    {
        currentHP -= damage;
        if (hpSlider != null)
        {
            hpSlider.SetCurrentHP(currentHP);
        }
    }
    void zoensetup()
    {
       
        zouencount = GameObject.Find("zoen");
        zouenscript = zouencount.GetComponent<zouen>();
    }
}
