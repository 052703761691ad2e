/*
 * Asks for a target frame rate of 60 frames per second once, at startup.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 60;
    }
    void Update()
    {

    }
}
