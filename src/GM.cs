using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GM : MonoBehaviour
{
    //ゲッエム―――――
    public int HP = 10000;
    //ゲッエム―――――

    public GameObject Over;
    public GameObject Light;
    Slider HPbar;

    // Start is called before the first frame update
    void Start()
    {
        HPbar = GameObject.Find("HPbar").GetComponent<Slider>();  
        HPbar.maxValue = HP;
        // The bar starts full at HP.
        HPbar.value = HP;

        Over.SetActive(false);   
    }

    // Update is called once per frame
    void Update()
    {
        // Drains per frame, not per second: at 60 fps, 10000 lasts about 55 s.
        HPbar.value -= 3;

        // Exact equality works because the slider clamps value at its minimum, 0 by default.
        if(HPbar.value == 0)
        {
            Over.SetActive(true);

            Light.SetActive(false);

            GameObject.Find("Player").GetComponent<PlayerMove>().moveSpeed = 0;
            GameObject.Find("Player").GetComponent<PlayerMove>().jumpPower = 0;

        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Item_BONBE")
        {
            // The slider clamps at maxValue, so a pickup near full HP stops at the maximum.
            HPbar.value += 3000;
        }

    }
}
