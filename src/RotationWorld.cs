/*
 * Spins its object at rotateX/Y/Z degrees per second about the scene axes. With only rotateY set,
 * a tilted object still turns around the world vertical.
 */
using UnityEngine;

public class RotationWorld : MonoBehaviour
{
    [SerializeField,Tooltip("x軸の回転角度")]private float rotateX;
    [SerializeField,Tooltip("y軸の回転角度")]private float rotateY;
    [SerializeField,Tooltip("z軸の回転角度")]private float rotateZ;

    private void Update() {
        // Unlike Rotation, turns about the world axes.
        gameObject.transform.Rotate(new Vector3(rotateX, rotateY, rotateZ) * Time.deltaTime, Space.World);
    }
}
