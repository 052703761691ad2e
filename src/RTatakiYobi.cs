/*
 * The D key requests the enhanced slam when LeftShift is held and the gauge is at least 50. Any
 * other D press, with or without Shift, requests the normal slam.
 */
using UnityEngine;

public class RTatakiYobi : MonoBehaviour
{
    public Tatakituke tatakiScript;
    public GaugeController gaugeController;

    void Start()
    {
        gaugeController = FindObjectOfType<GaugeController>();
    }

    void Update()
    {
        if (Input.GetKeyDown("d") && Input.GetKey(KeyCode.LeftShift) && gaugeController.GaugePoint >= 50)
        {
            tatakiScript.RequestEnhancedSlam();
        }
        else if (Input.GetKeyDown("d"))
        {
            tatakiScript.RequestNormalSlam();
        }
    }
}
