/*
 * Swings this object, a child of the player, in a short arc around the player as an attack. S or X
 * starts a swing once coolDownTime has passed since the last one. The swing makes the material
 * opaque and tags the object "tail", so an Attack on it can knock back enemies. For 0.35 s the
 * object circles the player at radius, 2 units up, while spinning. It then parks at +3 world X
 * from the player, turns transparent and removes its tag.
 */
using UnityEngine;

public class RNAGIHARAI : MonoBehaviour
{
    public float radius = 5f;
    public float speed = 2f;
    public float rotationSpeed=100f;
    private float angle = Mathf.PI;
    private Transform player;
    public float coolDownTime=2f;
    private float rotationStartTime;
    private bool clockwise=true;
    private bool isRotating;
    private Material cubeMaterial;
    void Start()
    {
        player = transform.parent;
        cubeMaterial = GetComponent<Renderer>().material;
    }

    void Update()
    {
        float currentTime=Time.time;

        // The cooldown is timed from rotationStartTime, which starts at 0. With coolDownTime 2 the
        // first swing is possible once Time.time reaches 2 s.
        if(Input.GetKeyDown(KeyCode.S)&&(currentTime-rotationStartTime>=coolDownTime)){
            StartClockwiseRotation();
        }

        if(Input.GetKeyDown(KeyCode.X)&&(currentTime-rotationStartTime>=coolDownTime)){
            clockwise=false;
            StartCounterclockwiseRotation();
        }
        
        if(isRotating)
        {
            Vector3 center=player.position+new Vector3(0f,0f,0f);
            // Clockwise lowers the angle. At speed 2 rad/s, a 0.35 s swing covers about 0.7 rad,
            // roughly 40 degrees.
            angle+=(clockwise?-speed:speed)*Time.deltaTime;

            float x=Mathf.Cos(angle)*radius;
            float z=Mathf.Sin(angle)*radius;
            transform.position=center+new Vector3(x,2f,z);

            transform.Rotate(Vector3.up,rotationSpeed*Time.deltaTime);

            if(currentTime-rotationStartTime>=0.35f){
                isRotating=false;
                // The resting position is set in world space from the parent's position, so it
                // ignores which way the player faces.
                transform.position=player.position+new Vector3(3f,2f,0f);
                transform.rotation=Quaternion.identity;
                Color color=cubeMaterial.color;
                color.a=0f;
                cubeMaterial.color=color;
                gameObject.tag="Untagged";
            }
        }
        
    }

    private void StartClockwiseRotation(){
        clockwise=true;
        isRotating=true;
        rotationStartTime=Time.time;
        Vector3 playerForward=player.forward;

        if(clockwise){
            // The start angle is the player's facing in the XZ plane. Facing +Z gives Atan2(1,0) =
            // π/2, so the swing starts in front of the player.
            angle=Mathf.Atan2(playerForward.z,playerForward.x);
        }else{
            angle=Mathf.Atan2(playerForward.z,playerForward.x)-Mathf.PI/2;
        }
        // Atan2 returns values from -π to π, and this moves the start angle into 0 to 2π.
        if(angle<0){
            angle+=2*Mathf.PI;
        }
        Color color=cubeMaterial.color;
        color.a=1f;
        cubeMaterial.color=color;
        gameObject.tag="tail";
    }

    private void StartCounterclockwiseRotation(){
        clockwise=false;
        isRotating=true;
        rotationStartTime=Time.time;
        Vector3 playerForward=player.forward;

        if(clockwise){
            angle=Mathf.Atan2(playerForward.z,playerForward.x)+Mathf.PI/6;
        }else{
            // The swing starts a quarter turn back from the facing. Facing +Z (π/2) gives 0, the
            // +X side, and the rising angle then sweeps toward the front.
            angle=Mathf.Atan2(playerForward.z,playerForward.x)-Mathf.PI/2;
        }
        if(angle<0){
            angle+=2*Mathf.PI;
        }
        Color color=cubeMaterial.color;
        color.a=1f;
        cubeMaterial.color=color;
        gameObject.tag="tail";
    }
}
