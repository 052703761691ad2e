using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Recenters each connected Joy-Con when its right d-pad button is pressed. With no Joy-Cons at
/// start, it logs an error and destroys its own GameObject.
/// </summary>
public class ResetJoy : MonoBehaviour
{
    // Joy-Conのリストを保持する変数
    private List<Joycon> joycons;

    void Start()
    {
        // Joy-Conのリストを初期化
        joycons = JoyconManager.Instance.j;

        // Joy-Conが接続されていない場合はエラーメッセージを表示
        if (joycons == null || joycons.Count == 0)
        {
            Debug.LogError("No Joy-Cons connected!");
            Destroy(gameObject); // Joy-Conが接続されていない場合は、このオブジェクトを破棄
        }
    }

    void Update()
    {
        // Joy-Conが接続されていることを確認してからボタンのチェックを行う
        if (joycons.Count > 0)
        {
            // DPad右ボタンが押されたか確認
            foreach (Joycon jc in joycons)
            {
                if (jc.GetButtonDown(Joycon.Button.DPAD_RIGHT))
                {
                    jc.Recenter(); // Recenterメソッドを呼び出して回転をリセット
                }
            }
        }
    }
}
