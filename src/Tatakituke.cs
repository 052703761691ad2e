/*
 * Performs a tail slam with one of two rigidbody segment sets, normal or enhanced, which differ in
 * forces, timings, hitbox, tag and particle. A request starts PerformSlam only while no slam is
 * running. The coroutine lifts the segments, waits, then enables and tags the hitbox, drives the
 * segments down and forward, and spawns a following particle. Finally it hides everything and
 * waits out the rest of the cooldown before clearing isSlamming. The segments stay in the scene
 * throughout and are shown or hidden by material alpha.
 */
using System.Collections;
using UnityEngine;

public class Tatakituke : MonoBehaviour
{
    private GaugeController gaugeController;
    public float Cost = 100f;

    public GameObject normalHitbox;
    public GameObject enhancedHitbox;

    [Header("共通")]
    public Transform playerTransform;
    /// <summary>
    /// This flag is set at the start of PerformSlam and cleared only at its end, so it covers the
    /// whole slam plus the cooldown for both variants.
    /// </summary>
    private bool isSlamming = false;

    [Header("通常攻撃用")]
    public Rigidbody[] normalSegments = new Rigidbody[6];
    public float normalLiftForce = 500f;
    public float normalSlamForce = 1500f;
    /// <summary>
    /// Weight given to the player's forward vector when it is added to straight down before
    /// normalizing.
    /// </summary>
    public float normalFlontForce = 0.3f;
    public float normalLiftDuration = 0.2f;
    /// <summary>
    /// Measured from hitbox activation to the end of the slam, provided it is longer than the
    /// hitbox window. With 0.5 and a hitbox time of 0.2, the slam waits 0.3 s more after the hitbox
    /// closes.
    /// </summary>
    public float normalCooldownTime = 0.5f;
    public float normalHitboxActiveTime = 0.2f;

    [Header("強化攻撃用")]
    public Rigidbody[] enhancedSegments = new Rigidbody[6];
    public float enhancedLiftForce = 700f;
    public float enhancedSlamForce = 2000f;
    public float enhancedFlontForce = 0.4f;
    public float enhancedLiftDuration = 0.2f;
    public float enhancedCooldownTime = 1.0f;
    public float enhancedHitboxActiveTime = 0.25f;

    [Header("追従パーティクル")]
    public GameObject normalFollowParticlePrefab;
    public GameObject enhancedFollowParticlePrefab;
    public Transform normalParticleFollowTarget;
    public Transform enhancedParticleFollowTarget;

    [Header("アニメーター")]
    public Animator animator;
    public string slamBoolName = "Ata1";

    void Start()
    {
        gaugeController = FindObjectOfType<GaugeController>();
        SetSegmentVisibility(normalSegments, false);
        SetSegmentVisibility(enhancedSegments, false);
    }

    public void RequestNormalSlam()
    {
        if (!isSlamming)
        {
            StartCoroutine(PerformSlam(
                normalSegments,
                normalHitbox,
                normalLiftForce,
                normalSlamForce,
                normalFlontForce,
                normalLiftDuration,
                normalHitboxActiveTime,
                normalCooldownTime,
                "tail",
                normalFollowParticlePrefab,
                normalParticleFollowTarget
            ));
        }
    }

    public void RequestEnhancedSlam()
    {
        if (!isSlamming)
        {
            // Gauge is spent only when a slam actually starts, because this line sits inside the
            // isSlamming check; the normal slam costs nothing.
            gaugeController.AddGaugePoint(-Cost);
            StartCoroutine(PerformSlam(
                enhancedSegments,
                enhancedHitbox,
                enhancedLiftForce,
                enhancedSlamForce,
                enhancedFlontForce,
                enhancedLiftDuration,
                enhancedHitboxActiveTime,
                enhancedCooldownTime,
                "Stail",
                enhancedFollowParticlePrefab,
                enhancedParticleFollowTarget
            ));
        }
    }

    IEnumerator PerformSlam(
        Rigidbody[] segments,
        GameObject hitbox,
        float liftForce,
        float slamForce,
        float flontForce,
        float liftDuration,
        float hitboxTime,
        float cooldown,
        string hitboxTag,
        GameObject particlePrefab,
        Transform followTarget)
    {
        // The flag is set before the first yield, so a second request made later in the same frame
        // is already refused.
        isSlamming = true;
        if (animator != null)
        {
            animator.SetBool(slamBoolName, true);
        }

        foreach (Rigidbody segment in segments)
        {
            if (segment != null)
            {
                // Zeroing velocity before each impulse makes the result independent of motion left
                // over from an earlier slam.
                segment.velocity = Vector3.zero;
                segment.AddForce(Vector3.up * liftForce, ForceMode.Impulse);
            }
        }

        SetSegmentVisibility(segments, true);
        yield return new WaitForSeconds(liftDuration);

        if (hitbox != null)
        {
            hitbox.SetActive(true);
            hitbox.tag = hitboxTag;
        }

        // Example: with flontForce 0.3 and the player facing +z, (0, -1, 0.3) normalizes to about
        // (0, -0.96, 0.29), a slam mostly downward with a slight forward lean.
        Vector3 slamDirection = (Vector3.down + playerTransform.forward * flontForce).normalized;
        foreach (Rigidbody segment in segments)
        {
            if (segment != null)
            {
                segment.velocity = Vector3.zero;
                segment.AddForce(slamDirection * slamForce, ForceMode.Impulse);
            }
        }

        GameObject followParticle = null;
        if (particlePrefab != null && followTarget != null)
        {
            // The particle is turned 90 degrees about the follow target's local z axis and
            // parented to it, so it moves with the tail during the hitbox window.
            Quaternion adjustedRotation = followTarget.rotation * Quaternion.Euler(0f, 0f, 90f);
            followParticle = Instantiate(particlePrefab, followTarget.position, adjustedRotation);
            followParticle.transform.SetParent(followTarget);
            ParticleSystem ps = followParticle.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.Play();
            }
        }

        yield return new WaitForSeconds(hitboxTime);

        if (hitbox != null)
        {
            hitbox.SetActive(false);
            hitbox.tag = "Untagged";
        }

        if (followParticle != null)
        {
            // Unparenting before the delayed destroy lets the particle play out for 1.5 s in place
            // while the follow target moves or is hidden.
            followParticle.transform.SetParent(null);
            Destroy(followParticle, 1.5f);
        }

        SetSegmentVisibility(segments, false);
        // Example: the normal timings of 0.5 cooldown and 0.2 hitbox time wait 0.3 s more. If
        // hitboxTime exceeds cooldown, the wait is clamped to 0.
        yield return new WaitForSeconds(Mathf.Max(0f, cooldown - hitboxTime));

        foreach (Rigidbody segment in segments)
        {
            if (segment != null)
            {
                // Angular velocity is cleared too, so the next slam starts from rest.
                segment.velocity = Vector3.zero;
                segment.angularVelocity = Vector3.zero;
            }
        }

        isSlamming = false;

        if (animator != null)
        {
            animator.SetBool(slamBoolName, false);
        }
    }

    void SetSegmentVisibility(Rigidbody[] segments, bool visible)
    {
        foreach (var segment in segments)
        {
            if (segment == null) continue;
            foreach (var r in segment.GetComponentsInChildren<Renderer>())
            {
                if (r != null)
                {
                    Material[] mats = r.materials;
                    // r.materials returns per-renderer instances, so the changes affect only this
                    // renderer. Only the first six materials of each renderer are faded.
                    for (int i = 0; i < Mathf.Min(mats.Length, 6); i++)
                    {
                        Color c = mats[i].color;
                        c.a = visible ? 1f : 0f;
                        mats[i].color = c;
                        SetMaterialToTransparent(mats[i]);
                    }
                }
            }
        }
    }

    void SetMaterialToTransparent(Material mat)
    {
        // Standard-shader transparent-mode settings (alpha blending, no depth writes, transparent
        // render queue) let the alpha set in SetSegmentVisibility control visibility.
        mat.SetFloat("_Mode", 3);
        mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        mat.SetInt("_ZWrite", 0);
        mat.DisableKeyword("_ALPHATEST_ON");
        mat.EnableKeyword("_ALPHABLEND_ON");
        mat.DisableKeyword("_ALPHAPREMULTIPLY_ON");
        mat.renderQueue = 3000;
    }
}
