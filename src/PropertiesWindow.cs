/*
 * Pause window whose toggles are on when music or sounds are muted. Start copies the current sound
 * state into them inverted, and UpdateMusicSounds writes it back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно пауза
/// </summary>
public class PropertiesWindow : AbstractPopupComponent
{
	public Toggle MusicBtn;
	public Toggle SoundsBtn;

	private bool _isLoaded = false;
	
	private void Start()
	{
		this.MusicBtn.isOn = !SoundsController.Instance.IsEnableMusic;
		this.SoundsBtn.isOn = !SoundsController.Instance.IsEnableSounds;

		this._isLoaded = true;
	}

	public void UpdateMusicSounds()
	{
		// Returns until Start has set the toggles, so changes made during setup are not written
		// back to the sound controller.
		if (!this._isLoaded)
		{
			return;
		}
		
		SoundsController.Instance.ConfigSounds(!this.SoundsBtn.isOn);
		SoundsController.Instance.ConfigMusic(!this.MusicBtn.isOn);
	}
}
