using UnityEngine;

/// <summary>
/// Key Q fires the shockwave. LeftShift with a gauge of at least 150 fires the powered-up one.
/// </summary>
public class WaveYobi : MonoBehaviour
{
    public ShockWave Shougekiha;
    public GaugeController gaugeController;

    [Header("移動スクリプト")]
    public MonoBehaviour moveController;

    void Start()
    {
        gaugeController = FindObjectOfType<GaugeController>();
    }

    void Update()
    {
        if (moveController != null && Shougekiha != null)
        {
            // Movement is turned off every frame while the shockwave is active and turned back on
            // afterwards.
            moveController.enabled = !Shougekiha.IsActive;
        }

        if (Input.GetKeyDown("q") && Input.GetKey(KeyCode.LeftShift) && gaugeController.GaugePoint >= 150)
        {
            Shougekiha.LaunchPowerUPShockwave();
        }
        else if (Input.GetKeyDown("q"))
        {
            Shougekiha.LaunchShockwave();
        }
    }
}
