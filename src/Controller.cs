/*
 * Logs a message on each frame that joystick button 0 goes down, and does nothing else.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown("joystick button 0"))
        {
            Debug.Log("ボタンが押された");
        }
    }
}
