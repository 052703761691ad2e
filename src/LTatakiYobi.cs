/*
 * The S key fires the tail slam. With LeftShift held and a gauge of at least 50 it requests the
 * enhanced slam; otherwise, including Shift presses with too little gauge, it requests the normal
 * one.
 */
using UnityEngine;

public class LTatakiYobi : MonoBehaviour
{
    public Tatakituke tatakiScript;
    public GaugeController gaugeController;

    void Start()
    {
        gaugeController = FindObjectOfType<GaugeController>();
    }

    void Update()
    {
        if (Input.GetKeyDown("s") && Input.GetKey(KeyCode.LeftShift) && gaugeController.GaugePoint >= 50)
        {
            tatakiScript.RequestEnhancedSlam();
        }
        else if (Input.GetKeyDown("s"))
        {
            tatakiScript.RequestNormalSlam();
        }
    }
}
