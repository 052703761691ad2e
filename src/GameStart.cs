using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Freezes game time at startup behind a start text. Time resumes when a Joy-Con's right d-pad has
/// been pressed and an acceleration magnitude then exceeds KASOKUDO, or when Return is pressed
/// while A is held. Each frame it also shows child1, and shows child2 with Joy-Cons connected or
/// child3 without them.
/// </summary>
public class GameStart : MonoBehaviour
{
    public GameObject StartText;
    public GameObject child1;
    public GameObject child2;
    public GameObject child3;

    private List<Joycon> joycons;
    public float KASOKUDO = 5f;
    private bool dpadRightPressed = false;

    void Start()
    {
        joycons = JoyconManager.Instance.j;
        StopTime();  // ゲーム開始時に時間を止める
        StartText.SetActive(true);  // スタートテキストを表示
        UpdateUI();
    }

    void Update()
    {
        UpdateUI();

        // Update still runs while timeScale is 0, which is what lets these input checks resume the
        // game.
        if (joycons != null && joycons.Count > 0)
        {
            foreach (var j in joycons)
            {
                Vector3 accel = j.GetAccel();
                float magnitude = accel.magnitude;

                // 右ボタンの押下状態を記録
                if (j.GetButtonDown(Joycon.Button.DPAD_RIGHT))
                {
                    // The flag is shared by all Joy-Cons, so a d-pad press on one followed by a
                    // shake of another also resumes time; a press and a strong shake in the same
                    // frame resume at once.
                    dpadRightPressed = true;
                }

                // 右ボタンを押した後、加速度センサーが発動したらTimeを戻す
                if (dpadRightPressed && magnitude > KASOKUDO)
                {
                    ResumeTime();
                    dpadRightPressed = false;  // リセット
                }
            }
        }
        // キーボード操作の追加
        if (Input.GetKey(KeyCode.A) && Input.GetKeyDown(KeyCode.Return))
        {
            ResumeTime();
        }
    }

    void StopTime()
    {
        Time.timeScale = 0f;  // ゲームの時間を止める
    }

    void ResumeTime()
    {
        Time.timeScale = 1f;  // ゲームの時間を元に戻す
        StartText.SetActive(false);  // スタートテキストを隠す
    }

    void UpdateUI()
    {
        if (joycons != null && joycons.Count > 0)
        {
            child1.SetActive(true);
            child2.SetActive(true);
            child3.SetActive(false);
        }
        else
        {
            child1.SetActive(true);
            child2.SetActive(false);
            child3.SetActive(true);
        }
    }
}
