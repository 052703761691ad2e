using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts enemy deaths reported through enemydeath and shows them as "deaths/target" in the "残数"
/// text. Once the count reaches targetdeath, it shows ClearText and stops time a second later.
/// Every fifth death spawns one enemyprefab, but only while deaths are at most targetdeath minus
/// startenemy.
/// </summary>
public class zouen : MonoBehaviour
{
    public GameObject ClearText;
    public GameObject enemyprefab;
    GameObject enemy;
    [SerializeField] float death;           //死亡数
    [SerializeField] float zouenflag;       //増援判定用
    public GameObject count;
    private Text counttext;
    [SerializeField] float startenemy;      //増援で最初に出す敵の数
    [SerializeField] float targetdeath;
    void Start()
    {
        count = GameObject.Find("残数");
        counttext = count.GetComponent<Text>();
        counttext.text = death.ToString() + "/" + targetdeath.ToString();
        ClearText.SetActive(false);     //クリアテキストを非表示
    }
    void Update()
    {
        
        if (death >= targetdeath)
        {//規定数倒したらクリアする
            ClearText.SetActive(true);  //クリアテキストの活性化
            // The condition stays true once it is met, so a new StopTime call is scheduled every
            // frame from then on.
            Invoke("StopTime",1.0f);    //1秒後に時間停止
        }
    }

    void syutugeki()
    {//増援の出すラインとか考えてない
        enemy = Instantiate(enemyprefab);
    }

    public void enemydeath()
    {//敵の死亡をカウント
        death++;
        zouenflag ++;
        counttext.text = death.ToString() + "/" + targetdeath.ToString();
        if(zouenflag >= 5)
        {
            // With targetdeath 30 and startenemy 10, reinforcements spawn at deaths 5, 10, 15 and
            // 20 but not at 25.
            if(death <=targetdeath-startenemy)
            {
                syutugeki();//増援
            }
            zouenflag = 0;//増援した回数が規定回数行くたびに起動（増援判定の初期化)
        }
    }
    void StopTime()
    {
            Time.timeScale = 0.0f;
    }
}
