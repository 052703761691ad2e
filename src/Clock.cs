/*
 * Shows a fill fraction on the Image on the same object. ClockTimer calls UpdateClock each frame,
 * and Image keeps fillAmount within 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Clock : MonoBehaviour
{
    
    private Image clockImage;
    
    void Start()
    {   
        clockImage = this.GetComponent<Image>();
    }

    /// <summary>
    /// 時計の表示を更新するメソッド
    /// </summary>
    public void UpdateClock(float second)
    {
        clockImage.fillAmount = second; 
    }
}
