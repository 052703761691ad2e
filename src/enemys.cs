/*
 * Moves an enemy by physics toward the object named "都音 瀬里髪" and turns it to face that object. It
 * moves at dashspeed beyond decdistance. Closer in it moves at 20% of dashspeed, or not at all
 * inside distancelimit, and also strafes in a random pattern that is picked again every 2 s. While
 * boidsconsc has set an escape flag, it is pushed along Lead's or otherene's facing until about 1
 * s of escape time passes. attack and stun pause all of this through isact until React runs.
 */
using UnityEngine;

public class enemys : MonoBehaviour
{

    [SerializeField]Transform targetpos;
    GameObject target;
    public Transform Lead;
    public Transform otherene;
    public bool Leadescape;
    public bool otherescape;
    private float speed;

    [SerializeField]float dashspeed;

    [SerializeField]bool enter;
    [SerializeField]int escapeswicth;

    [SerializeField]float steptime;
    [SerializeField]float escapetime;
    [SerializeField]float escapelimit;

    [SerializeField]float pushpower;
    [SerializeField]float steppower;
    [SerializeField]float distancelimit;
    [SerializeField]float decdistance;
    [SerializeField]Rigidbody rb;

    public bool isact;
    public float delaytime;
    public float stuntime;
    void Start()
    {
        target = GameObject.Find("都音 瀬里髪");
        targetpos = target.GetComponent<Transform>();
        Leadescape=false;
        otherescape=false;
        isact=true;

        // These values replace any set in the Inspector: delaytime is 3 s and stuntime is 4 s.
        delaytime=3;
        stuntime = 4;

    }

    void FixedUpdate()
    {   
        float distance=Vector3.Distance(targetpos.transform.position, transform.position);
        
        if(distance<decdistance){
            if(!enter){
                enter=true;
            }

            if(enter&&isact){
                if(escapeswicth==1){
                    Vector3 right = transform.right;
                    rb.AddForce(right*8f, ForceMode.Force);
                }else if(escapeswicth==2){
                    Vector3 right = transform.right;
                    rb.AddForce(right*(-8f), ForceMode.Force);
                }

                // steptime only counts while near the target and active, at 0.02 per step. It
                // passes 2 after about 101 steps, about 2 s at the default timestep.
                steptime+=0.02f;
            }

            if(isact){
                if(Leadescape){
                    // With no Lead set there is no push, but the escape timer still runs and ends
                    // the flag.
                    if(Lead != null){
                        Vector3 forward = Lead.forward;
                        rb.AddForce(forward*pushpower, ForceMode.Force);
                    }
                    
                    // Each active flag adds 0.02, so with both flags set the escape ends in about
                    // half the steps.
                    escapetime+=0.02f;
                    // An active escape keeps resetting steptime, so no new strafe pattern is
                    // picked until the escape ends.
                    steptime=0;
                    
                }

                if(otherescape){
                    if(otherene != null){
                        Vector3 forward = otherene.forward;
                        rb.AddForce(forward*pushpower, ForceMode.Force);
                    }
                    escapetime+=0.02f;
                    steptime=0;
                }
            }

            if(distance<distancelimit){
                speed=0;
            }else{
                speed=dashspeed*0.2f;
            }

            if(escapetime>1){
                Leadescape=false;
                otherescape=false;
                escapetime=0;
            }

            if(steptime>2){
                steptime=0;
                // Random.Range with ints leaves out the upper bound, so the result is 1 to 4. A 1
                // strafes right, a 2 left, and a 3 or 4 not at all, each with a chance of 1 in 4.
                escapeswicth=Random.Range(1,5);
            }
            
            
        }else{
            speed=dashspeed;
            enter=false;
        }

        
           
           if(isact){
            Vector3 forward = transform.forward;
            rb.AddForce(forward*speed, ForceMode.Force);    

             // プレイヤーとエネミーの位置の差を計算
            Vector3 direction = targetpos.position - transform.position;
            direction.y = 0;// 各オブジェクトのY軸以外を固定
        
            // ★ターゲット方向の回転
            Quaternion targetRotation = Quaternion.LookRotation(direction);

            // Setting rotation directly each step replaces any spin that physics gave the body.
            transform.rotation = targetRotation;
           }
        
       
    }

    public void attack(){
        // Each call schedules its own React; a stun cancels it and schedules its own.
        isact=false;
        Invoke ("React", delaytime);
    }

    void React()
    {
        isact=true;
    }

    public void stun(){
        isact=false;
        CancelInvoke ("React");
        Invoke ("React", stuntime);        
    }
}
