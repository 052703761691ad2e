using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    Vector3 diff;
    GameObject target;
        
    public float followSpeed;
    
    
   

    // Start is called before the first frame update
    void Start()
    {
        this.target=GameObject.Find("都音 瀬里髪");

        // The offset is taken once at start, so the camera keeps its initial position relative to
        // the player object found by name.
        diff=target.transform.position-transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Runs in LateUpdate so the target has already moved this frame. A factor of 1 or more per
        // frame snaps straight to the spot.
        transform.position = Vector3.Lerp(transform.position,
            (target.transform.position-diff),Time.deltaTime*followSpeed);
        
    }
}
