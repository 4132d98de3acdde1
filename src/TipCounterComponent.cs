/*
 * Spawns activated copies of the child template "screen" that show a message, slide up from 150
 * units below and are destroyed after a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipCounterComponent : MonoBehaviour
{
	private GameObject _target;

	void Start ()
	{
		_target = transform.Find ("screen").gameObject;
	}

	public void Show(string msg)
	{
		// childCount - 1 leaves out the template, so with two live copies the next one spawns 100
		// units lower.
		var go = (GameObject)Instantiate (_target,
			_target.transform.position - Vector3.up * (transform.childCount - 1) * 50,
			_target.transform.rotation,
			transform);

		var text = go.transform.Finds<Text>("Text");
		text.text = msg;
		go.SetActive (true);

		var delay = 1f;
		iTween.MoveFrom (go, iTween.Hash ("y", transform.position.y - 150, "time", delay, "ignoretimescale", true));

		if(Time.timeScale != 0)
			Destroy (go, delay);
		else
			Destroy (go, 0.1f);
	}

}
