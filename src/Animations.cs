using UnityEngine;

/// <summary>
/// When its trigger is entered by an object tagged "tail" or "Stail", it plays the Attack sound and
/// spawns a particle effect at this object's position that lasts one second.
/// </summary>
public class Animations : MonoBehaviour
{
    public GameObject particlePrefab; // 再生するパーティクルのプレハブ
    public AudioSource Attack;
    private GaugeController gaugeController;

    void Start()
    {
        gaugeController = FindObjectOfType<GaugeController>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("tail"))
        {
            this.Attack.Play();
            SpawnParticle(transform.position);
        }
        // This check runs separately from the one above, but a collider has only one tag, so one
        // entry plays the sound at most once.
        if (other.CompareTag("Stail"))
        {
            this.Attack.Play();
            SpawnParticle(transform.position);
        }
    }

    private void SpawnParticle(Vector3 position)
    {
        GameObject particle = Instantiate(particlePrefab, position, Quaternion.identity);
        Destroy(particle, 1f); // パーティクルを1秒後に削除
    }
    
}
