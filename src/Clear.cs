/*
 * Hides ClearUI at start, then shows it in any frame where no object tagged Boss exists.
 */
using UnityEngine;

public class Clear : MonoBehaviour
{
    public GameObject ClearUI;

    void Start()
    {
        ClearUI.SetActive(false);
        
    }

    void Update()
    {
        if(GameObject.FindGameObjectsWithTag("Boss").Length == 0)
        {
            ClearUI.SetActive(true);
        }
    }
}
