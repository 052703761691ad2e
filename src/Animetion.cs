/*
 * Drives the walking flag on a JoyAnimetion from the arrow keys, but only while that component is
 * set and reports no Joy-Con connected. Holding any arrow sets walking true each frame. Releasing
 * any arrow sets it false, and an arrow still held sets it true again on the next frame.
 */
using UnityEngine;

public class Animetion : MonoBehaviour
{
    public Animator anim;
    public JoyAnimetion joyAnimetion;

    private void Update(){
        if(joyAnimetion !=null &&!joyAnimetion.IsJoyConConnected()){
            if(Input.GetKey(KeyCode.UpArrow) || 
            Input.GetKey(KeyCode.DownArrow) || 
            Input.GetKey(KeyCode.LeftArrow) || 
            Input.GetKey(KeyCode.RightArrow)){
                joyAnimetion.SetWalking(true);
            }

           if(Input.GetKeyUp(KeyCode.UpArrow) || 
            Input.GetKeyUp(KeyCode.DownArrow) || 
            Input.GetKeyUp(KeyCode.LeftArrow) || 
            Input.GetKeyUp(KeyCode.RightArrow)){
                joyAnimetion.SetWalking(false); 
            } 
        }
    }
}
