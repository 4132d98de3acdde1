/*
 * Sets this object's active state to Value once, in Awake when OnAwake is true and in Start
 * otherwise.
 */
using UnityEngine;

public class SetActiveOnStart : MonoBehaviour
{
    public bool Value = true;
    public bool OnAwake = true;

    void Start ()
    {
        if (!OnAwake)
            gameObject.SetActive (Value);
    }

	void Awake ()
	{
		if (OnAwake)
			gameObject.SetActive (Value);
	}
}
