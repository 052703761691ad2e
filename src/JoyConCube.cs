/*
 * Rotates this object to match the Joycon at index jc_ind in JoyconManager.Instance.j, and copies
 * its gyro and accelerometer readings each frame. The object destroys itself at start if the list
 * is too short; for example, jc_ind 1 needs two entries. Pressing D-pad down calls Recenter on
 * that Joycon.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class JoyConCube : MonoBehaviour

{
    List<Joycon> joycons;
    public float[] stick;
    public Vector3 gyro;
    public Vector3 accel;
    public int jc_ind;
    public Quaternion orientation;

    void Start()
    {
        gyro = new Vector3(0, 0, 0);
        accel = new Vector3(0, 0, 0);

        joycons = JoyconManager.Instance.j;
        if (joycons.Count < jc_ind + 1)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (joycons.Count > jc_ind)
        {
            Joycon j = joycons[jc_ind];
            if (j.GetButtonDown(Joycon.Button.DPAD_DOWN))
            {
                j.Recenter();
            }

            gyro = j.GetGyro();
            accel = j.GetAccel();
            // ˆÚ“®½‚·‚é
            orientation = j.GetVector();
            gameObject.transform.rotation = orientation;

        }
    }
}
