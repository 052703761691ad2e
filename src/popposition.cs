/*
 * In Awake, picks a spawn point 15 units from the object named "都音 瀬里髪". The side is chosen by the
 * player's local yaw, and this object moves there at a fixed height of -9.8. Each yaw quadrant
 * tries a first side. If that crosses its limit, it tries a second side, and if that also crosses,
 * it takes the side opposite the second. That last choice is not checked against any limit.
 */
using UnityEngine;

public class popposition : MonoBehaviour
{
    private GameObject player;
    Transform playerpos;
    private float playerspin;
    [SerializeField]float popX;
    private float popZ;
    private int ran;
    [SerializeField]float limitright;
    [SerializeField]float limitleft;
    [SerializeField]float limitforward;
    [SerializeField]float limitback;
    
    // Start is called before the first frame update
    private void Awake()
    {
       
        player = GameObject.Find("都音 瀬里髪");
        playerpos = player.GetComponent<Transform>();
        playerspin =player.transform.localEulerAngles.y;
        // localEulerAngles.y lies in 0 to 360. Take yaw 0 at the origin with limitback -10: z-15
        // gives -15, which is below -10, so x-15 is tried next. With limitleft -20, that point
        // (-15, -9.8, 0) is kept.
        if(playerspin <= 45||playerspin >= 315)
        {
            //前
            popX = playerpos.position.x;
            popZ = playerpos.position.z-15;

            if(popZ < limitback)
            {
                //右
                popX = playerpos.position.x-15;
                popZ = playerpos.position.z;

                if(popX < limitleft)
                { 
                    popX = playerpos.position.x+15;
                }
            }  
        }
        if(playerspin > 45&&playerspin <= 135)
        {
            //右
            popX = playerpos.position.x-15;
            popZ = playerpos.position.z;
            if(popX < limitleft)
            {
                //前
                popX = playerpos.position.x;
                popZ = playerpos.position.z-15;
                
                if(popZ < limitback)
                {
                     //後
                    popZ = playerpos.position.z+15;
                }
            }
        }
       
        if(playerspin > 135&&playerspin <= 225)
        {
            //後
            popX = playerpos.position.x;
            popZ = playerpos.position.z+15;
            if(popZ > limitforward)
            {
                 //左
                popX = playerpos.position.x+15;
                popZ = playerpos.position.z;
                
                if(popX > limitright)
                {
                    
                    //前
                   popX = playerpos.position.x-15;
                }
            }
        }
       
        // A yaw of exactly 315 also matched the first branch, and this later branch then
        // overwrites that result.
        if(playerspin > 225&&playerspin <= 315)
        {
            //左
            popX = playerpos.position.x+15;
            popZ = playerpos.position.z;
            if(popX > limitright)
            {
                //前
                popX = playerpos.position.x;
                popZ = playerpos.position.z-15;
                
                if(popZ < limitback)
                {
                    //後
                    popZ = playerpos.position.z+15;
                }
            }
        }    
        gameObject.transform.position=new Vector3(popX,-9.8f,popZ);
    }

    void Start()
    {
       
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
