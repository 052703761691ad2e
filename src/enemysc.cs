/*
 * Steers an enemy toward targetpos with forces each fixed step and turns it to face the target.
 * Beyond 6 units it pushes forward at 10. Within 6 it strafes sideways at 8, pushes forward at 3
 * or stops inside distancelimit, and pushes opposite to Lead's or otherene's forward direction
 * while Leadescape or otherescape is set.
 */
using UnityEngine;

public class enemysc : MonoBehaviour
{
    public Transform targetpos;
    public Transform Lead;
    public Transform otherene;
    public bool Leadescape;
    public bool otherescape;
    float speed;
    [SerializeField] bool enter;
    [SerializeField] int escapeswicth;
    [SerializeField] float steptime;
    [SerializeField] float escapetime;
    [SerializeField] float escapelimit;
    [SerializeField] float pushpower;
    [SerializeField] float distancelimit;

    [SerializeField] Rigidbody rb;
    void Start()
    {
       
        Leadescape = false;
        otherescape= false;
    }
    private void FixedUpdate()
    {

     
        float distance = Vector3.Distance(targetpos.transform.position, transform.position);
        if (distance < 6)
        {
            if (!enter)
            {
               
                enter = true;
            }
            if (enter)
            {
                if (escapeswicth == 1)
                {
                    Vector3 direction = transform.right;
                    rb.AddForce(direction * 8, ForceMode.Force);
                    steptime += 0.02f;
                }
                else
                {
                    Vector3 direction = transform.right;
                    rb.AddForce(direction * -8, ForceMode.Force);
                    steptime += 0.02f;
                }
            }
            if (Leadescape)
            {
                Vector3 direction = Lead.forward;
                rb.AddForce(direction * -pushpower, ForceMode.Force);
                escapetime += 0.02f;
            }
            if (otherescape)
            {
                Vector3 direction = otherene.forward;
                rb.AddForce(direction * -pushpower, ForceMode.Force);
                escapetime += 0.02f;
            }
            if(distance < distancelimit)
            {
                speed = 0;
            }
            else
            {
                speed = 3;
            }
            // escapetime grows 0.02 per step for each active flag, so with both flags set it
            // passes 1 in about 25 steps instead of 50.
            if (escapetime > 1)
            {

                Leadescape = false;
                otherescape = false;
                escapetime = 0;
            }
            if(steptime > 2)
            {
                steptime = 0;
                // Integer Random.Range excludes the upper bound, so this picks 1 or 2. A value of
                // 1 strafes along +right, and any other value along −right.
                escapeswicth = Random.Range(1, 3);
            }
        }
        else
        {
            speed = 10;
            enter = false;
        }

        Vector3 direction2 = transform.forward;
        rb.AddForce(direction2 * speed, ForceMode.Force);
        // direction2 was read before LookAt, so each forward push uses the facing from the
        // previous step.
        transform.LookAt(targetpos);



    }


}
