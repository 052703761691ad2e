/*
 * Has no behaviour: Start and Update are both empty.
 */
using CriWare;
using UnityEngine;

public class Audio : MonoBehaviour
{
    void Start(){
    }

    void Update(){
    }
}
