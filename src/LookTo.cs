/*
 * Turns this transform to face Target every frame, also in edit mode and whenever inspector values
 * change; with no target it uses the main camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookTo : MonoBehaviour 
{
	public Transform Target;

	private void Start () 
	{
		if (!Target)
		{
			Target = Camera.main.transform;
		}
	}
	
	// Update is called once per frame
	private void Update () 
	{
		transform.LookAt(Target);
	}

	private void OnValidate()
	{
		this.Update();
	}
}
