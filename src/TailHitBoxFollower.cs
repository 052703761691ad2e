/*
 * Orbits a transform around a center at a fixed radius in the horizontal plane while active.
 * Initialize sets the center, direction, start angle, speed and radius and shows the target.
 * Update advances the angle, then places and rotates the target, and Stop hides it and halts
 * motion. When target is unset, the component's own transform orbits instead.
 */
using UnityEngine;

public class TailHitBoxFollower : MonoBehaviour
{
    public Transform target;
    public Vector3 localOffset = Vector3.zero;
    public bool isLeftSide = false;

    private bool isActive = false;
    private int direction = 1;
    private float speed = 2f;
    private float radius = 5f;
    private float angle = 0f;
    private Transform center;

    public bool IsActive => isActive;

    public void Initialize(Transform centerTransform, int dir, float initAngle, float rotSpeed, float r, bool isLeft)
    {
        center = centerTransform;
        direction = dir;
        angle = initAngle;
        speed = rotSpeed;
        radius = r;
        isLeftSide = isLeft;
        isActive = true;

        if (target != null)
        {
            target.localPosition = Vector3.zero;
            target.localRotation = Quaternion.identity;
            if (!target.gameObject.activeSelf)
                target.gameObject.SetActive(true);
        }
    }

    public void Stop()
    {
        isActive = false;

        if (target != null)
        {
            target.gameObject.SetActive(false);
            target.localPosition = Vector3.zero;
            target.localRotation = Quaternion.identity;
        }
    }

    void Update()
    {
        if (!isActive || center == null) return;

        // The angle is in radians because it feeds Cos and Sin. With speed 2 and direction -1 it
        // drops by 2 radians per second, which completes a circle in about 3.1 s.
        angle += direction * speed * Time.deltaTime;

        Transform moveTarget = (target != null) ? target : transform;

        Vector3 offset = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
        moveTarget.position = center.position + offset + localOffset;

        // Rotation copies only the center's local yaw, not its world yaw, and the left side adds a
        // 90-degree turn.
        float centerYaw = center.localEulerAngles.y;
        Quaternion baseRotation = Quaternion.Euler(0f, centerYaw, 0f);
        if (isLeftSide)
            baseRotation *= Quaternion.Euler(0f, 90f, 0f);

        moveTarget.rotation = baseRotation;
    }
}
