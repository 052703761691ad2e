/*
 * Starts the tutorial when an object tagged Player enters; StartTutorial ignores repeat entries.
 */
using UnityEngine;

public class StartTutorialTrigger : MonoBehaviour
{
    public SandbagTutorialManager tutorialManager;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            tutorialManager.StartTutorial();
        }
    }
}
