using UnityEngine;

public class addrotation : MonoBehaviour
{

    public GameObject cameratarget;
    private float inp;
    private float _transformrotation;
    private float rotation;
    private float _rotationVelocity;
    // Start is called before the first frame update

    [SerializeField]float rotatesmooth;
    [SerializeField]float backrotatesmooth;
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.U))
        {
           inp = -1;
           // Atan2(-1,0) is -90 degrees, so the target is a quarter turn to the camera's left.
           _transformrotation  = Mathf.Atan2(inp,0)*Mathf.Rad2Deg+cameratarget.transform.eulerAngles.y;
           rotation = Mathf.SmoothDampAngle(this.transform.eulerAngles.y,_transformrotation,ref _rotationVelocity,rotatesmooth); 
            transform.rotation=Quaternion.Euler(0,rotation,0);
        }

        if(Input.GetKey(KeyCode.I))
        {
           inp = 1;
           _transformrotation  = Mathf.Atan2(inp,0)*Mathf.Rad2Deg+cameratarget.transform.eulerAngles.y;
           rotation = Mathf.SmoothDampAngle(this.transform.eulerAngles.y,_transformrotation,ref _rotationVelocity,rotatesmooth);
           transform.rotation=Quaternion.Euler(0,rotation,0);
        }

        if(Input.GetKeyDown(KeyCode.K))
        {
            
           inp = -1;
          _transformrotation  = Mathf.Atan2(0,inp)*Mathf.Rad2Deg+cameratarget.transform.eulerAngles.y;
           rotation = Mathf.SmoothDampAngle(this.transform.eulerAngles.y,_transformrotation,ref _rotationVelocity,backrotatesmooth); 
           // K applies the raw target angle, so the object faces it in a single frame.
           transform.rotation=Quaternion.Euler(0,_transformrotation,0);
        }
    }
}
