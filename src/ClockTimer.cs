/*
 * Adds up frame time and passes the elapsed share of timerLimit to Clock each frame. For example,
 * 15 s into a 30 s limit gives a fill of 0.5.
 */
using UnityEngine;

public class ClockTimer : MonoBehaviour
{
    [SerializeField] float timerLimit;
    float seconds;

    [SerializeField] Clock clock;
    void Start()
    {}

    void Update()
    {
        if(gameObject.activeSelf) clock.UpdateClock(_updateTimer());
    }

    /// <summary>
    /// 時間を加算し、時間を返すメソッド
    /// </summary>
    float _updateTimer()
    {
        seconds += Time.deltaTime;
        return seconds/timerLimit;
    }
}
