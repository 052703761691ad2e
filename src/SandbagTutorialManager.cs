/*
 * Tracks a sandbag tutorial that counts hits per attack type once started and stops counting when
 * every requirement is met. StartTutorial shows the UI and zooms the camera to the sandbag.
 * RegisterHit then tallies each hit, refreshes the remaining-count texts and checks completion, in
 * that order. Hits that come before the start or after completion are ignored.
 */
using UnityEngine;
using TMPro;

public class SandbagTutorialManager : MonoBehaviour
{
    [Header("各攻撃タイプの必要ヒット数")]
    public int requiredVerticalHits = 2;
    public int requiredHorizontalHits = 2;
    public int requiredBothHits = 1;

    public CameraController cameraController;
    public GameObject sandbag;

    [Header("チュートリアル全体UI（Textの親）")]
    public GameObject tutorialUI;

    [Header("各攻撃タイプのUI")]
    public TextMeshProUGUI verticalText;
    public TextMeshProUGUI horizontalText;
    public TextMeshProUGUI bothText;

    private int verticalHitCount = 0;
    private int horizontalHitCount = 0;
    private int bothHitCount = 0;

    private bool tutorialStarted = false;
    private bool tutorialCompleted = false;

    void Start()
    {
        tutorialUI.SetActive(false); // 最初は非表示
        // Fills the texts with the full required counts while the UI is still hidden.
        UpdateUI();
    }

    public void StartTutorial()
    {
        if (tutorialStarted) return;

        tutorialUI.SetActive(true); // UI表示
        tutorialStarted = true;
        cameraController.ZoomToTarget(sandbag.transform);
    }

    public void RegisterHit(AttackType type)
    {
        // Once the tutorial is completed the counts stop changing, so every text stays at zero.
        if (!tutorialStarted || tutorialCompleted) return;

        switch (type)
        {
            case AttackType.Vertical:
                verticalHitCount++;
                break;
            case AttackType.Horizontal:
                horizontalHitCount++;
                break;
            case AttackType.Both:
                bothHitCount++;
                break;
        }

        UpdateUI();
        CheckCompletion();
    }

    private void UpdateUI()
    {
        // Clamped at zero: with 2 required and 3 vertical hits, 2 − 3 = −1 is shown as 0.
        int verticalLeft = Mathf.Max(0, requiredVerticalHits - verticalHitCount);
        int horizontalLeft = Mathf.Max(0, requiredHorizontalHits - horizontalHitCount);
        int bothLeft = Mathf.Max(0, requiredBothHits - bothHitCount);

        verticalText.text = $"縦攻撃：あと {verticalLeft} 回！";
        horizontalText.text = $"横攻撃：あと {horizontalLeft} 回！";
        bothText.text = $"同時攻撃：あと {bothLeft} 回！";
    }

    private void CheckCompletion()
    {
        // All three tallies must reach their targets, and extra hits of one type never count
        // toward another.
        if (verticalHitCount >= requiredVerticalHits &&
            horizontalHitCount >= requiredHorizontalHits &&
            bothHitCount >= requiredBothHits)
        {
            tutorialCompleted = true;
           Debug.Log("チュートリアルクリア！");
        }
    }
    public void OnSandbagDestroyed()
    {
        cameraController.ZoomToTarget(sandbag.transform);
    }

}
