/*
 * Per-floor margins read by FloorsGroup. The Apply menu on either field asks the parent group, if
 * any, to lay out its floors again.
 */
using UnityEngine;

public class FloorsGroupItem : MonoBehaviour
{
    [ContextMenuItem("Apply","Apply")]
    public float TopMargin = 0;
    [ContextMenuItem("Apply", "Apply")]
    public float BottomMargin = 0;

    void Apply()
    {
        var parent = transform.parent.GetComponent<FloorsGroup>();
        if (parent)
        {
            parent.UpdateView();
        }
    }
}
