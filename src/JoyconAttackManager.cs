using UnityEngine;

/// <summary>
/// Shared lock between the Joy-Con attack scripts: a swing of one hand blocks the other hand, and a
/// dual attack blocks both, for lockTime seconds after it was registered.
/// </summary>
public class JoyconAttackManager : MonoBehaviour
{
    public enum AttackType
    {
        PowerDual,
        BasicDual
    }

    private static JoyconAttackManager instance;

    public static JoyconAttackManager Instance
    {
        get
        {
            // シーンに無ければ最初の呼び出しで作る
            if (instance == null)
            {
                instance = new GameObject("JoyconAttackManager").AddComponent<JoyconAttackManager>();
            }
            return instance;
        }
    }

    public float lockTime = 0.5f;

    private float leftSwingTime = -Mathf.Infinity;
    private float rightSwingTime = -Mathf.Infinity;
    private float dualAttackTime = -Mathf.Infinity;

    public bool CanTriggerSwing(bool isLeft)
    {
        // 他方の振りか同時攻撃が直前にあれば不可
        return !IsRecent(isLeft ? rightSwingTime : leftSwingTime) && !IsRecent(dualAttackTime);
    }

    public void RegisterSwing(bool isLeft)
    {
        if (isLeft) leftSwingTime = Time.time;
        else rightSwingTime = Time.time;
    }

    public bool CanTriggerAttack(AttackType type)
    {
        return !IsRecent(leftSwingTime) && !IsRecent(rightSwingTime) && !IsRecent(dualAttackTime);
    }

    public void RegisterAttack(AttackType type)
    {
        dualAttackTime = Time.time;
    }

    private bool IsRecent(float registeredTime)
    {
        return Time.time - registeredTime < lockTime;
    }
}
