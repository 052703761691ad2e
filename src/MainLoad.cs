/*
 * Shows a loading percentage, then loads the Main scene after LoadTime seconds; the counter
 * finishes half a second early, so with LoadTime 5 it shows 100% from 4.5 s on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class MainLoad : MonoBehaviour
{
    public Text progressText; // 読み込み状況を表示するテキスト
    public float LoadTime = 5f; // ロード完了までの時間（秒）
    private float elapsedTime = 0f;

    void Start()
    {
        // Invoke and Time.deltaTime follow scaled time, so a scale of 0 left here would stall both
        // the counter and the scene load.
        Time.timeScale = 1f; // ゲームの進行を一時停止する場合は 0f に設定

        StartCoroutine(UpdateProgressText());

        Invoke("LoadMainScene", LoadTime); // ロード時間後にシーンを変更
    }

    void LoadMainScene()
    {
        SceneManager.LoadScene("Main");
    }

    IEnumerator UpdateProgressText()
    {
        float displayTime = LoadTime - 0.5f; // 表示を少し短く調整

        while (elapsedTime < displayTime)
        {
            elapsedTime += Time.deltaTime;
            float progress = Mathf.Clamp01(elapsedTime / displayTime) * 100f;
            progressText.text = $"{(int)progress}%";
            yield return null;
        }

        progressText.text = "100%";
    }
}
