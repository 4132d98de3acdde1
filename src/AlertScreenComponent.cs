/*
 * Shows a one-button message popup: Show finds a loaded instance, sets its text and opens it, and
 * the OK button closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertScreenComponent : AbstractPopupComponent
{
	public Button OkButton;
	public Text MessageText;

	void Start()
	{
		OkButton.onClick.AddListener (OnOkClick);
	}

	public void Open(string message)
	{
		MessageText.text = message;

		Open ();
	}

	internal void OnOkClick()
	{
		Close ();
	}

	/// <summary>
	/// Returns false and shows nothing when no instance exists in the loaded scenes.
	/// </summary>
	public static bool Show(string message)
	{
		var instance = FindObjectOfType<AlertScreenComponent> ();

		if (!instance)
			return false;

		instance.Open (message);

		return true;
	}
}
