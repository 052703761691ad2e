using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each frame it runs exactly one of two camera scripts: camerasc while JoyconManager's list holds
/// at least one Joy-Con, and CameraFollow otherwise.
/// </summary>
public class CameraSwitcher : MonoBehaviour
{
    public CameraFollow cameraFollow;
    public camerasc cameraSc;

    private List<Joycon> joycons;

    void Start()
    {
        // This keeps a reference to the manager's list object, so the per-frame check sees later
        // changes made to that same list.
        joycons = JoyconManager.Instance.j;
        UpdateCameraScript();
    }

    void Update()
    {
        UpdateCameraScript();
    }

    void UpdateCameraScript()
    {
        if (joycons != null && joycons.Count > 0)
        {
            cameraFollow.enabled = false;
            cameraSc.enabled = true;
        }
        else
        {
            cameraFollow.enabled = true;
            cameraSc.enabled = false;
        }
    }
}
