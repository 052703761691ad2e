/*
 * Spins its object about its own local axes. rotateX, rotateY and rotateZ act as degrees per
 * second, because each is scaled by frame time.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    [SerializeField,Tooltip("x軸の回転角度")]private float rotateX;
    [SerializeField,Tooltip("y軸の回転角度")]private float rotateY;
    [SerializeField,Tooltip("z軸の回転角度")]private float rotateZ;

    private void Update() {
        gameObject.transform.Rotate(new Vector3(rotateX, rotateY, rotateZ) * Time.deltaTime);
    }
}
