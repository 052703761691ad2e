using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a gauge value and copies it to a slider every frame. A sound plays once each time the
/// value is exactly 500, and it can play again after the value drops below 500. AddGaugePoint
/// clamps the value to the slider's range, and ReduceGauge stops at zero.
/// </summary>
public class GaugeController : MonoBehaviour
{
    public Slider gaugeSlider;
    public float value = 10;
    public float GaugePoint = 500;
    public AudioSource MaxPoint_SE;

    private bool hasPlayedMaxSE = false;

    void Update()
    {
        gaugeSlider.value = GaugePoint; // GaugePointをSliderに反映

        // **GaugePointが500に達した瞬間にだけSEを再生**
        if (GaugePoint == 500 && !hasPlayedMaxSE)
        {
            // The check uses exact float equality, so a value such as 499.5 or 500.2 never plays
            // the sound.
            MaxPoint_SE.Play();
            hasPlayedMaxSE = true; // **再度鳴らさないようにする**
        }
        else if (GaugePoint < 500)
        {
            hasPlayedMaxSE = false; // **500未満になったらリセット**
        }
    }

    public void AddGaugePoint(float value)
    {
        GaugePoint += value;
        GaugePoint = Mathf.Clamp(GaugePoint, gaugeSlider.minValue, gaugeSlider.maxValue);
    }

    public void ReduceGauge(float amount)
    {
        GaugePoint = Mathf.Max(0, GaugePoint - amount);
    }
}
