/*
 * Runs a paged dialogue that freezes time while it is shown and stops at three pages so the player
 * can act. Raising StartFlag2 shows TalkingUI and sets timeScale to 0. The next button advances
 * pages, but on pages 1, 4 and 7 it hides the UI and lets time run instead. Update then waits for
 * that page's key, and ResumeAfterDelay restores the UI after one real-time second and advances.
 * After the last page everything is hidden and the component disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextChanger2 : MonoBehaviour
{
    public Button nextButton;
    public GameObject[] canvases;
    private int currentCanvasIndex = 0;
    public AudioSource SE;
    public GameObject TalkingUI;
    public bool StartFlag2;

    private bool previousStartFlag;
    private bool isPaused = false;
    /// <summary>
    /// Set during the resume delay so that repeated key presses don't start a second
    /// ResumeAfterDelay.
    /// </summary>
    private bool isWaiting = false;

    void Start()
    {
        nextButton.onClick.AddListener(OnNextButtonClick);
        StartFlag2 = false;
        TalkingUI.SetActive(false);
    }

    void OnNextButtonClick()
    {
        if (StartFlag2)
        {
            // インデックス1,4,7のページは進行を止める
            if (currentCanvasIndex == 1 || currentCanvasIndex == 4 || currentCanvasIndex == 7)
            {
                TalkingUI.SetActive(false);
                isPaused = true;
                // StartFlag2 stays true here, and Update reacts only when it changes, so time
                // keeps running until AdvanceCanvas freezes it again.
                Time.timeScale = 1f;
                return;
            }

            // それ以外は通常のページ送り
            AdvanceCanvas();
        }
    }

    void Update()
    {
        // StartFlag2 切り替え時のUI制御
        if (StartFlag2 && !previousStartFlag)
        {
            // StartFlag2 が trueに変わったら
            TalkingUI.SetActive(true);
            Time.timeScale = 0f;
        }
        if (!StartFlag2 && previousStartFlag)
        {
            // StartFlag2 が falseに変わったら
            TalkingUI.SetActive(false);
            Time.timeScale = 1f;
        }

        previousStartFlag = StartFlag2;

        // 停止中の再開処理
        if (isPaused && !isWaiting)
        {
            // currentCanvasIndex == 1 の場合は'C'キーで再開
            if (currentCanvasIndex == 1 && Input.GetKeyDown(KeyCode.C))
            {
                StartCoroutine(ResumeAfterDelay(1f));
            }

            else if (currentCanvasIndex == 4)
            {
                if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D))
                {
                    StartCoroutine(ResumeAfterDelay(1f));
                }
            }

            // currentCanvasIndex == 7 の場合  'Q'キーで再開
            else if (currentCanvasIndex == 7 && Input.GetKeyDown(KeyCode.Q))
            {
                StartCoroutine(ResumeAfterDelay(1f));
            }

            // それ以外は停止しない
        }
    }

    private System.Collections.IEnumerator ResumeAfterDelay(float delaySeconds)
    {
        isWaiting = true;
        // Counts unscaled time, so the delay is one second whatever timeScale holds.
        yield return new WaitForSecondsRealtime(delaySeconds);

        TalkingUI.SetActive(true);
        isPaused = false;
        isWaiting = false;

        AdvanceCanvas();
    }

    private void AdvanceCanvas()
    {
        Time.timeScale = 0f;

        // With an empty array, 0 < −1 fails and the dialogue ends at once.
        if (currentCanvasIndex < canvases.Length - 1)
        {
            canvases[currentCanvasIndex].SetActive(false);
            currentCanvasIndex++;
            canvases[currentCanvasIndex].SetActive(true);
        }
        else
        {
            foreach (GameObject canvas in canvases)
            {
                canvas.SetActive(false);
            }

            TalkingUI.SetActive(false);
            StartFlag2 = false;
            Time.timeScale = 1f;
            // Disabling stops Update, so later flag changes are not handled; timeScale was already
            // restored on the line above.
            enabled = false;
        }
    }
}
