using UnityEngine;

public class camerasc : MonoBehaviour
{
    [SerializeField]Vector3 diff;
    [SerializeField]GameObject target;
        
    public float followSpeed;

    void Start()
    {

    }

    void Update()
    {
        
        // Eases toward the target less diff, as CameraFollow does. The ease depends on frame time.
        transform.position = Vector3.Lerp(transform.position,target.transform.position-diff,Time.deltaTime*followSpeed );
        
    }
}
