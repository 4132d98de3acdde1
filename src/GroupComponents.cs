/*
 * Holds a group name string on a GameObject, with no logic.
 */
using UnityEngine;

public class GroupComponents : MonoBehaviour
{
    public string GroupName;
}
