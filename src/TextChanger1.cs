using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pages through canvases while StartFlag is set and time is frozen; after the last page it hides
/// everything, restores time and disables itself.
/// </summary>
public class TextChanger1 : MonoBehaviour
{
    public Button nextButton;
    public GameObject[] canvases;
    private int currentCanvasIndex = 0;
    public AudioSource SE;
    public GameObject TalkingUI;
    public bool StartFlag;
    private bool previousStartFlag;
    void Start()
    {
        // ボタンのクリックイベントにリスナーを追加
        nextButton.onClick.AddListener(OnNextButtonClick);
       StartFlag = false;
        TalkingUI.SetActive(false);
    }

    void OnNextButtonClick()
    {
         if(StartFlag) {
        // Stops at Length - 1 so the index never passes the last canvas.
        if (currentCanvasIndex < canvases.Length - 1)
        {
            // 現在のCanvasを非表示にする
            canvases[currentCanvasIndex].SetActive(false);

            // 次のCanvasを表示する
            currentCanvasIndex++;
            canvases[currentCanvasIndex].SetActive(true);
        }
        else
        {
            // 最後のCanvasに到達した場合
            foreach(GameObject canvas in canvases){
                canvas.SetActive(false); //全部非表示
            }
            TalkingUI.SetActive(false);
            StartFlag=false;
            Time.timeScale = 1f; // スローモーションを解除
            // Disabling stops Update, so it no longer rewrites TalkingUI or timeScale each frame.
            enabled = false; // スクリプトを無効化
         }
         }
    }
      /// <summary>
      /// Holds time stopped every frame while StartFlag is set; restores it only on the frame
      /// StartFlag turns off, so a freeze set elsewhere while idle is left alone.
      /// </summary>
      void Update(){
    if(StartFlag){
         TalkingUI.SetActive(true);
         Time.timeScale = 0f; // スローモーションを開始
     }
    if(!StartFlag && previousStartFlag){
       TalkingUI.SetActive(false);
         Time.timeScale = 1f; // スローモーションを解除
    }
    previousStartFlag = StartFlag;
    }
}
