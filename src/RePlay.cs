/*
 * Loads the scene named sceneName when Return is pressed while R is held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RePlay : MonoBehaviour
{
    public string sceneName = "TargetScene"; // “JˆÚ‚·‚éƒV[ƒ“–¼

    void Update()
    {
        // RƒL[‚Ì‰Ÿ‰º‚ğŒŸ’mAƒGƒ“ƒ^[ƒL[‚Ì‘g‚İ‡‚í‚¹
        if (Input.GetKey(KeyCode.R) && Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
