/*
 * Maps keyboard keys to arm attacks. Shift with C or V throws the right chain punch and Shift with
 * X or Z throws the left one, each needing a gauge of 50. Plain V, C, Z and X start the right
 * inner, right outer, left inner and left outer sweeps. Every attack is refused while any punch or
 * sweep is running, and each one pulses an animator bool for 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class NagiYobi : MonoBehaviour
{
    public NagiharaiController RNagiharai;
    public NagiharaiController LNagiharai;
    public ChainPunch chainPunch;
    public GaugeController gaugeController;
    public Animator animator;

    void Start()
    {
        gaugeController = FindObjectOfType<GaugeController>();
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    void Update()
    {
        // canAttack is true only when no punch or sweep is running, so at most one of these attacks
        // is in progress.
        bool canAttack = !chainPunch.IsPunching && !RNagiharai.IsRotating && !LNagiharai.IsRotating;

        // 強化攻撃（パンチ）
        if ((Input.GetKeyDown("c") && Input.GetKey(KeyCode.LeftShift)) ||
            (Input.GetKeyDown("v") && Input.GetKey(KeyCode.LeftShift)))
        {
            // With Shift held but a gauge below 50, control falls through, so the same key press
            // starts the plain sweep below instead.
            if (gaugeController.GaugePoint >= 50)
            {
                // Returning here also skips the sweep checks, so a blocked punch never turns into
                // a sweep.
                if (!canAttack) return;
                chainPunch.TriggerRightPunch();
                TriggerAnimation("Ata2_Left");
                return;
            }
        }

        if ((Input.GetKeyDown("x") && Input.GetKey(KeyCode.LeftShift)) ||
            (Input.GetKeyDown("z") && Input.GetKey(KeyCode.LeftShift)))
        {
            if (gaugeController.GaugePoint >= 50)
            {
                if (!canAttack) return;
                chainPunch.TriggerLeftPunch();
                TriggerAnimation("Ata2_Left");
                return;
            }
        }

        // 通常攻撃
        if (Input.GetKeyDown("v"))
        {
            // The keys form an else-if chain, so at most one sweep starts per frame, with priority
            // V, then C, Z, X.
            if (canAttack)
            {
                RNagiharai.StartRotation(NagiharaiController.SwingType.RightInner);
                TriggerAnimation("Ata2_Right");
            }
        }
        else if (Input.GetKeyDown("c"))
        {
            if (canAttack)
            {
                RNagiharai.StartRotation(NagiharaiController.SwingType.RightOuter);
                TriggerAnimation("Ata2_Right");
            }
        }
        else if (Input.GetKeyDown("z"))
        {
            if (canAttack)
            {
                LNagiharai.StartRotation(NagiharaiController.SwingType.LeftInner);
                TriggerAnimation("Ata2_Left");
            }
        }
        else if (Input.GetKeyDown("x"))
        {
            if (canAttack)
            {
                LNagiharai.StartRotation(NagiharaiController.SwingType.LeftOuter);
                TriggerAnimation("Ata2_Left");
            }
        }
    }

    void TriggerAnimation(string parameter)
    {
        animator.SetBool(parameter, true);
        // The bool is raised for 0.1 s and then lowered, which acts as a pulse. If a second pulse
        // on the same parameter comes within that time, the earlier coroutine lowers it first.
        StartCoroutine(ResetBoolAfterDelay(parameter, 0.1f));
    }

    IEnumerator ResetBoolAfterDelay(string parameter, float delay)
    {
        yield return new WaitForSeconds(delay);
        animator.SetBool(parameter, false);
    }
}
