/*
 * Every frame it tests the bounds of each "tail"-tagged collider against each "Enemy"-tagged
 * collider and adds one to a combo count for each overlapping pair. The count is shown in a text
 * and a slider. It resets to zero after four seconds with no new overlap, and ReducePierceValue
 * lets other code take one away.
 */
using UnityEngine;
using UnityEngine.UI;

public class Combo : MonoBehaviour
{
    public Text pierceText;
    public Slider pierceSlider;  // スライダーを追加
    private int totalPierceCount = 0;
    private float lastComboTime = -Mathf.Infinity; // 最後のコンボカウント時刻

    void Start()
    {
        UpdateUI();
    }

    void Update()
    {
        GameObject[] tailObjects = GameObject.FindGameObjectsWithTag("tail");
        GameObject[] enemyObjects = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject tailObj in tailObjects)
        {
            Collider tailCollider = tailObj.GetComponent<Collider>();
            if (tailCollider == null) continue;

            foreach (GameObject enemyObj in enemyObjects)
            {
                Collider enemyCollider = enemyObj.GetComponent<Collider>();
                if (enemyCollider == null) continue;

                if (tailCollider.bounds.Intersects(enemyCollider.bounds))
                {
                    // A pair that stays overlapping adds one on every frame, so one tail touching
                    // one enemy for three frames adds 3.
                    totalPierceCount++;
                    lastComboTime = Time.time; // コンボが発生した時間を記録
                    UpdateUI();
                }
            }
        }

        // **4秒間コンボカウントがなければリセット**
        if (Time.time - lastComboTime >= 4f && totalPierceCount > 0)
        {
            ResetCombo();
        }
    }

    /// <summary>
    /// コンボの値を1差し引く処理（敵がタグ付きオブジェクトにぶつかったとき）
    /// </summary>
    public void ReducePierceValue()
    {
        // The count never goes below zero, and at zero the UI is still refreshed.
        if(totalPierceCount > 0) totalPierceCount -- ;
        UpdateUI();
    }

    /// <summary>
    /// 貫き数をリセットする関数
    /// </summary>
    void ResetCombo()
    {
        totalPierceCount = 0;
        UpdateUI();
    }

    void UpdateUI()
    {
        if (pierceText != null)
        {
            pierceText.text = totalPierceCount.ToString();
        }

        if (pierceSlider != null)
        {
            pierceSlider.value = totalPierceCount;
        }
    }
}
