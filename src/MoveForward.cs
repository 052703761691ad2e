/*
 * Moves this object along world +Z at speed units per second, independent of frame rate.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour
{
    public float speed = 5f;

    void Update()
    {
        transform.position += Vector3.forward * speed * Time.deltaTime;
    }
}
