/*
 * Measures distances between a leader and four followers, A to D, at intervals. For pairs closer
 * than 3 units, it sets escape flags and the Transform to flee from on the followers' enemysc
 * components. Every follower is checked against the leader. Among followers, the pairs A–B and B–C
 * mark B, and C–D marks C.
 */
using UnityEngine;

public class boidsleader : MonoBehaviour
{
    public GameObject lead;
    public GameObject A;
    public GameObject B;
    public GameObject C;
    public GameObject D;
    enemysc enescA;
    enemysc enescB;
    enemysc enescC;
    enemysc enescD;
    public Transform enelead;
    public Transform eneA;
    public Transform eneB;
    public Transform eneC;
    public Transform eneD;
    float ladist;
    float lbdist;
    float lcdist;
    float lddist;
    float abdist;
    float bcdist;
    float cddist;
    public bool aover;
    public bool bover;
    public bool abover;
    public bool cover;
    public bool cdover;
    public bool dover;
    float count;

    void Start()
    {
        count = 0;
        enescA = A.GetComponent<enemysc>();
        enescB = B.GetComponent<enemysc>();
        enescC = C.GetComponent<enemysc>();
        enescD = D.GetComponent<enemysc>();
    }

    void FixedUpdate()
    {
        // count grows 0.02 per fixed step, so the check runs after roughly 50 steps, about once a
        // second at Unity's default 0.02 s timestep.
        count += 0.02f;
        if(count > 1)
        {
            // As in boidsconsc, a pair with a destroyed member counts as 1000 apart and never flags.
            ladist = enelead != null && eneA != null ? Vector3.Distance(enelead.transform.position, eneA.transform.position) : 1000;
            lbdist = enelead != null && eneB != null ? Vector3.Distance(enelead.transform.position, eneB.transform.position) : 1000;
            lcdist = enelead != null && eneC != null ? Vector3.Distance(enelead.transform.position, eneC.transform.position) : 1000;
            lddist = enelead != null && eneD != null ? Vector3.Distance(enelead.transform.position, eneD.transform.position) : 1000;
            abdist = eneA != null && eneB != null ? Vector3.Distance(eneA.transform.position, eneB.transform.position) : 1000;
            bcdist = eneB != null && eneC != null ? Vector3.Distance(eneB.transform.position, eneC.transform.position) : 1000;
            cddist = eneC != null && eneD != null ? Vector3.Distance(eneC.transform.position, eneD.transform.position) : 1000;

            if (ladist < 3)
            {
                enescA.Leadescape = true;
                enescA.Lead = enelead;
            }
            if (lbdist < 3)
            {
                enescB.Leadescape = true;
                enescB.Lead = enelead;
            }
            if (abdist < 3)
            {
                enescB.otherescape = true;
                enescB.otherene = eneA;
            }
            // B has one otherene slot, so when A and C are both within 3, this later check
            // overwrites eneA and B flees from C.
            if (bcdist < 3)
            {
                enescB.otherescape = true;
                enescB.otherene = eneC;
            }
            if (lcdist < 3)
            {
                enescC.Leadescape = true;
                enescC.Lead = enelead;
            }
            if (cddist < 3)
            {
                enescC.otherescape = true;
                enescC.otherene = eneD;
            }
            if (lddist < 3)
            {
                enescD.Leadescape = true;
                enescD.Lead = enelead;
            }
            // Resetting to zero rather than subtracting 1 drops any small overshoot past 1.
            count = 0;
        }
    }
}
