/*
 * Turns a strong negative-Y swing of one chosen Joy-Con into a slam on Tatakituke: enhanced when
 * SHOULDER_2 is held and the gauge has at least 50 points, normal when the button is not held.
 * Each frame it reads acceleration and gyro, tests either sensor for a swing dominated by Y, then
 * checks JoyconAttackManager and its own cooldown before firing and registering the swing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LR_JoyTate : MonoBehaviour
{
    private List<Joycon> joycons;
    private Joycon targetJoycon;

    [Header("Joy-Conの設定")]
    public bool isLeftJoycon = true;  //true:左ジョイコンで判定

    [Header("連携するスクリプト")]
    public Tatakituke tatakiScript;
    public GaugeController gaugeController;

    private Vector3 prevAccel;
    private Vector3 prevGyro;

    [Header("縦振り判定用 しきい値")]
    public float accelYThreshold = 2.5f;
    public float accelXzSuppressionFactor = 1.5f;

    public float gyroYThreshold = 2.0f;
    public float gyroXzSuppressionFactor = 1.5f;

    [Header("クールダウン時間（秒）")]
    public float cooldownTime = 0.5f;  // 打撃後の待機時間
    private float lastSwingTime = -Mathf.Infinity;  // 前回の振った時間

    void Start()
    {
        joycons = JoyconManager.Instance.j;
        // Replaces any Inspector value with the first GaugeController found in the scene.
        gaugeController = FindObjectOfType<GaugeController>();
        if (joycons.Count > 0)
        {
            // Takes the first controller whose side matches isLeftJoycon; if none matches it stays
            // null and Update does nothing.
            targetJoycon = joycons.Find(c => c.isLeft == isLeftJoycon);
        }

        if (targetJoycon == null)
        {
            Debug.LogWarning((isLeftJoycon ? "左" : "右") + "ジョイコンが見つかりませんでした");
        }
    }

    void Update()
    {
        if (targetJoycon == null) return;

        Vector3 accel = targetJoycon.GetAccel();  // 加速度（現在の揺れ）
        Vector3 gyro = targetJoycon.GetGyro();    // ジャイロセンサー（角速度）

        // Y軸（縦軸）上下方向の振りを基準にする
        float accelY = accel.y;  // Y軸方向の加速度
        float accelX = Mathf.Abs(accel.x);// X、Z軸方向の加速度
        float accelZ = Mathf.Abs(accel.z);
        float gyroY = gyro.y;    // Y軸方向のジャイロ（角速度）
        float gyroX = Mathf.Abs(gyro.x);
        float gyroZ = Mathf.Abs(gyro.z);


        //縦振りを検出する
        bool isAccelSwing = accelY < -accelYThreshold && Mathf.Abs(accelY) > (accelX + accelZ) * accelXzSuppressionFactor;  // X、Z軸の動きが小さければ振ったとみなす
        // Either sensor alone is enough. Example with factor 1.5: gyro y -3, x 0.5, z 0.8 passes,
        // since 3 > 2 and 3 > (0.5 + 0.8) × 1.5 = 1.95; with z 1.5 it fails, as 3 is not above
        // 3.0.
        bool isGyroSwing = gyroY < -gyroYThreshold && Mathf.Abs(gyroY) > (gyroX + gyroZ) * gyroXzSuppressionFactor;  // X、Z軸の動きが小さければ縦振り
        bool canSwing = JoyconAttackManager.Instance.CanTriggerSwing(isLeftJoycon);

        if (!canSwing) return; // 他方で攻撃中なら処理しない

        // クールダウン中かどうかを判定（現在時刻が前回振った時刻 + クールダウン時間を超えているか）
        bool isCooldownOver = Time.time >= lastSwingTime + cooldownTime;

        if (!isCooldownOver) return;  // クールダウン中は処理をスキップ

        if (!isAccelSwing && !isGyroSwing) return;

        if (targetJoycon.GetButton(Joycon.Button.SHOULDER_2))
        {
            if (gaugeController.GaugePoint >= 50f)
            {
                tatakiScript.RequestEnhancedSlam();
            }
            else
            {
                Debug.Log("ゲージ不足で強攻撃できません");
                // Returning here skips the timestamp, so a refused strong slam starts no cooldown
                // and is tried again next frame while the swing lasts.
                return; // 攻撃せず処理を中断
            }// 強攻撃
        }
        else
        {
            tatakiScript.RequestNormalSlam();  
        } //通常攻撃

        // Set only after a slam was requested, so frames that fail any check never delay the next
        // swing.
        lastSwingTime = Time.time;  // 現在のバスターの実施に時刻を記録
        JoyconAttackManager.Instance.RegisterSwing(isLeftJoycon);
    }
}
