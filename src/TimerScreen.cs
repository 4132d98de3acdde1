/*
 * Counts down once per second on a UI text, showing Target, growing the object at 15, 10 and 5
 * seconds left and firing OnCompleted at the end. TimerBegin is the coroutine that does the work;
 * Start or StartTimer launch it, while StopTimer and ExtendTimer change the _enabled and
 * _remainTime fields it checks on each tick. Each launch takes a new run number, so a coroutine
 * left from an earlier launch sees a different _runs and ends without completing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class TimerScreen : MonoBehaviour
{
    /// <summary>
    /// Used by Start when StartOnAwake is set; TimerBegin overwrites it with each timeout it
    /// receives.
    /// </summary>
    public double TimeoutSeconds = 60;
    public GameObject Target;
    public Text TextTimer;

    public bool StartOnAwake = false;

    public UnityEvent OnCompleted;

    private bool _enabled = false;
    private int _runs;
    /// <summary>
    /// One slot: AddOnChange replaces any earlier callback, while AddOnEnd adds another listener to
    /// OnCompleted.
    /// </summary>
    private System.Action<double> _onChangeSeconds = null;
    private TimeSpan _remainTime;
    

    void Start()
    {
        Target.SetActive(false);

        if (StartOnAwake)
        {
            StartCoroutine(TimerBegin(TimeSpan.FromSeconds(TimeoutSeconds)));
        }
    }

    public IEnumerator TimerBegin(TimeSpan timeout)
    {
        Debug.Log(string.Format("Timer start: {0:00}:{1:00}", timeout.Minutes, timeout.Seconds));
        TimeoutSeconds = timeout.TotalSeconds;

        _remainTime = timeout;
        _enabled = true;
        var run = ++_runs;

        // Zero is included, so a 3 s timeout shows 3, 2, 1, 0 and completes about 4 s after start.
        // StopTimer ends the loop at the next tick, and OnCompleted still fires, unless the timer
        // was started again by then.
        while (_remainTime.TotalSeconds >= 0 && _enabled && run == _runs)
        {
            OnChangeHandle(_remainTime);

            _remainTime = _remainTime.Add(TimeSpan.FromSeconds(-1));

            yield return new WaitForSeconds(1);
        }

        // A newer launch changed _runs, so this coroutine ends with no log and no OnCompleted.
        if (run != _runs)
            yield break;

        Debug.Log(string.Format("Timer completed: {0:00}:{1:00}", _remainTime.Minutes, _remainTime.Seconds));
        _enabled = false;

        if (OnCompleted != null)
            OnCompleted.Invoke();
    }

    void OnChangeHandle(TimeSpan current)
    {
        Target.SetActive(true);

        UpdateTextTimer(current);

        // These are exact matches: after ExtendTimer of 2.5 s the ticks fall on half seconds, so
        // all three scale steps are skipped.
        if (current == TimeSpan.FromSeconds(15))
        {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 1.25f, "easetype", iTween.EaseType.easeOutElastic));
        }
        if (current == TimeSpan.FromSeconds(10))
        {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 1.75f, "easetype", iTween.EaseType.easeOutElastic));
        }
        if (current == TimeSpan.FromSeconds(5))
        {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 2.25f, "easetype", iTween.EaseType.easeOutElastic));
        }

        if (_onChangeSeconds != null)
            _onChangeSeconds(current.TotalSeconds);
    }

    private void UpdateTextTimer(TimeSpan value)
    {
        // Shows the minutes and seconds of _remainTime, so 90 s reads 01:30.
        TextTimer.text = String.Format("{0:00}:{1:00}", _remainTime.Minutes, _remainTime.Seconds);
    }

    public TimerScreen AddOnEnd(System.Action onEnd)
    {
        OnCompleted.AddListener(() => onEnd());

        return this;
    }

    public TimerScreen AddOnChange(System.Action<double> onChangeSeconds)
    {
        _onChangeSeconds = onChangeSeconds;
        return this;
    }

    public void StartTimer(TimeSpan timeout)
    {
        Target.SetActive(true);
        // Target is shown even when the call is refused because a timer is already running.
        if (_enabled)
        {
            Debug.LogError("Timer can be started once");
            return;
        }

        StartCoroutine(TimerBegin(timeout));
    }

    public void StopTimer()
    {
        Debug.Log(string.Format("Timer force stoped"));
        _enabled = false;
    }

    public void ExtendTimer(TimeSpan amount)
    {
        _remainTime = _remainTime.Add(amount);
        UpdateTextTimer(_remainTime);
        // Returns the scale grown at 15, 10 and 5 seconds to one.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "easetype", iTween.EaseType.easeOutElastic));
    }
}
