/*
 * Sets the Animator's "Ata1" bool from the S and D keys and "Ata2_Right" from C: true on press,
 * false on release. When no Animator is assigned, it takes the one on the same object.
 */
using UnityEngine;

public class Ani_Ata : MonoBehaviour
{
    public Animator anim; // Animatorコンポーネントを取得する

    void Start()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
    }

    void Update()
    {
        // sキーを押したら
        if (Input.GetKeyDown(KeyCode.S))
        {
            anim.SetBool("Ata1", true);
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            anim.SetBool("Ata1", false);
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            // The checks form one else-if chain, so only the first key event found in a frame is
            // applied; releasing S in the same frame as pressing D leaves Ata1 false.
            anim.SetBool("Ata1", true);
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            anim.SetBool("Ata1", false);
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            anim.SetBool("Ata2_Right", true);
        }
        else if (Input.GetKeyUp(KeyCode.C))
        {
            anim.SetBool("Ata2_Right", false);
        }
    }
}
