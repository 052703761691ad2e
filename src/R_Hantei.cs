using UnityEngine;

/// <summary>
/// Recognises a stroke through an ordered ring of trigger objects. Two entries in a row that step
/// forward through hanteiObjects activate J, and two that step backward activate K. Any entry that
/// is not a neighbour of the last one clears the progress. A 0.4-second cooldown spaces the
/// actions, and the reverse action also fires ChainPunch's right punch while the first non-left
/// Joy-Con's SHOULDER_2 is held.
/// </summary>
public class R_Hantei : MonoBehaviour
{
    public GameObject[] hanteiObjects;
    public GameObject J;
    public GameObject K;

    private int triggerCount = 0;
    private GameObject lastTriggeredObject = null;
    private NagiharaiController rnagiharaiScript;
    private ChainPunch rPunch; // 右パンチ用

    // クールタイム用
    private float cooldownTime = 0.4f;
    private float lastTriggerTime = -Mathf.Infinity;

    private Joycon joyconR;

    void Start()
    {
        // With fewer than two objects, setup stops here, so J and K keep their scene state and
        // joyconR stays null.
        if (hanteiObjects.Length < 2)
        {
            return;
        }

        J.SetActive(false);
        K.SetActive(false);

        // NAGIHARAIとRパンチのスクリプト取得
        rnagiharaiScript = FindObjectOfType<NagiharaiController>();
        rPunch = FindObjectOfType<ChainPunch>();

        if (rnagiharaiScript == null)
        {
            Debug.LogError("RNAGIHARAI2 が見つかりません");
        }

        if (rPunch == null)
        {
            Debug.LogError("ChainPunch が見つかりません");
        }

        // Joy-Con(R)を取得
        var joycons = JoyconManager.Instance.j;
        if (joycons.Count > 0)
        {
            joyconR = joycons.Find(c => !c.isLeft);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (System.Array.IndexOf(hanteiObjects, other.gameObject) == -1)
        {
            return;
        }

        // With five objects and a last index of 0, forward is 1 and reverse is (0 - 1 + 5) % 5 =
        // 4, which wraps the ring backward.
        int lastIndex = (lastTriggeredObject == null) ? -1 : System.Array.IndexOf(hanteiObjects, lastTriggeredObject);
        int forwardIndex = (lastIndex + 1) % hanteiObjects.Length;
        int reverseIndex = (lastIndex - 1 + hanteiObjects.Length) % hanteiObjects.Length;

        // The first entry after a reset is always accepted; with exactly two objects both
        // neighbours are the same index, so the forward branch is taken.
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
                // Progress is cleared whether or not the cooldown let the action run, so a blocked
                // stroke has to start over.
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
    }

    void TriggerReverseAction()
    {
        K.SetActive(true);

        // Joy-Con(R)のSHOULDER_2でRパンチ
        if (rPunch != null && joyconR != null && joyconR.GetButton(Joycon.Button.SHOULDER_2))
        {
            // The punch only fires if the shoulder button is already held at the moment the stroke
            // completes.
            rPunch.TriggerRightPunch();
        }
    }

    void ResetState()
    {
        triggerCount = 0;
        lastTriggeredObject = null;
    }
}
