/*
 * Plays FBGM once at start. A coroutine then checks after every physics step and starts NBGM
 * whenever neither clip is playing. The callback it is given does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loop : MonoBehaviour
{
   public AudioSource FBGM;
   public AudioSource NBGM;

    // Start is called before the first frame update
    void Start()
    {
        FBGM.Play();

        StartCoroutine(Checking(delegate() {
            return;
        }));
    }

    IEnumerator Checking(functionType callback){
        while(true){
        yield return new WaitForFixedUpdate();
            if(!FBGM.isPlaying){
                if(!NBGM.isPlaying){
                    callback();
                    // NBGM is played again each time it stops, so it repeats for as long as FBGM
                    // stays silent.
                    NBGM.Play();
                }
            }
        }
        
    }

    public delegate void functionType();
    

}
