/*
 * About once a second of physics steps, measures distances between a leader enemy and four
 * followers, A to D. It then sets escape flags on their enemys components so that crowded
 * followers get pushed apart. A follower near the leader gets Leadescape and Lead. Failing that, B
 * reacts to A, then to C, and C reacts to D. A and D react only to the leader.
 */
using UnityEngine;
public class boidsconsc : MonoBehaviour
{
    public GameObject lead;
    public GameObject A;
    public GameObject B;
    public GameObject C;
    public GameObject D;
    private enemys enescA;
    private enemys enescB;
    private enemys enescC;
    private enemys enescD;
    public Transform enelead;
    public Transform eneA;
    public Transform eneB;
    public Transform eneC;
    public Transform eneD;
    private float ladist;
    private float lbdist;
    private float lcdist;
    private float lddist;
    private float abdist;
    private float bcdist;
    private float cddist;
    private float count;

    [SerializeField]float range;

    void Start()
    {
        count = 0;
        enescA = A.GetComponent<enemys>();
        enescB = B.GetComponent<enemys>();
        enescC = C.GetComponent<enemys>();
        enescD = D.GetComponent<enemys>();
    }

    void FixedUpdate()
    {
        

        // count grows by 0.02 per step whatever the fixed timestep, so it passes 1 after about 51
        // steps. That is about 1 s at the default 0.02 s step.
        count+=0.02f;

        if(count>1){
            
           
            // A-リーダー間の距離
            if (enelead != null && eneA != null && eneB != null)
            {
                ladist = Vector3.Distance(enelead.transform.position, eneA.transform.position);
                lbdist = Vector3.Distance(enelead.transform.position, eneB.transform.position);
                abdist = Vector3.Distance(eneA.transform.position, eneB.transform.position);
            }else{
                // One missing transform in the trio sets all three distances to 1000, which stays
                // out of any smaller range. If B is destroyed, A stops reacting to the leader as
                // well, because Unity's null check is also true for destroyed objects.
                ladist=1000;
                lbdist=1000;
                abdist=1000;
            }

            if (enelead != null && eneC != null && eneD != null)
            {
                lddist = Vector3.Distance(enelead.transform.position, eneD.transform.position);
                lcdist = Vector3.Distance(enelead.transform.position, eneC.transform.position);
                cddist = Vector3.Distance(eneC.transform.position, eneD.transform.position);
            }else{
                lcdist=1000;
                lddist=1000;
                cddist=1000;
            }

            

            if(eneB != null && eneC != null)
            {
                bcdist = Vector3.Distance(eneB.transform.position, eneC.transform.position);
            }else{
                bcdist=1000;
            }

            // Flags are only set here, never cleared. enemys clears them once its escape time
            // passes 1. The comparison is strict, so a distance equal to range does not count.
            if(ladist<range){
                enescA.Leadescape=true;
                enescA.Lead=enelead;
            }

            // The else-if chain gives B one reason per check, in order: leader, then A, then C.
            // With lbdist 5, abdist 2 and range 3, B is pushed along A's facing.
            if(lbdist<range){
                enescB.Leadescape=true;
                enescB.Lead=enelead;
                
            }else if(abdist<range){
                enescB.otherescape=true;
                enescB.otherene=eneA;
                
            }else if(bcdist<range){
                enescB.otherescape=true;
                enescB.otherene=eneC;
                
            }

            if(lcdist<range){
                enescC.Leadescape=true;
                enescC.Lead=enelead;
            }else if(cddist<range){
                enescC.otherescape=true;
                enescC.otherene=eneD;
            }

            if(lddist<range){
                enescD.Leadescape=true;
                enescD.Lead=enelead;
            }

            count=0;
        }
    }
}
