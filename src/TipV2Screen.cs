/*
 * Slides this object up from 150 units below over Duration, ignoring time scale, and then destroys
 * it through the Destroy message.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipV2Screen : MonoBehaviour
{
	public float Duration = 1;

	void Start()
	{
		iTween.MoveFrom (gameObject, iTween.Hash ("y", transform.position.y - 150, "time", Duration, "ignoretimescale", true, "oncomplete", "Destroy"));
	}

	void Destroy()
	{
		Destroy (gameObject);
	}
}
