/*
 * Runs a paged dialogue that freezes time while TalkingUI is shown, with a single stop at page 3.
 * At that page the next button hides the UI and lets time run. Update then waits for Shift plus
 * one of C, X, S, D or Q, and ResumeAfterDelay restores the UI after one real-time second, freezes
 * time and advances. PickUI appears on reaching page 1 and is hidden on page 2. After the last
 * page all canvases are hidden, time resumes and the component disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextChanger3 : MonoBehaviour
{
    public Button nextButton;
    public GameObject[] canvases;
    private int currentCanvasIndex = 0;
    public AudioSource SE;
    public GameObject TalkingUI;
    public GameObject PickUI;
    public bool StartFlag;
    private bool isPaused = false;
    private bool isWaiting = false;

    private bool previousStartFlag;

    void Start()
    {
        nextButton.onClick.AddListener(OnNextButtonClick);
        StartFlag = false;
        TalkingUI.SetActive(false);
        PickUI.SetActive(false);
    }

    void OnNextButtonClick()
    {
        if (StartFlag)
        {
            // canvases[3] の時は停止
            if (currentCanvasIndex == 3)
            {
                TalkingUI.SetActive(false);
                isPaused = true;
                // Time runs while the player acts; StartFlag stays true and Update reacts only
                // when it changes, so nothing freezes time again here.
                Time.timeScale = 1f;
                return;
            }

            AdvanceCanvas();
        }
    }

    void Update()
    {
        if (StartFlag && !previousStartFlag)
        {
            TalkingUI.SetActive(true);
            Time.timeScale = 0f;
        }
        if (!StartFlag && previousStartFlag)
        {
            TalkingUI.SetActive(false);
            Time.timeScale = 1f;
        }

        previousStartFlag = StartFlag;

        // 停止中の処理
        if (isPaused && !isWaiting)
        {
            // Shift + 他のキー押下で再開
            bool hasShift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            bool hasOtherAnyKey = Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.X) ||
                                  Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D) ||
                                  Input.GetKeyDown(KeyCode.Q);
            // Shift must already be held on the frame the other key goes down; pressing Shift
            // after the letter doesn't count.
            if (hasShift&&hasOtherAnyKey)
            {
                StartCoroutine(ResumeAfterDelay(1f));
            }
        }
    }

    private System.Collections.IEnumerator ResumeAfterDelay(float delaySeconds)
    {
        isWaiting = true;
        yield return new WaitForSecondsRealtime(delaySeconds);

        TalkingUI.SetActive(true);
        // Needed because AdvanceCanvas in this class doesn't freeze time itself; without it the
        // next page would show with time running.
        Time.timeScale = 0f; // UI表示と会話再開のため停止状態
        isPaused = false;
        isWaiting = false;

        AdvanceCanvas();
    }

    private void AdvanceCanvas()
    {
        if (currentCanvasIndex < canvases.Length - 1)
        {
            canvases[currentCanvasIndex].SetActive(false);
            currentCanvasIndex++;
            canvases[currentCanvasIndex].SetActive(true);
            //左右ボタンを押してくださいの表示
            if (currentCanvasIndex == 1 && PickUI != null)
            {
                PickUI.SetActive(true);
            }
            //押して、の表示
            if (currentCanvasIndex == 2 && PickUI != null)
            {
                PickUI.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject canvas in canvases)
            {
                canvas.SetActive(false);
            }
            TalkingUI.SetActive(false);
            StartFlag = false;
            Time.timeScale = 1f;
            enabled = false;
        }
    }
}
