/*
 * Hides the light, bomb and goal UI at start, then reveals them when this object collides with
 * tagged pickups or the goal. A light pickup shows its UI and sub-object, hides the pickup, sets
 * PlayerMove.LightFlag so the L key can toggle the point light, and plays a sound. A bomb pickup
 * does the same without any flag.
 */
using UnityEngine;

public class ItemActive : MonoBehaviour
{
    public GameObject LightUI;
    public GameObject LightItem;
    public GameObject Lightsub;

    public GameObject BONBEUI;
    public GameObject BONBEItem;
    public GameObject BONBEsub;

    public GameObject GoalUI;

    public AudioSource LightSE;
    public AudioSource BONBESE;


    // Start is called before the first frame update
    void Start()
    {
        LightUI.SetActive(false);
        Lightsub.SetActive(false);

        BONBEUI.SetActive(false);
        BONBEsub.SetActive(false);

        GoalUI.SetActive(false);
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Item_Light")
        {
            Lightsub.SetActive(true);
            LightUI.SetActive(true);
            LightItem.SetActive(false);
            GameObject.Find("Player").GetComponent<PlayerMove>().LightFlag= true;

            LightSE.Play();

        }

        if (collision.gameObject.tag == "Item_BONBE")
        {
            BONBEsub.SetActive(true);
            BONBEUI.SetActive(true);
            BONBEItem.SetActive(false);
            
            BONBESE.Play();
        }

        if(collision.gameObject.tag == "Goal")
        {
            GoalUI.SetActive(true);

            // Zeroing both values stops arrow-key movement and jumping. The player stays on the
            // spot, but its Update still runs.
            GameObject.Find("Player").GetComponent<PlayerMove>().moveSpeed = 0;
            GameObject.Find("Player").GetComponent<PlayerMove>().jumpPower = 0;

        }
    }
}
