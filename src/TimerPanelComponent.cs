/*
 * Countdown bar. StartTimer records real time and runs a coroutine that shrinks the rect's width
 * from its Awake width in proportion to the time left. The bar refreshes every UpdateInterval of
 * real time, so a zero timeScale does not pause it. When time runs out, OnCompleted fires and the
 * start time is reset.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class TimerPanelComponent : MonoBehaviour
{
    public float Timeout = 5f;
    public float UpdateInterval = 0.05f;
    public UnityEvent OnCompleted;

    float _initialWidth;
    float _startedTime;

    RectTransform _rect;

    // Use this for initialization
    void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _initialWidth = _rect.sizeDelta.x;

        ResetTimer();
    }

    public void ResetTimer()
    {
        _startedTime = 0;
    }

    public void StartTimer()
    {
        _startedTime = Time.realtimeSinceStartup;
        // Each call starts another coroutine; one already running keeps its own end time.
        StartCoroutine("UpdateTimer");
    }

    IEnumerator UpdateTimer()
    {
        bool isCompleted = false;
        float timeTo = _startedTime + Timeout;

        while (!isCompleted)
        {
            var timeCurrent = timeTo - Time.realtimeSinceStartup;
            // For example, Timeout 5 with 2 s left gives 0.4, so a bar 200 wide shows 80.
            var percent = timeCurrent / Timeout;
            if (percent > 0)
            {
                _rect.sizeDelta = new Vector2(_initialWidth * percent, _rect.sizeDelta.y);
                yield return Tools.WaitForRealTime(UpdateInterval);
            }
            else
            {
                isCompleted = true;
                OnCompleted.Invoke();

                ResetTimer();
            }
        }
    }
}
