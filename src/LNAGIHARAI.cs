/*
 * Swings this object around its parent, the player, for 0.35 s when Z or A is pressed. The tag is
 * F1 if Shift is held and tail otherwise. Presses within coolDownTime of the last swing start are
 * ignored. After the swing it returns to offset (−3, 2, 0), turns fully transparent and is
 * untagged.
 */
using UnityEngine;

public class LNAGIHARAI : MonoBehaviour
{
    public float radius = 5.0f;
    public float speed = 2.0f;
    public float rotationSpeed = 100.0f;
    private float angle = Mathf.PI;
    public float coolDownTime = 2.0f;
    private bool clockwise = true;

    private Transform player;
    private float rotationStartTime;
    private bool isRotating;
    private Material cubeMaterial;

    void Start()
    {
        player = transform.parent;
        cubeMaterial = GetComponent<Renderer>().material;
    }

    void Update()
    {
        float currentTime = Time.time;

        // (z or LeftShift or RightShift)
        if (Input.GetKeyDown(KeyCode.Z) && currentTime - rotationStartTime >= coolDownTime)
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) 
            {
                StartRotation("F1");
            }
            else
            {
                StartRotation("tail");
            }
        }
        
        // (a or LeftShift or RightShift)
        if (Input.GetKeyDown(KeyCode.A) && currentTime - rotationStartTime >= coolDownTime)
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                StartRotation("F1");
            }
            else
            {
                StartRotation("tail");
            }
        }

        if (isRotating)
        {
            Vector3 playerPosition = player.position;

            // clockwise is set true at every swing start, so angle falls by speed per second. At
            // the default 2 rad/s, a 0.35 s swing sweeps about 0.7 rad, roughly 40 degrees.
            angle += (clockwise ? -speed : speed) * Time.deltaTime;

            float x = Mathf.Cos(angle) * radius;
            float z = Mathf.Sin(angle) * radius;

            transform.position = playerPosition + new Vector3(x, 2, z);

            transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);

            if (currentTime - rotationStartTime >= 0.35f)
            {
                isRotating = false;
                transform.position = player.position + new Vector3(-3, 2, 0);
                transform.rotation = Quaternion.identity;

                Color color = cubeMaterial.color;
                color.a = 0;
                cubeMaterial.color = color;
                gameObject.tag = "Untagged";
            }
        }
    }

    void StartRotation(string tagName)
    {
        isRotating = true;
        rotationStartTime = Time.time;
        clockwise = true;

        Vector3 forward = player.forward;
        // The start angle is the player's XZ facing angle minus 1.5π, plus 2π once if negative.
        // For example, facing +z gives π/2 − 1.5π = −π, then π, so the swing starts at (−radius,
        // 2, 0) from the player.
        angle = Mathf.Atan2(forward.z, forward.x) - Mathf.PI * 1.5f;

        if (angle < 0)
        {
            angle += Mathf.PI * 2;
        }

        Color color = cubeMaterial.color;
        color.a = 1;
        cubeMaterial.color = color;

        gameObject.tag = tagName;
    }
}
