/*
 * Wraps the Slider on the same object to show an enemy's HP. SetMaxHP sets the range and fills it,
 * and SetCurrentHP moves the value.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHPSlider : MonoBehaviour
{
    public Transform enemy;
    public Vector3 offset;
    private Slider slider;

    void Start()
    {
        
    }

    private void Awake()
    {
        slider = GetComponent<Slider>();
    }

    void Update()
    {
        
    }

    public void SetMaxHP(int hp)
    {
        slider.maxValue = hp;
        slider.value = hp;
    }

    public void SetCurrentHP(int hp)
    {
        slider.value = hp;
    }
}
