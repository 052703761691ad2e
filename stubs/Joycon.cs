// Stand-in for the Joy-Con library (a device, not here). The host adds Joycon objects to
// JoyconManager.Instance.j and sets their readings and buttons; the game's scripts read them.
using System.Collections.Generic;
using UnityEngine;

public class Joycon
{
    public enum Button { DPAD_DOWN, DPAD_RIGHT, DPAD_LEFT, DPAD_UP, SHOULDER_2 }

    public bool isLeft;
    public float[] stick = { 0f, 0f };
    public Vector3 accel, gyro;
    public Quaternion orientation = Quaternion.identity;
    public (float lowFreq, float highFreq, float amp, int time) rumble;
    Quaternion center = Quaternion.identity;
    readonly HashSet<Button> held = new HashSet<Button>();
    readonly Dictionary<Button, int> downFrame = new Dictionary<Button, int>();

    public Joycon(bool isLeft) { this.isLeft = isLeft; }

    // The host presses or releases a button before the frame that reads it.
    public void SetButton(Button b, bool down)
    {
        if (down && held.Add(b)) downFrame[b] = Time.frameCount;
        if (!down) held.Remove(b);
    }

    public float[] GetStick() => stick;
    public Vector3 GetAccel() => accel;
    public Vector3 GetGyro() => gyro;
    public Quaternion GetVector() => Quaternion.Inverse(center) * orientation;
    public bool GetButton(Button b) => held.Contains(b);
    public bool GetButtonDown(Button b) => held.Contains(b) && downFrame[b] == Time.frameCount;
    public void Recenter() => center = orientation;
    public void SetRumble(float lowFreq, float highFreq, float amp, int time) => rumble = (lowFreq, highFreq, amp, time);
}

public class JoyconManager : MonoBehaviour
{
    public static JoyconManager Instance;
    public List<Joycon> j = new List<Joycon>();

    void Awake() { Instance = this; }
}
