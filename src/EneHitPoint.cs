/*
 * Tracks one enemy's hit points on a slider whose canvas turns to face the main camera each frame.
 * TakeDamage lowers the HP and raises a death flag once HP reaches zero or below. The next Update
 * then clears the enemy's isact flag, destroys this object and reports the death to the zouen
 * script on the "zoen" object.
 */
using UnityEngine;
using UnityEngine.UI;

public class EneHitPoint : MonoBehaviour
{
    public Slider eneBar;
    public int objHP = 5;      //HP
    public Canvas barCanvas;  //HPバー
    public GameObject zouencount;
    [SerializeField] zouen zouenscript;   //zouenスクリプト
    public GameObject enemysisact;
    enemys ensc;
    
    [SerializeField]private bool death; //死亡判定


    void Start()
    {
        eneBar.value = objHP;
        ensc = enemysisact.GetComponent<enemys>();
    }

    void Awake()
    {
        zouencount = GameObject.Find("zoen");        //オブジェクト取得
        zouenscript = zouencount.GetComponent<zouen>();    //スクリプト取得
        
    }
    
    void Update()   //HPバーのギミック
    {
        //バーの回転
        barCanvas.transform.rotation = Camera.main.transform.rotation;

        //死亡フラグ
        if (death) {
            //死亡処理
            //連続でダメージに注意
            ensc.isact = false;
            Destroy(gameObject);
            // Destroy takes effect only at the end of the frame, so the death report and the flag
            // reset below still run.
            zouenscript.enemydeath(); //敵の死が確定した際にカウント開始(死亡数で増援を出すため)
            death = false;
        }
    }

    //ダメージ判定
    public void TakeDamage(int amount)
    {
        objHP -= amount;
        eneBar.value = objHP;

        //HP判定
        if (objHP <= 0 && !death)
        {
            death = true;//死亡を確定させる
        }
    }
    void zoensetup()//増援対応時用メソッド
    {
        zouencount = GameObject.Find("zoen");        //オブジェクト取得
        zouenscript = zouencount.GetComponent<zouen>();    //スクリプト取得
    }
}
