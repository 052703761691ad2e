using UnityEngine;

/// <summary>
/// Periodically lifts the enemy nearest the player and makes it punch, then parks the hitbox out of
/// reach.
/// </summary>
public class enemyaction : MonoBehaviour
{
    private GameObject[] enemys;
    private GameObject closeenemy;
    public GameObject hitbox;
    [SerializeField]GameObject player;
    private float timecount;
    [SerializeField]float ct;
    enemys ensc;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        // Assumes a 0.02 s fixed step, so ct is in seconds.
        timecount+=0.02f;
       if(timecount>=ct){
            actfind();
        }
        
    }

    void actfind()
    {
        enemys = GameObject.FindGameObjectsWithTag("Enemy");
        // Enemies 1000 or more units from the player are never chosen.
        float closedist = 1000f; 

        // すべてのEnemyを順番に取得
        foreach (GameObject e in enemys)  
        {
            // Playerと現在のEnemyとの距離を計算
            float enedist = Vector3.Distance(player.transform.position, e.transform.position);
            // 最も近いEnemyを取得
            if (closedist > enedist)  
            {
                 //最も近いEnemyを選定してclosedist（どっちが近い？検査点）を切り替えて判定を続行
                closedist = enedist;
                closeenemy = e;
            }
        }

        // Translate uses local space: 2 units up along the enemy's own up axis.
        // No enemy in reach (or the last one gone) lifts nothing; fist skips it too.
        if(closeenemy != null)
            closeenemy.transform.Translate(0,2,0);
        Invoke("fist",1.0f);
        // The counter resets only after a pick, so the next punch comes ct seconds later.
        timecount=0;
        Invoke("attackend",1.5f);
    }

    void attackend(){
        // Parks the hitbox at y -30 instead of disabling it.
        hitbox.transform.position = new Vector3(0f, -30f, 0f);
    }

    void fist(){
        if(closeenemy != null)
            {
                ensc = closeenemy.GetComponent<enemys>();
                // Skips enemies still recovering from an earlier punch or stun.
                if(ensc.isact)
                {
                    ensc.attack();
                    hitbox.transform.position=closeenemy.transform.position;
                    hitbox.transform.rotation=closeenemy.transform.rotation;
                    // Puts the hitbox 2 units ahead along the enemy's facing.
                    hitbox.transform.Translate(0,0,2);
                }
            }
    }
}
