using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves targetObject with the left Joy-Con's stick relative to the main camera, and plays looping
/// footsteps while the stick is tilted. It turns this object toward the stick direction or away
/// from the camera. Each frame it also swings cameraob to look down at this object, and the right
/// Joy-Con's d-pad turns the object to a side or about-face. SetCanMove gates stick input and
/// freezes or resumes the Animator.
/// </summary>
public class StickMove : MonoBehaviour
{
    List<Joycon> m_joycons;       // JoyCon checked out from the JoyConManager
    Joycon m_joyconL;
    Joycon m_joyconR;

    // Values made available via Unity
    public float moveSpeed = 5f;
    public float rotationSpeed = 300f;
    public float stickThreshold = 0.2f; // スティックの入力しきい値
    public GameObject targetObject;
    public GameObject cameraob;
    public float cameraspeed;
    public GameObject cameratarget;
    float _transformrotation;
    float rotation;
    [SerializeField] private float rotatesmooth;
    float _rotationVelocity;
    float targetAngle;
    float check;
    float turnVelocity;
    bool invers;
    float inverscount;
    public AudioSource footstepAudio;
    private Animator animator;
    private bool canMove = true;
    void Start()
    {
        m_joycons = JoyconManager.Instance.j;
        // With no Joy-Cons, the Joy-Con fields, the footstep loop flag and the Animator are never
        // set, and Update returns early for the same reason.
        if (m_joycons == null || m_joycons.Count <= 0)
        {
            return; // Joy-Consが接続されていない場合は処理を中断
        }
        // canMove starts true, so this only stops setup if SetCanMove(false) was called before
        // Start.
        if (!canMove)
        {
            return; // canMoveがfalseの場合は処理を中断
        }

        m_joyconL = m_joycons.Find(c => c.isLeft);
        m_joyconR = m_joycons.Find(c => !c.isLeft);
        footstepAudio.loop = true;

        // Animatorを取得
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Joy-Conからの入力を無効/有効化するメソッド
    /// </summary>
    /// <param name="value">Joy-Conからの入力を有効にする場合はtrue、無効にする場合はfalse</param>
    public void SetCanMove(bool value)
    {
        canMove = value;
    
        // Joy-Conの入力を無効にした場合はAnimatorのアニメーション速度を0に設定、 有効にした場合は速度を1に設定
        if (animator != null)
        {
            // The Animator is only fetched in Start, so a call before Start, or with no Joy-Cons,
            // leaves the animation speed unchanged.
            animator.speed = value ? 1f : 0f;
        }
    }
    void Update()
    {
        if (m_joycons == null || m_joycons.Count <= 0) return;

        Vector2 stickInput = Vector2.zero;
        // With canMove false the input stays zero, so movement and footsteps stop, but the camera
        // swing and d-pad turning still run.
        if (m_joyconL != null && canMove)
        {
            stickInput = new Vector2(m_joyconL.GetStick()[0], m_joyconL.GetStick()[1]);
        }

        // スティック入力があるかチェック
        bool isMoving = stickInput.magnitude > stickThreshold;

        // **足音の再生/停止**
        if (isMoving && !footstepAudio.isPlaying)
        {
            footstepAudio.Play();
        }
        else if (!isMoving && footstepAudio.isPlaying)
        {
            footstepAudio.Stop();
        }

        // **移動処理（スティック入力時のみ）**
        if (isMoving)
        {
            MoveAndRotateObject(stickInput);
        }

        // **カメラの向き処理（スティック入力がなくても実行）**
        Vector3 lookDirection = transform.position - cameraob.transform.position;
        // Setting y to -1 tilts the camera down at a slope set only by horizontal distance; at a
        // horizontal distance of 10, the dip is about 5.7 degrees.
        lookDirection.y = -1;
        Quaternion targetRotation = Quaternion.LookRotation(lookDirection, Vector3.up);
        // Each frame moves the camera's rotation about 30% of the way toward the target, so the
        // speed of the swing depends on frame rate.
        cameraob.transform.rotation = Quaternion.Lerp(cameraob.transform.rotation, targetRotation, 0.3f);

        // 反転後のリセット処理
        if (invers)
        {
            // invers lasts 0.5 seconds, which blocks another about-face and the slerp toward
            // facing away from the camera.
            inverscount += Time.deltaTime;
            if (inverscount >= 0.5f)
            {
                invers = false;
                inverscount = 0;
            }
        }

        if (m_joyconR != null && m_joyconR.GetButton(Joycon.Button.DPAD_RIGHT))
        {
            // Atan2(1, 0) is 90 degrees, so the object eases toward 90 degrees right of
            // cameratarget's yaw; DPAD_LEFT uses Atan2(-1, 0), which is -90.
            _transformrotation = Mathf.Atan2(1, 0) * Mathf.Rad2Deg + cameratarget.transform.eulerAngles.y;
            rotation = Mathf.SmoothDampAngle(transform.eulerAngles.y, _transformrotation, ref _rotationVelocity, rotatesmooth);
            transform.rotation = Quaternion.Euler(0, rotation, 0);
        }

        if (m_joyconR != null && m_joyconR.GetButton(Joycon.Button.DPAD_LEFT))
        {
            _transformrotation = Mathf.Atan2(-1, 0) * Mathf.Rad2Deg + cameratarget.transform.eulerAngles.y;
            rotation = Mathf.SmoothDampAngle(transform.eulerAngles.y, _transformrotation, ref _rotationVelocity, rotatesmooth);
            transform.rotation = Quaternion.Euler(0, rotation, 0);
        }

        if (m_joyconR != null && m_joyconR.GetButtonDown(Joycon.Button.DPAD_DOWN) && !invers)
        {
            // Atan2(0, -1) is 180 degrees, so the object snaps to face opposite cameratarget's yaw
            // with no smoothing.
            _transformrotation = Mathf.Atan2(0, -1) * Mathf.Rad2Deg + cameratarget.transform.eulerAngles.y;
            transform.rotation = Quaternion.Euler(0, _transformrotation, 0);
            invers = true;
        }

    }

    /// <summary>
    /// Movement uses the camera's forward with y removed and its right as given; with stick (0, 1),
    /// moveSpeed 5 and 60 fps, the object moves about 0.083 units forward per frame.
    /// </summary>
    void MoveAndRotateObject(Vector2 stickInput)
    {
        // カメラの前方向
        Vector3 forward = Vector3.Scale(Camera.main.transform.forward, new Vector3(1, 0, 1)).normalized;
        // カメラの右方向
        Vector3 right = Camera.main.transform.right;

        // 移動方向ベクトル
        Vector3 potentialMove = forward * stickInput.y * moveSpeed * Time.deltaTime
                              + right * stickInput.x * moveSpeed * Time.deltaTime;

        // 移動実行
        targetObject.transform.Translate(potentialMove, Space.World);

        // 回転処理（スティック入力が下方向でないときのみ）
        if (stickInput.y > -0.4f)
        {
            // Rotation is skipped when the stick is pulled back below -0.4, so the object walks
            // backward without turning; sideways tilt beyond 0.25 steers it.
            if (stickInput.x < -0.25)
            {
                // Atan2(x, y) measures the angle from stick-forward; stick (-0.5, 0.5) gives -45
                // degrees, which is added to cameratarget's yaw.
                _transformrotation = Mathf.Atan2(stickInput.x, stickInput.y) * Mathf.Rad2Deg + cameratarget.transform.eulerAngles.y;
                rotation = Mathf.SmoothDampAngle(transform.eulerAngles.y, _transformrotation, ref _rotationVelocity, rotatesmooth);
                transform.rotation = Quaternion.Euler(0, rotation, 0);
            }
            else if (stickInput.x > 0.25)
            {
                _transformrotation = Mathf.Atan2(stickInput.x, stickInput.y) * Mathf.Rad2Deg + cameratarget.transform.eulerAngles.y;
                rotation = Mathf.SmoothDampAngle(transform.eulerAngles.y, _transformrotation, ref _rotationVelocity, rotatesmooth);
                transform.rotation = Quaternion.Euler(0, rotation, 0);
            }
            else
            {
                // With little sideways tilt, the object slerps 10% per frame toward facing away
                // from the camera, ignoring height.
                float lookspeed = 0.1f;
                Vector3 flatCameraPosition = new Vector3(cameraob.transform.position.x, transform.position.y, cameraob.transform.position.z);
                Quaternion targetRotation = Quaternion.LookRotation(transform.position - flatCameraPosition);
                if (!invers)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, lookspeed);
                }
            }
        }
    }
}
