/*
 * Runs a shake quick-time event: Q, T and E held together or the right Joy-Con's D-pad up pauses
 * the game and shows a gauge that fills while either controller is shaken. Each active frame adds
 * fillPerShake if any hand's acceleration magnitude tops shakeThreshold, and rumbles that hand at
 * most once per rumbleCooldown. The event ends when the gauge is full or duration seconds have
 * passed, stopping rumble, flashing the OK text and setting timeScale back to 1. All event timing
 * uses unscaled time because the game is paused.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QTEGauge : MonoBehaviour
{
    private List<Joycon> joycons;
    private Joycon joyconL;
    private Joycon joyconR;

    /// <summary>
    /// Public so the Inspector shows the live value; reset to 0 by each start.
    /// </summary>
    public float gauge = 0f; // ゲージの値
    public float shakeThreshold = 2.2f; // 振ったと判定するしきい値

    public float maxGauge = 100f; // ゲージ上限

    public float fillPerShake = 5f; // 振ったときに増えるゲージ量
    public float duration = 10f; // QTEの持続時間

    public Slider gaugeSlider;      // ゲージのSlider
    public GameObject Text_Shake;    // 「振ろう」テキスト
    public GameObject Text_OK;       // 「完成」テキスト

    private float timer = 0f; // 経過時間
    [SerializeField] private bool qteActive = false; // QTE中かどうか
    private float rumbleCooldown = 0.2f; // バイブ間隔（秒）
    private float rumbleTimerL = 0f;
    private float rumbleTimerR = 0f;


    void Start()
    {
        joycons = JoyconManager.Instance.j;
        if (joycons.Count > 0)
        {
            joyconL = joycons.Find(c => c.isLeft);
            joyconR = joycons.Find(c => !c.isLeft);
        }

        // UI初期設定
        gaugeSlider.maxValue = maxGauge;
        gaugeSlider.value = 0f;
        gaugeSlider.gameObject.SetActive(false); // 初期は非表示
        Text_Shake.SetActive(false);
        Text_OK.SetActive(false);
    }

    void Update()
    {
        bool joyconRDpadUp = joyconR != null && joyconR.GetButtonDown(Joycon.Button.DPAD_UP);

        // Q・T・Eキー同時押し、または右ジョイコンの上ボタンでQTEを開始
        if (!qteActive)
        {
            // The three keys must all be held, and it starts on the frame the last of them is
            // pressed, so keys still held after a QTE start no new one; the D-pad counts only on
            // the frame it is pressed.
            if ((Input.GetKey(KeyCode.Q) && Input.GetKey(KeyCode.T) && Input.GetKey(KeyCode.E) &&
                 (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.T) || Input.GetKeyDown(KeyCode.E))) || joyconRDpadUp)
            {
                StartQTE();
            }
        }
            // Also reached on the frame the event starts, so that frame already counts time and
            // shakes.
            if (!qteActive)
                return;

        // QTE中のカウント
        timer += Time.unscaledDeltaTime;

        // 加速度センサーの値（ジョイコンの値を取得）
        bool leftHasShaken = IsShaking(joyconL);
        // A shake counts on every frame above the threshold, not once per motion: at 60 frames per
        // second, 20 such frames add 20 × 5 = 100 and fill the default gauge in a third of a
        // second.
        bool rightHasShaken = IsShaking(joyconR);

        // どちらかが振られてたらゲージを増やす
        if (leftHasShaken || rightHasShaken)
        {
            gauge += fillPerShake; // ゲージを増やす
            // Clamping means the end test below sees exactly maxGauge once it is reached.
            gauge = Mathf.Clamp(gauge, 0f, maxGauge); // ゲージの最大値を制限
            gaugeSlider.value = gauge; // ゲージの更新
            Debug.Log($"Gauge: {gauge}/{maxGauge}");
        }

        // 振ったときのバイブ
        rumbleTimerL -= Time.unscaledDeltaTime;
        if (leftHasShaken && rumbleTimerL <= 0f)
        {
            joyconL?.SetRumble(160f, 320f, 40f, 60);
            rumbleTimerL = rumbleCooldown;
        }

        rumbleTimerR -= Time.unscaledDeltaTime;
        if (rightHasShaken && rumbleTimerR <= 0f)
        {
            joyconR?.SetRumble(160f, 320f, 40f, 60);
            rumbleTimerR = rumbleCooldown;
        }

        // QTE終了条件（ゲージ満タン or 時間切れ）
        if (gauge >= maxGauge || timer >= duration)
        {
            // Fullness is tested first, so a gauge that fills on the last timed frame reports as
            // full.
            Debug.Log(gauge >= maxGauge ? "ゲージ満タン！" : "QTE終了！");
            qteActive = false;

            // バイブ停止
            SetJoyconRumble(joyconL, 0f);
            SetJoyconRumble(joyconR, 0f);

            // 短い揺れ
            joyconL?.SetRumble(0f, 0f, 1f, 0);
            joyconR?.SetRumble(0f, 0f, 1f, 0);

            Invoke("HideGaugeSlider", 0.3f); // バーだけ非表示
            Text_Shake.SetActive(false);
            Text_OK.SetActive(true);
            Invoke("HideOKText", 2f); // テキストだけ非表示

            Time.timeScale = 1f; // ここで元に戻す
        }
    }

    private void StartQTE()
    {
        qteActive = true;
        timer = 0f;
        gauge = 0f;
        gaugeSlider.value = 0f; // ゲージ初期化
        gaugeSlider.gameObject.SetActive(true); // Sliderを表示
        Text_Shake.SetActive(true); // Shakeテキスト表示
        Debug.Log("QTE開始！");

        // Everything on scaled time stops, which is why this class counts with unscaledDeltaTime.
        Time.timeScale = 0f; // ゲーム全体を一時停止
    }

    private bool IsShaking(Joycon jc)
    {
        if (jc == null) return false;
        // Uses the length of the whole vector, so a shake along any axis counts.
        return jc.GetAccel().magnitude > shakeThreshold;
    }

    private void SetJoyconRumble(Joycon jc, float intensity)
    {
        if (jc == null) return;

        // Example: 0.5 gives 128, since 127.5 rounds to the even integer.
        int amplitude = Mathf.RoundToInt(intensity * 255f); // 0.0～1.0 → 0～255 に変換

        jc.SetRumble(160f, 320f, 60f, amplitude);
    }

    private void HideGaugeSlider()
    {
        gaugeSlider.gameObject.SetActive(false);
    }

    private void HideOKText()
    {
        Text_OK.SetActive(false);
    }
}
