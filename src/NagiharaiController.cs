/*
 * Drives a timed tail swing. StartRotation picks a turn direction and a ±90-degree target from the
 * swing type, spawns a particle effect at the tail hitbox and starts the hitbox follower. Update
 * then turns this transform about its local Y axis each frame. The swing ends at the target angle
 * or after attackDuration, whichever comes first. EndRotation then resets the rotation, stops the
 * particle, deactivates the follower and hides the tail by setting its material alpha to zero.
 * isAttacking gates Update and is exposed as IsRotating.
 */
using UnityEngine;

public class NagiharaiController : MonoBehaviour
{
    public enum SwingType
    {
        RightOuter,
        RightInner,
        LeftOuter,
        LeftInner
    }

    [Header("回転速度（度/秒）")]
    public float rotationSpeed = 720f;
    [Header("攻撃持続時間（秒）")]
    public float attackDuration = 0.5f;

    [Header("攻撃パーティクル")]
    public GameObject attackParticlePrefab;
    public GameObject leftHandParticlePrefab;

    [Header("尾部ヒットボックスコントローラ")]
    public TailHitBoxFollower tailHitBoxFollower;
    [Header("尾部ヒットボックス本体")]
    public GameObject tailHitBoxObject;

    [Header("尾部ヒットボックスの回転半径")]
    public float tailRadius = 1.5f;

    [Header("尾部の表示オブジェクト（親）")]
    public GameObject tailVisualRoot;
    /// <summary>
    /// Filled once in Start from every child renderer of tailVisualRoot, inactive ones included; it
    /// stays null when no root is assigned, which makes SetTailAlpha do nothing.
    /// </summary>
    private Renderer[] tailRenderers;

    private GameObject currentParticle;
    private bool isAttacking = false;
    private float attackTimer = 0f;
    /// <summary>
    /// Sign of the per-frame angle step, +1 or -1, set from the swing type; it also tells Update
    /// which way to compare against targetAngle.
    /// </summary>
    private int direction = 1;
    private float targetAngle = 0f;
    private float currentAngle = 0f;

    public bool IsRotating => isAttacking;

    void Start()
    {
        if (tailVisualRoot != null)
        {
            tailRenderers = tailVisualRoot.GetComponentsInChildren<Renderer>(true);
            // Starts the tail invisible so it only shows during a swing.
            SetTailAlpha(0f);
        }
    }

    void Update()
    {
        if (!isAttacking) return;

        // 回転処理
        float rotationAmount = rotationSpeed * Time.deltaTime * direction;
        // With the defaults at 60 frames per second, each frame adds about 720 × 0.0167 = 12
        // degrees, so a 90-degree swing reaches its target in about 8 frames (roughly 0.125 s),
        // well before the 0.5 s attackDuration.
        currentAngle += rotationAmount;

        if (direction > 0 && currentAngle >= targetAngle ||
            direction < 0 && currentAngle <= targetAngle)
        {
            // Clamps the last frame's overshoot to the exact target before the swing is ended.
            currentAngle = targetAngle;
            EndRotation();
        }

        // After EndRotation has run, currentAngle is zero here, so this leaves the transform at
        // its rest rotation.
        transform.localRotation = Quaternion.Euler(0, currentAngle, 0);

        // 時間経過
        attackTimer += Time.deltaTime;
        // Fallback end for when the target is not reached in time; any rotationSpeed below 180
        // degrees per second needs more than 0.5 s to turn 90 degrees.
        if (attackTimer >= attackDuration)
        {
            EndRotation();
        }

        // パーティクル追従
        if (currentParticle != null && tailHitBoxObject != null)
        {
            currentParticle.transform.position = tailHitBoxObject.transform.position;
            // The extra 90-degree roll about Z matches the orientation given to the particle when
            // SpawnParticle created it.
            currentParticle.transform.rotation = tailHitBoxObject.transform.rotation * Quaternion.Euler(0f, 0f, 90f);
        }
    }

    public void StartRotation(SwingType swingType)
    {
        // Starting a new swing while one is running first ends the old one, so its particle and
        // follower state are torn down before the fields are reset.
        if (isAttacking) EndRotation();

        isAttacking = true;
        attackTimer = 0f;
        currentAngle = 0f;

        // RightInner and LeftOuter both turn +90 degrees, and RightOuter and LeftInner both turn
        // -90. The left or right side only changes the particle prefab and the isLeft flag passed
        // to the follower.
        switch (swingType)
        {
            case SwingType.RightOuter:
                direction = -1; targetAngle = -90f; break;
            case SwingType.RightInner:
                direction = 1; targetAngle = 90f; break;
            case SwingType.LeftOuter:
                direction = 1; targetAngle = 90f; break;
            case SwingType.LeftInner:
                direction = -1; targetAngle = -90f; break;
        }

        SpawnParticle(swingType);

        // ヒットボックスの回転（左右判定付き）
        bool isLeftAttack = (swingType == SwingType.LeftOuter || swingType == SwingType.LeftInner);

        if (tailHitBoxFollower != null && tailHitBoxObject != null)
        {
            tailHitBoxFollower.target = tailHitBoxObject.transform;

            if (!tailHitBoxFollower.gameObject.activeSelf)
                tailHitBoxFollower.gameObject.SetActive(true);

            // The follower takes its speed in radians per second, so the default 720 degrees per
            // second becomes about 12.57.
            tailHitBoxFollower.Initialize(
                centerTransform: transform,
                dir: direction,
                initAngle: 0f,
                rotSpeed: rotationSpeed * Mathf.Deg2Rad,
                r: tailRadius,
                isLeft: isLeftAttack
           );
        }

        // Shows the tail for the duration of the swing; EndRotation sets it back to zero.
        SetTailAlpha(1f);
    }

    private void SpawnParticle(SwingType swingType)
    {
        if (attackParticlePrefab == null) return;

        // 既存の破棄
        if (currentParticle != null)
        {
            // The previous effect is stopped and cleared, then destroyed at once rather than after
            // a delay.
            var existingPS = currentParticle.GetComponent<ParticleSystem>();
            if (existingPS != null)
                existingPS.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

            Destroy(currentParticle);
            currentParticle = null;
        }

        // 使用するプレハブ（左 or 右）
        GameObject prefabToUse =
            (swingType == SwingType.LeftInner || swingType == SwingType.LeftOuter) && leftHandParticlePrefab != null
            ? leftHandParticlePrefab
            : attackParticlePrefab;

        // 回転補正（90度）
        Quaternion postRotation = Quaternion.Euler(0f, 0f, 90f);

        // Left swings use leftHandParticlePrefab only when it is set, otherwise
        // attackParticlePrefab. The spawn pose falls back to this object's own transform when no
        // hitbox object is assigned.
        Vector3 spawnPos = tailHitBoxObject != null ? tailHitBoxObject.transform.position : transform.position;
        Quaternion baseRot = tailHitBoxObject != null ? tailHitBoxObject.transform.rotation : transform.rotation;
        Quaternion finalRot = baseRot * postRotation;

        // 生成
        currentParticle = Instantiate(prefabToUse, spawnPos, finalRot);

        // 再生
        var ps = currentParticle.GetComponent<ParticleSystem>();
        if (ps != null) ps.Play();
    }

    private void EndRotation()
    {
        // Resetting angle and rotation here leaves the transform at rest whichever end condition
        // fired.
        isAttacking = false;
        currentAngle = 0f;
        transform.localRotation = Quaternion.identity;

        if (currentParticle != null)
        {
            var ps = currentParticle.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                // Emission is stopped and cleared now, and the object is destroyed after the
                // system's duration plus its largest start lifetime. The field is cleared so
                // Update stops moving the effect.
                Destroy(currentParticle, ps.main.duration + ps.main.startLifetime.constantMax);
            }
            else
            {
                Destroy(currentParticle);
            }

            currentParticle = null;
        }

        if (tailHitBoxFollower != null)
        {
            tailHitBoxFollower.Stop();

            // The follower's object is deactivated at the end of every swing and reactivated in
            // StartRotation.
            if (tailHitBoxFollower.gameObject.activeSelf)
                tailHitBoxFollower.gameObject.SetActive(false);
        }

        SetTailAlpha(0f);
    }

    private void SetTailAlpha(float alpha)
    {
        if (tailRenderers == null)
        {
            return;
        }

        foreach (var r in tailRenderers)
        {
            // Particle renderers under the tail root are skipped, so only the other renderers have
            // their alpha changed.
            if (r is ParticleSystemRenderer) continue;

            // Reading Renderer.materials gives per-renderer material instances, so the alpha
            // change affects this tail and not the shared material assets.
            foreach (var m in r.materials)
            {
                // カラーの透明度更新
                Color c = m.color;
                c.a = alpha;
                m.color = c;

                // Transparent 設定
                m.SetFloat("_Mode", 2);                  // Mode = Fade
                m.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                m.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                m.SetInt("_ZWrite", 0);
                m.DisableKeyword("_ALPHATEST_ON");
                m.EnableKeyword("_ALPHABLEND_ON");
                m.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                m.renderQueue = 3000;                    // 正しい Transparent 描画順
            }
        }
    }
}
