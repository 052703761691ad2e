using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the fill of the UI Image on the "Image" object to current divided by max; 50 of 100 gives
/// 0.5.
/// </summary>
public class HPSystem : MonoBehaviour
{
    
    [SerializeField] private GameObject image;
    
    

    void Start()
    {
       image = GameObject.Find("Image");
    }
    public void HPDown(float current, int max)
    {
        image.GetComponent<Image>().fillAmount = current / max;
    }
}
