using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each frame it sets the Animator's "walking" bool from whether the left Joy-Con's stick is tilted
/// past stickThreshold. SetWalking takes over that value until ResetWalkingControl is called.
/// </summary>
public class JoyAnimetion : MonoBehaviour
{
    public Animator anim;
    public float stickThreshold = 0.2f;

    private List<Joycon> joycons;
    private Joycon joyconL;

    private bool isWalking = false;
    private bool overrideWalking = false;

    void Start()
    {
        joycons = JoyconManager.Instance.j;

        if (joycons != null && joycons.Count > 0)
        {
            joyconL = joycons.Find(c => c.isLeft);
        }
    }

    void Update()
    {
        if (!overrideWalking && joyconL != null)
        {
            Vector2 stickInput = new Vector2(joyconL.GetStick()[0], joyconL.GetStick()[1]);
            // A stick at (0.1, 0.15) has a magnitude of about 0.18, so it counts as idle at the
            // default threshold of 0.2.
            isWalking = stickInput.magnitude > stickThreshold;
        }

        anim.SetBool("walking", isWalking);
    }

    public void SetWalking(bool walking)
    {
        // Stick reading stays off until ResetWalkingControl is called, and the value set here is
        // kept until then, even with no Joy-Con.
        overrideWalking = true;
        isWalking = walking;
    }

    public void ResetWalkingControl()
    {
        overrideWalking = false;
    }

    public bool IsJoyConConnected()
    {
        return joyconL != null;
    }
}
