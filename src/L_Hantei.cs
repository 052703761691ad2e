using UnityEngine;

/// <summary>
/// Recognises a stroke through an ordered ring of trigger objects. Two entries in a row that step
/// forward through hanteiObjects activate J, and two that step backward activate K. Entering an
/// object that neighbours neither end of the last step clears the progress. A 0.4-second cooldown
/// spaces the actions, and the forward action also fires ChainPunch's left punch while the left
/// Joy-Con's SHOULDER_2 is held.
/// </summary>
public class L_Hantei : MonoBehaviour
{
    public GameObject[] hanteiObjects;
    public GameObject J;
    public GameObject K;

    private int triggerCount = 0;
    private GameObject lastTriggeredObject = null;
    private NagiharaiController lnagiharaiScript;
    private ChainPunch lPunch; // 左パンチ用

    // クールタイム用
    private float cooldownTime = 0.4f;
    private float lastTriggerTime = -Mathf.Infinity;

    private Joycon joyconL;
    public Tatakituke tatakiScript;

    void Start()
    {
        // With fewer than two objects, setup stops here: J and K keep their scene state and no
        // Joy-Con is looked up.
        if (hanteiObjects.Length < 2)
        {
            return;
        }

        J.SetActive(false);
        K.SetActive(false);

        // NAGIHARAIとLパンチのスクリプト取得
        lnagiharaiScript = FindObjectOfType<NagiharaiController>();
        lPunch = FindObjectOfType<ChainPunch>();

        if (lnagiharaiScript == null)
        {
            Debug.LogError("LNagiharai2 が見つかりません");
        }

        if (lPunch == null)
        {
            Debug.LogError("ChainPunch が見つかりません");
        }

        // Joy-Con(L)を取得
        var joycons = JoyconManager.Instance.j;
        if (joycons.Count > 0)
        {
            joyconL = joycons.Find(c => c.isLeft);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (System.Array.IndexOf(hanteiObjects, other.gameObject) == -1)
        {
            return;
        }

        // With four objects and a last index of 0, forward is 1 and reverse is 3; adding the
        // length before the modulo keeps the reverse index from going negative.
        int lastIndex = (lastTriggeredObject == null) ? -1 : System.Array.IndexOf(hanteiObjects, lastTriggeredObject);
        int forwardIndex = (lastIndex + 1) % hanteiObjects.Length;
        int reverseIndex = (lastIndex - 1 + hanteiObjects.Length) % hanteiObjects.Length;

        // The first entry always counts, so the second fitting entry completes a stroke; with
        // exactly two objects both neighbours share one index, so the forward branch always wins.
        if (lastTriggeredObject == null || hanteiObjects[forwardIndex] == other.gameObject)
        {
            lastTriggeredObject = other.gameObject;
            triggerCount++;

            if (triggerCount == 2)
            {
                if (Time.time >= lastTriggerTime + cooldownTime)
                {
                    TriggerForwardAction();
                    lastTriggerTime = Time.time;
                }
                // Progress is cleared even when the cooldown blocks the action, so a blocked
                // stroke has to be made again from its first object.
                ResetState();
            }
        }
        else if (hanteiObjects[reverseIndex] == other.gameObject)
        {
            lastTriggeredObject = other.gameObject;
            triggerCount++;

            if (triggerCount == 2)
            {
                if (Time.time >= lastTriggerTime + cooldownTime)
                {
                    TriggerReverseAction();
                    lastTriggerTime = Time.time;
                }
                ResetState();
            }
        }
        else
        {
            ResetState();
        }
    }

    void TriggerForwardAction()
    {
        J.SetActive(true);

        // Joy-Con(L)のSHOULDER_2でLパンチ
        if (lPunch != null && joyconL != null && joyconL.GetButton(Joycon.Button.SHOULDER_2))
        {
            lPunch.TriggerLeftPunch();
        }
    }

    void TriggerReverseAction()
    {
        K.SetActive(true);
    }

    void ResetState()
    {
        triggerCount = 0;
        lastTriggeredObject = null;
    }
}
