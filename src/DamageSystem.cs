using UnityEngine;

/// <summary>
/// Every frame it passes currentHP and maxHP to the HPSystem on the "GameManager" object, which
/// fills its HP image with their ratio.
/// </summary>
public class DamageSystem : MonoBehaviour
{
    [SerializeField] private int maxHP = 100;
    public float currentHP;
    GameObject hpSystem;
    void Start()
    {
        hpSystem = GameObject.Find("GameManager");
                
        
    }
    void Update()
    {
        hpSystem.GetComponent<HPSystem>().HPDown(currentHP ,maxHP);
    }
    void FixedUpdate()
    {
        
    }

}
