/*
 * Fires forward-moving shockwaves from a point in front of and above this object. A launch sends
 * either a single wave or a power-up pair, in which a smaller second wave follows after
 * miniwaveShotTime. Both launch methods share one cooldown and subtract from the gauge found in
 * Start. Each wave coroutine raises an active-wave counter that keeps IsActive true until its wait
 * ends.
 */
using UnityEngine;
using System.Collections;

public class ShockWave : MonoBehaviour
{
    private GaugeController gaugeController;
    
    public GameObject shockwavePrefab;
    public GameObject shockwavePrefabMini;
    
    [Header("強化クロス衝撃波のPrefab")]
    public GameObject shockwavePrefabPowerUP;
    
   [Header("通常クロス衝撃波の設定")]
   public float shockwaveSpeed = 10f;
   public float lifeTime = 2f;
   
   [Header("強化クロス衝撃波の設定")]
   public float PowerUPshockwaveSpeed = 20f;
   public float PowerUPlifeTime = 4f;
   public float miniwaveShotTime = 1f;
   
   [Header("強化攻撃のスケール調整")]
   public Vector3 powerUPScale = new Vector3 (1f, 1f, 1f);
   public Vector3 miniwaveScale = new Vector3 (0.7f, 0.7f, 0.7f);

   [Header("発射位置とクールタイム")]
   public float forwardOffset = 2f;
   public float heightOffset = 0.5f;
   public float cooldownTime = 1.5f; //どちらのクロス攻撃にも共通
   /// <summary>
   /// Starting at negative infinity makes the first cooldown check pass, since -Infinity plus
   /// cooldownTime is still -Infinity.
   /// </summary>
   private float lastShotTime = -Mathf.Infinity;
   
   public float Cost = 100f;
   
   public bool IsActive { get; private set; }
   /// <summary>
   /// Counts running wave coroutines, so that overlapping launches keep IsActive true until the
   /// last one finishes.
   /// </summary>
   private int activeWaves = 0; // 発射中の衝撃波の数
   
   void Start()
   {
       gaugeController = FindObjectOfType<GaugeController>();
   }

   public void LaunchShockwave() // 通常クロス衝撃波
    {
        // With the default 1.5 s cooldown, a shot at t = 3.0 from either method blocks both
        // methods until t = 4.5.
        if (Time.time < lastShotTime + cooldownTime)
            return;

        // ゲージ消費
        gaugeController.AddGaugePoint(-50f);

        StartCoroutine(ShockwaveRoutine());
        lastShotTime = Time.time;
    }

    IEnumerator ShockwaveRoutine()
    {
        activeWaves++;
        IsActive = true;

        // プレイヤーの向きで発射
        Vector3 spawnPosition = transform.position + transform.forward * forwardOffset + Vector3.up * heightOffset;

        // 発射方向に正面を向かせる
        Quaternion rotation = Quaternion.LookRotation(transform.forward);
        rotation *= Quaternion.Euler(0f, 0f, 45f); // かつかつ刃を立てる

        GameObject shockwave = Instantiate(shockwavePrefab, spawnPosition, rotation);
        Rigidbody rb = shockwave.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // Velocity is set once at spawn; a prefab without a Rigidbody stays where it spawned
            // until destroyed.
            rb.velocity = transform.forward * shockwaveSpeed;
        }

        Destroy(shockwave, lifeTime);
        // IsActive stays true for the whole lifetime of the wave, 2 s by default, and of any wave
        // fired after it.
        yield return new WaitForSeconds(lifeTime);

        // The count is decremented before the comparison. With two waves fired 1.5 s apart, the
        // first to finish drops the count from 2 to 1, and IsActive remains true.
        IsActive = --activeWaves > 0;
    }

   public void LaunchPowerUPShockwave()
   {
       if (Time.time < lastShotTime + cooldownTime)
        return;

       StartCoroutine(PowerUPShockWave());
       lastShotTime = Time.time;
   }

    IEnumerator PowerUPShockWave()
    {
        // ゲージ消費
        gaugeController.AddGaugePoint(-Cost);
        
        activeWaves++;
        IsActive = true;
        
        // Direction and spawn position are captured once, so the second wave starts from the same
        // spot and flies the same way even if this object moves or turns during the delay.
        Vector3 shootDirection = transform.forward;
        
        // 発射位置とrotation
        Vector3 spawnPosition = transform.position + shootDirection * forwardOffset + Vector3.up * heightOffset;
        
        Quaternion rotation = Quaternion.LookRotation(shootDirection);
        rotation *= Quaternion.Euler(0f, 0f, 45f);
        
        // かっかつ進化版　生成＋スケール調整＋移動方向の指定
        GameObject wave1 = Instantiate(shockwavePrefabPowerUP, spawnPosition, rotation);
        wave1.transform.localScale = powerUPScale;
        Rigidbody rb1 = wave1.GetComponent<Rigidbody>();
        if (rb1 != null)
        {
            rb1.velocity = shootDirection * PowerUPshockwaveSpeed;
        }
        Destroy(wave1, PowerUPlifeTime);

        // With the defaults, the mini wave spawns 1 s after the main one and both live 4 s, so the
        // main wave disappears at 4 s and the mini wave at 5 s.
        yield return new WaitForSeconds(miniwaveShotTime);

        // 少し遅れて同じ発射位置から少し小さい衝撃波を出す
        GameObject wave2 = Instantiate(shockwavePrefabMini, spawnPosition, rotation);
        wave2.transform.localScale = miniwaveScale;
        Rigidbody rb2 = wave2.GetComponent<Rigidbody>();
        if (rb2 != null)
        {
            // Both waves use the same speed, so with the defaults the mini wave trails the main
            // one by about 20 × 1 = 20 units.
            rb2.velocity = shootDirection * PowerUPshockwaveSpeed;
        }
        Destroy(wave2, PowerUPlifeTime);
        
        // This clears once the mini wave is spawned, while both waves may still be alive, unless
        // another wave is still active.
        IsActive = --activeWaves > 0;
    }
}
