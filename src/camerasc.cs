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
        
        // Follows the target's position directly, with no offset. The ease depends on frame time.
        transform.position = Vector3.Lerp(transform.position,target.transform.position,Time.deltaTime*followSpeed );
        
    }
}
