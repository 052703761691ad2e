/*
 * Reports every hit to the tutorial manager; the tenth hit spawns a drop item one unit above,
 * notifies the manager and destroys the sandbag.
 */
using UnityEngine;

public class SandbagHit : MonoBehaviour
{
    public SandbagTutorialManager tutorialManager;
    public GameObject dropItemPrefab;
    private int hp = 10;
    public void TakeHit(AttackType type)
    {
        tutorialManager.RegisterHit(type);
        hp--;
        if (hp <= 0)
        {
            DropItem();
            tutorialManager.OnSandbagDestroyed();
            Destroy(gameObject);
        }
    }
    private void DropItem()
    {
        GameObject item = Instantiate(dropItemPrefab, transform.position + Vector3.up, Quaternion.identity);
        Animator dropAnim = item.GetComponent<Animator>();
        // The drop prefab may lack an Animator, so the trigger is optional.
        if (dropAnim != null)
        {
            dropAnim.SetTrigger("Drop");
        }
    }
}
