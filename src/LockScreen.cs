/*
 * Static Show and Hide toggle the ScreenView of the first LockScreen found in the scene, doing
 * nothing when there is none.
 */
using UnityEngine;

public class LockScreen : MonoBehaviour 
{
	public GameObject ScreenView;

	public static void Show()
	{
		var me = FindObjectOfType<LockScreen>();
		if (!me)
		{
			return;
		}
		
		me.ScreenView.SetActive(true);
	}

	public static void Hide()
	{
		var me = FindObjectOfType<LockScreen>();
		if (!me)
		{
			return;
		}
		
		me.ScreenView.SetActive(false);
	}
}
