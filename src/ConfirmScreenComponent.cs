/*
 * Shows a yes/no popup that reports the choice through the callback given to Open: OK passes true,
 * Cancel passes false, and then the popup closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmScreenComponent : AbstractPopupComponent
{
	public Button OkButton;
	public Button CancelButton;
	public Text MessageText;
	private Action<bool> _callback;

	void Start()
	{
		OkButton.onClick.AddListener (OnOkClick);
		CancelButton.onClick.AddListener (OnCancelClick);
	}

	public void Open(string message, Action<bool> callback)
	{
		MessageText.text = message;

		_callback = callback;

		Open ();
	}

	/// <summary>
	/// The callback runs before Close, because Close clears it.
	/// </summary>
	internal void OnOkClick()
	{
		_callback (true);
		Close ();
	}

	internal void OnCancelClick()
	{
		_callback (false);
		Close ();
	}

	/// <summary>
	/// Clearing the callback keeps it from carrying over into a later Open.
	/// </summary>
	public override void Close()
	{
		_callback = null;

		base.Close ();
	}
}
