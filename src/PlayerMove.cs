/*
 * Moves the player across the XZ plane with the arrow keys and turns it toward the direction of
 * travel. It plays looping footsteps while any arrow is held, toggles a point light with L once a
 * light item has set LightFlag, and changes world gravity on entering or leaving the trigger named
 * "G". Movement runs only while canMove is true and no cooldown is active. SetCanMove lets other
 * code freeze movement and the Animator together.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public float rotateSpeed=1;
    public AudioSource footstepAudio;
    public float moveSpeed;
    public float jumpPower;
    Rigidbody rb;

    public GameObject PointLight;
    public bool LightFlag;
    public int Judge;
    public AudioSource kachi;

    public GameObject GravityUI;
    public bool GraSwitch;

    private bool canMove = true;//動きを阻止
    private float moveBlockDuration;//阻止時間
    private float moveBlockEndTime;//阻止アニメ終了時間

    private float cooldownDuration=2.75f;//阻止アニメは3sなのでちょっと縮める
    private bool isCooldown;//クールダウン中か
    private float cooldownEndTime;//クールダウンが終わる時間

    private bool canJump = false;
    private bool forcedMoveLock = false;

    public GameObject J;

    private Animator animator;


    // Start is called before the first frame update  
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        LightFlag=false;
        PointLight.SetActive(false); 

        Judge=0;

        GravityUI.SetActive(false);

        footstepAudio.loop = true;


        animator = GetComponent<Animator>();
    }

    public void SetCanMove(bool value)
    {
        // forcedMoveLock stops the timed unblock in Update from reopening movement that this
        // method closed. Only SetCanMove(true) lifts such a block.
        forcedMoveLock = !value;
        canMove = value;

        if (animator != null)
        {
            // Animator speed 0 pauses the animation on its current frame rather than resetting it.
            animator.speed = value ? 1f : 0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        bool isMoving = Input.GetKey(KeyCode.RightArrow) ||
                        Input.GetKey(KeyCode.LeftArrow) ||
                        Input.GetKey(KeyCode.UpArrow) ||
                        Input.GetKey(KeyCode.DownArrow);

        if (isMoving && !footstepAudio.isPlaying)
        {
            footstepAudio.Play();
        }
        else if (!isMoving && footstepAudio.isPlaying)
        {
            footstepAudio.Stop();
        }


        if (isCooldown && Time.time >= cooldownEndTime)
        {
            isCooldown = false;//クールダウン解除
        }

       
        // A block not set through SetCanMove lifts by itself once Time.time reaches
        // moveBlockEndTime.
        if (!canMove && !forcedMoveLock && Time.time >= moveBlockEndTime)
        {
            canMove = true;
        }


        if (canMove&&!isCooldown)
        {
            float movX=0;
        float movZ=0;

        // Each axis is written again by the later key, so right wins over left and down wins over
        // up when both are held. The two axes add up on a diagonal: with moveSpeed 5 the step is
        // about 7.07 units per second.
        if(Input.GetKey(KeyCode.LeftArrow)){
            movX=-moveSpeed*Time.deltaTime;
        }
        if(Input.GetKey(KeyCode.RightArrow)){
            movX=moveSpeed*Time.deltaTime;
        }
        
        if(Input.GetKey(KeyCode.UpArrow)){
            movZ=moveSpeed*Time.deltaTime;
            
        }
        if(Input.GetKey(KeyCode.DownArrow)){
            movZ=-moveSpeed*Time.deltaTime;
        }

        Vector3 move=new Vector3(movX, 0, movZ);
        
        transform.position +=move;
        // Each frame the facing moves a fraction Time.deltaTime*rotateSpeed of the way toward the
        // move direction, so the turn eases in rather than snapping.
        transform.forward=Vector3.Slerp(transform.forward, move, Time.deltaTime*rotateSpeed);
        }



        if(LightFlag == true)
        {
            if(Input.GetKeyDown(KeyCode.L)){

                Judge+=1;
                kachi.Play();

                // An odd press count turns the light on and an even one turns it off: the 1st
                // press is on, the 2nd off, the 3rd on.
                if(Judge % 2== 1)
                {
                PointLight.SetActive(true);
                
                
                }

                else
                {
                PointLight.SetActive(false);
                }

            }
        }

       
    }

   
    

    private void OnTriggerStay(Collider collision)
    {
       
        if (collision.gameObject.name == "G")
        {
            
            {
        

                // Physics.gravity is global, so this changes every rigidbody in the scene, not
                // only the player. Here it is set to ten times the -3 that is set on exit.
                Physics.gravity = new Vector3(0, -30, 0);

                GravityUI.SetActive(true);


            }

        }

        

        

        if(collision.CompareTag("YUKA"))
        {
            canJump = true;
        }
    }

    private void OnTriggerExit(Collider collision)
    {

        if(collision.gameObject.name == "G")
        {
            // Leaving the zone sets gravity to -3, not to whatever value it had before entering.
            Physics.gravity = new Vector3(0, -3, 0);

            GravityUI.SetActive(false);

           
           
        }

        if(collision.CompareTag("YUKA"))
        {
            canJump = false;
        }
    }

}
