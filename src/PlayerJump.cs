/*
 * Launches the player upward, pins them at height 5, and tilts the camera, then later releases
 * both. Jump applies an impulse and pitches the camera to 30 degrees; Update watches for y
 * reaching 5, where StopJump makes the body kinematic and schedules a spawn one second later. Five
 * seconds after the jump the camera starts easing back, and one second after that ResetPlayer
 * restores physics.
 */
using UnityEngine;

public class PlayerJump : MonoBehaviour
{
    public float jumpForce = 7f;
    private Rigidbody rb;
    private bool isJumping = false;
    public GameObject spawnObject;
    public GameObject mainCamera;
    public float spawnDistance = 2f;
    public float spawnHeight = 1f;
    private Quaternion originalCameraRotation;
    private float cameraResetSpeed = 1.0f;  // カメラ回転戻る速さ
    private bool isResettingCamera = false;  // カメラ回転戻る開始判定

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.useGravity = true; // 重力を有効に戻す
        if (mainCamera != null)
        {
            originalCameraRotation = mainCamera.transform.rotation;
        }
    }

    void Update()
    {
        // Checked once per frame, so the rise can overshoot 5 by one frame's travel; StopJump then
        // snaps the height back to exactly 5.
        if (isJumping && transform.position.y >= 5f)
        {
            StopJump();
        }

        if (isResettingCamera && mainCamera != null)
        {
            // 徐々にカメラの回転を初期状態に戻す
            mainCamera.transform.rotation = Quaternion.Lerp(mainCamera.transform.rotation, originalCameraRotation, Time.deltaTime * cameraResetSpeed);

            // ほぼ戻ったら回転を確定して終了
            if (Quaternion.Angle(mainCamera.transform.rotation, originalCameraRotation) < 0.1f)
            {
                mainCamera.transform.rotation = originalCameraRotation;
                isResettingCamera = false;
            }
        }
    }


    public void Jump()
    {
        if (rb != null && !isJumping)
        {
            isJumping = true;
            // Clearing velocity first means the impulse always starts from rest, whatever the body
            // was doing.
            rb.velocity = Vector3.zero;
            rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);

            // カメラの回転を変更
            ChangeCameraRotation();
        }
    }

    private void StopJump()
    {
        // プレイヤー物理設定を変更
        rb.velocity = Vector3.zero;  // 既存の速度をリセット
        rb.useGravity = false;       // 重力を無効にする
        rb.isKinematic = true;       // 物理エンジンの影響を無効にして固定

        // プレイヤーを5の高さに固定
        transform.position = new Vector3(transform.position.x, 5f, transform.position.z);

        isJumping = false;

        // 1秒後にオブジェクトを生成
        Invoke("SpawnObject", 1f);
    }

    private void SpawnObject()
    {
        if (spawnObject != null)
        {
            Vector3 spawnPosition = transform.position + (transform.forward * spawnDistance) + (Vector3.up * spawnHeight);
            Instantiate(spawnObject, spawnPosition, Quaternion.identity);
        }
    }

    private void ChangeCameraRotation()
    {
        if (mainCamera != null)
        {
            // Only pitch changes; yaw and roll are kept.
            mainCamera.transform.rotation = Quaternion.Euler(30, mainCamera.transform.rotation.eulerAngles.y, mainCamera.transform.rotation.eulerAngles.z);
            Invoke("ResetCameraRotation", 5f);
        }
    }

    private void ResetCameraRotation()
    {
        if (mainCamera != null)
        {
            isResettingCamera = true;  // 徐々に元に戻る処理を開始
            // 1秒後にプレイヤー物理設定を初期状態に戻す
            Invoke("ResetPlayer", 1f);
        }
    }

    private void ResetPlayer()
    {
        rb.isKinematic = false;         // 物理演算を再度有効化
        rb.useGravity = true;           // 重力を適用
        isJumping = false;              // ジャンプ状態をリセット

        Debug.Log("【PlayerJump】プレイヤー解除完了！");
    }
}
