/*
 * Modal popups that share one static list. Opening closes every cancelable popup, hides the
 * uncancelable ones, shows this one with a scale-in tween and sets Time.timeScale to 0. Closing
 * removes the popup, restores time once the list is empty and re-shows the hidden uncancelable
 * popups. Uncancelable popups ignore Close() and leave only through Close(true), which OnDestroy
 * applies to every listed popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AbstractPopupComponent : MonoBehaviour
{
    public GameObject Target;
    public GameObject AnimateTarget;
    public bool IsCancelable = true;
    /// <summary>
    /// Falls back to this GameObject when Target is unset.
    /// </summary>
    private GameObject _target { get { return Target ? Target : gameObject; } }
    /// <summary>
    /// Shared across all popups; the first Awake creates it.
    /// </summary>
    public static List<AbstractPopupComponent> CurrentPopups { get; private set; }

    /// <summary>
    /// Zero means the scale has not been captured yet; later shows restore the captured scale
    /// before animating, so a half-finished tween does not become the new base.
    /// </summary>
    private Vector3 _baseScale = Vector3.zero;

    void Awake()
    {
        if (CurrentPopups == null)
            CurrentPopups = new List<AbstractPopupComponent>();
    }

    public static void CloseAllCancelabels()
    {
        foreach (var item in CurrentPopups.ToArray())
            if (item && item.IsCancelable)
                item.Close();
    }

    public virtual void Open()
    {
        CloseAllCancelabels();
        
        HideAllUncancelable();

        
        ShowAnimated();
        Time.timeScale = 0;

        if (!CurrentPopups.Contains(this))
            CurrentPopups.Add(this);
    }

    private void ShowAnimated()
    {
        _target.SetActive(true);

        if (AnimateTarget != null)
        {
            if (_baseScale == Vector3.zero)
                _baseScale = AnimateTarget.transform.localScale;
            else
                AnimateTarget.transform.localScale = _baseScale;

            // Example: with a base scale of 1 the target grows from 0.5 to 1 over 0.5 s;
            // ignoretimescale keeps the tween running while time is frozen.
            iTween.ScaleFrom(AnimateTarget, iTween.Hash("scale", _baseScale * 0.5f, "time", 0.5f, "ignoretimescale", true));
        }
    }

    public virtual void Close()
    {
        Close(false);
    }

    private void HideAllUncancelable()
    {
        foreach (var item in CurrentPopups.ToArray())
            if (item && !item.IsCancelable)
                item._target.SetActive(false);
    }

    private void RestoreAllUncancelable()
    {
        foreach (var item in CurrentPopups.ToArray())
            if (item && !item.IsCancelable)
                item.ShowAnimated();
    }

    public virtual void Close(bool force)
    {
        if (!IsCancelable && !force)
            return;


        _target.SetActive(false);
        CurrentPopups.Remove(this);
        // Time resumes only when no popup at all is left listed.
        if (!CurrentPopups.Any())
            Time.timeScale = 1;

        // Runs after removal, so a force-closed uncancelable popup is not shown again.
        RestoreAllUncancelable();
        
    }

    public void OnDestroy()
    {
        if (CurrentPopups != null && CurrentPopups.Any())
        {
            
            foreach (var item in CurrentPopups.ToArray())
            {
                item.Close(true);
            }
            Time.timeScale = 1;
        }
        
    }
}
