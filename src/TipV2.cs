/*
 * Places a copy of the child template "screen" under a given target at Offset from it, optionally
 * 50 units lower per extra child of the target, and sets its Text to the message.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipV2 : MonoBehaviour
{
	private GameObject _prefab;

	public Vector3 Offset = Vector3.zero;

	void Start ()
	{
		_prefab = transform.Find ("screen").gameObject;
	}

	public void Show(string msg, Transform target, bool withPaddings = true)
	{
		var spawnPoint = Offset + target.transform.position;

		if(withPaddings)
			spawnPoint -= Vector3.up * (target.childCount - 1) * 50;

		var go = (GameObject)Instantiate (_prefab, spawnPoint,
			_prefab.transform.rotation,
			target);

		// Divides out the parent's scale so the copy keeps the template's world size; e.g. local 1
		// under a parent scaled 2 becomes 0.5.
		go.transform.localScale = new Vector3 (go.transform.localScale.x / go.transform.lossyScale.x, go.transform.localScale.y / go.transform.lossyScale.y, go.transform.localScale.z / go.transform.lossyScale.z);

		var text = go.transform.Finds<Text>("Text");
		text.text = msg;
		go.SetActive (true);
	}
}
