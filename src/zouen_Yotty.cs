/*
 * Spawns enemyprefab when Q is pressed and shows kills as death/targetdeath on the 残数 text. Each
 * enemydeath call adds a kill, and every fifth call spawns one more enemy and resets zouenflag.
 */
using UnityEngine;
using UnityEngine.UI;

public class zouen_Yotty : MonoBehaviour
{
    public GameObject enemyprefab;

    private GameObject enemy;
    [SerializeField] private float death;
    [SerializeField] private float zouenflag;

    public GameObject count;
    private Text counttext;
    [SerializeField] private float targetdeath;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any Inspector value; a GameObject named 残数 with a Text must exist, or the next
        // line fails.
        count = GameObject.Find("残数");
        counttext = count.GetComponent<Text>();
        counttext.text = death.ToString() + "/" + targetdeath.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))//ボタンが押されたら
        {
            syutugeki();
        }
    }

    private void syutugeki()
    {
        enemy = Instantiate(enemyprefab);
    }

    public void enemydeath()
    {
        death += 1;
        zouenflag += 1;
        counttext.text = death.ToString() + "/" + targetdeath.ToString();
        if(zouenflag >= 5)
        {
            syutugeki();
            zouenflag = 0;
        }
    }   
}
