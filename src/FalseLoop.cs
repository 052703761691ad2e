/*
 * Switches its own GameObject off once it has been active for more than 0.3 seconds of scaled
 * time. The timer is set to zero when it fires, so each new activation starts counting from zero.
 */
using UnityEngine;

public class FalseLoop : MonoBehaviour
{
    private float activeTime;
    private bool isActive;
    void Update()
    {
        if (gameObject.activeSelf)
        {
            if (!isActive)
            {
                isActive = true;
                activeTime = 0f;
            }

            activeTime += Time.deltaTime;

            if (activeTime > 0.3f)
            {
                TriggerAction();
                activeTime = 0f;
            }
        }
        else
        {
            isActive = false;
            activeTime = 0f;
        }
    }

    void TriggerAction()
    {
        gameObject.SetActive(false);
    }
}
