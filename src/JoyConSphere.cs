/*
 * Each frame, places this object where the ray from StartPoint along its forward direction meets
 * the plane through Plane's position with normal Plane.transform.up.
 */
using UnityEngine;

public class JoyConSphere : MonoBehaviour
{
    public GameObject StartPoint;
    public GameObject Plane;

    void Update()
    {
        Vector3 normal = Plane.transform.up; // •½–Ê‚Ì–@üƒxƒNƒgƒ‹
        Vector3 pointInPlane = Plane.transform.position; // •½–Ê“à‚Ìˆê“_
        Vector3 rayOrigin = StartPoint.transform.position; // ŒõüŒ´“_
        Vector3 rayDirection = StartPoint.transform.forward; // ŒõüŒü‚«

        float d = Vector3.Dot(normal, pointInPlane);
        // The ray distance is t = (d − n·origin) / (n·dir), the point along the ray where n·point
        // equals d.
        Vector3 intersect = rayOrigin + (d - Vector3.Dot(normal, rayOrigin)) / Vector3.Dot(normal, rayDirection) * rayDirection;//Œð“_

        transform.position = intersect;
    }
}
