/*
 * Fires a chain of rigidbody balls forward as a punch from either side, and each side has its own
 * cooldown flag. A trigger starts two coroutines: ThrustPunch spends gauge, shows the balls,
 * enables and tags the hitbox, pushes each ball and hides everything again after 0.4 s, while
 * PunchCooldown reopens that side after punchCooldown. activePunches counts running thrusts across
 * both sides, so IsPunching stays true while either side is mid-punch.
 */
using System.Collections;
using UnityEngine;

public class ChainPunch : MonoBehaviour
{
    public float Cost = 100f;
    private GaugeController gaugeController;

    [Header("Right Punch Settings")]
    public Rigidbody[] rightPunchBalls;
    public Transform rightPunchRoot;
    public GameObject rightHitBox;

    [Header("Left Punch Settings")]
    public Rigidbody[] leftPunchBalls;
    public Transform leftPunchRoot;
    public GameObject leftHitBox;

    [Header("Punch Settings")]
    public float baseForce = 600f;
    public float forceFalloff = 0.8f;
    /// <summary>
    /// Seconds before the same side may punch again; this is separate from the fixed 0.4 s thrust
    /// window.
    /// </summary>
    public float punchCooldown = 1f;

    private bool canRightPunch = true;
    private bool canLeftPunch = true;
    public bool IsPunching { get; private set; } = false;
    private int activePunches = 0; // 実行中のパンチ数

    void Start()
    {
        gaugeController = FindObjectOfType<GaugeController>();
        SetPunchBallAlpha(rightPunchBalls, 0f);
        SetPunchBallAlpha(leftPunchBalls, 0f);
        if (rightHitBox) rightHitBox.SetActive(false);
        if (leftHitBox) leftHitBox.SetActive(false);
    }

    public void TriggerRightPunch()
    {
        if (canRightPunch)
        {
            StartCoroutine(ThrustPunch(rightPunchBalls, rightPunchRoot.forward, rightHitBox));
            StartCoroutine(PunchCooldown(() => canRightPunch = true));
            // ThrustPunch has already subtracted gauge and raised activePunches by this point,
            // because a coroutine runs up to its first yield inside StartCoroutine.
            canRightPunch = false;
        }
    }

    public void TriggerLeftPunch()
    {
        if (canLeftPunch)
        {
            StartCoroutine(ThrustPunch(leftPunchBalls, leftPunchRoot.forward, leftHitBox));
            StartCoroutine(PunchCooldown(() => canLeftPunch = true));
            canLeftPunch = false;
        }
    }

    IEnumerator ThrustPunch(Rigidbody[] chain, Vector3 direction, GameObject hitBox)
    {
        // This line only subtracts Cost; callers decide whether the gauge is high enough.
        gaugeController.AddGaugePoint(-Cost);
        // IsPunching is shared between sides; it clears only when the last running punch ends.
        activePunches++;
        IsPunching = true;
        SetPunchBallAlpha(chain, 1f);

        if (hitBox)
        {
            hitBox.SetActive(true);
            // The hitbox carries this tag only while it is active and goes back to Untagged when
            // the window closes.
            hitBox.tag = "Stail";
        }

        for (int i = 0; i < chain.Length; i++)
        {
            if (chain[i] == null) continue;
            // Force falls off from the end of the chain toward the start. With 3 balls, baseForce
            // 600 and falloff 0.8, ball 0 gets 600*0.8^2 = 384, ball 1 gets 480 and the last ball
            // gets the full 600.
            float force = baseForce * Mathf.Pow(forceFalloff, chain.Length - i - 1);
            chain[i].AddForce(direction * force, ForceMode.Impulse);
        }

        yield return new WaitForSeconds(0.4f);
        SetPunchBallAlpha(chain, 0f);
        if (hitBox)
        {
            hitBox.SetActive(false);
            hitBox.tag = "Untagged";
        }
        // Decrement and recompute happen in one step. If both sides are punching, the first to
        // finish leaves the count at 1 and IsPunching stays true.
        IsPunching = --activePunches > 0;
    }



    IEnumerator PunchCooldown(System.Action onCooldownEnd)
    {
        yield return new WaitForSeconds(punchCooldown);
        onCooldownEnd?.Invoke();
    }

    void SetPunchBallAlpha(Rigidbody[] balls, float alpha)
    {
        foreach (Rigidbody ball in balls)
        {
            if (ball == null) continue;
            Renderer rend = ball.GetComponent<Renderer>();
            if (rend != null)
            {
                // rend.material gives this renderer its own material instance, so fading one ball
                // leaves other objects that share the asset unchanged.
                SetMaterialAlpha(rend.material, alpha);
            }
        }
    }

    void SetMaterialAlpha(Material mat, float alpha)
    {
        // Standard-shader transparent-mode settings (alpha blending, no depth writes, transparent
        // queue) make the alpha assigned below control visibility.
        mat.SetFloat("_Mode", 3);
        mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        mat.SetInt("_ZWrite", 0);
        mat.DisableKeyword("_ALPHATEST_ON");
        mat.EnableKeyword("_ALPHABLEND_ON");
        mat.DisableKeyword("_ALPHAPREMULTIPLY_ON");
        mat.renderQueue = 3000;

        Color col = mat.color;
        col.a = alpha;
        mat.color = col;
    }
}
