/*
 * Keeps a persistent audio singleton. It loads the music and sound on/off flags from PlayerPrefs,
 * defaulting to on, and starts or stops background music to match. Clips play on separate
 * AudioSources, and every play call is skipped while sounds are off. The Config methods write a
 * flag back to PlayerPrefs only when it changes.
 */
using UnityEngine;

public class SoundsController : MonoBehaviour
{
	private const string PREF_CONFIG_SOUNDS = "PREF_CONFIG_SOUNDS";

	private const string PREF_CONFIG_MUSIC = "PREF_CONFIG_MUSIC";

	public static SoundsController Instance;

	public AudioSource AudioSFX;

	public AudioSource AudioObjectSounds;

	public AudioSource AudioBackground;

	public AudioSource AudioUiSounds;

	public AudioSource AudioSFX2;

	private bool _isEnabledSounds;

	private bool _isEnabledMusic;

	public float AudiSFXPitchFrom = 0.95f;

	public float AudiSFXPitchTo = 1.05f;

	public float AudiSFXVolumeFrom = 0.3f;

	public float AudiSFXVolumeTo = 0.5f;

	public bool IsEnableSounds
	{
		get
		{
			return _isEnabledSounds;
		}
	}

	public bool IsEnableMusic
	{
		get
		{
			return _isEnabledMusic;
		}
	}

	private void Awake()
	{
		// The first instance becomes Instance and survives scene loads. Duplicates destroy
		// themselves and return before DontDestroyOnLoad.
		if (Instance == null)
		{
			Instance = this;
			_isEnabledMusic = PlayerPrefs.GetInt("PREF_CONFIG_MUSIC", 1) == 1;
			_isEnabledSounds = PlayerPrefs.GetInt("PREF_CONFIG_SOUNDS", 1) == 1;
			UpdateMusic();
		}
		else if (Instance != this)
		{
			Object.Destroy(base.gameObject);
			return;
		}
		Object.DontDestroyOnLoad(base.gameObject);
	}

	public void PlaySfx(params AudioClip[] clips)
	{
		if (_isEnabledSounds)
		{
			// Pitch and volume are randomized within the public ranges, which default to 0.95–1.05
			// and 0.3–0.5.
			AudioSFX.pitch = Random.Range(AudiSFXPitchFrom, AudiSFXPitchTo);
			// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1
			// can play. An empty array throws.
			AudioSFX.clip = clips[Random.Range(0, clips.Length)];
			AudioSFX.volume = Random.Range(AudiSFXVolumeFrom, AudiSFXVolumeTo);
			AudioSFX.Play();
		}
	}

	public void PlaySfx2(float volume, params AudioClip[] clips)
	{
		PlaySfx2(volume, false, clips);
	}

	public void PlaySfx2(float volume, bool loop, params AudioClip[] clips)
	{
		if (_isEnabledSounds)
		{
			AudioSFX2.clip = clips[Random.Range(0, clips.Length)];
			AudioSFX2.volume = volume;
			AudioSFX2.loop = loop;
			AudioSFX2.Play();
		}
	}

	public void StopSfx2()
	{
		// Stops the clip whether or not sounds are enabled.
		AudioSFX2.Stop();
	}

	public void PlayUiSound(float volume, params AudioClip[] clips)
	{
		if (_isEnabledSounds)
		{
			AudioUiSounds.clip = clips[Random.Range(0, clips.Length)];
			AudioUiSounds.volume = volume;
			AudioUiSounds.Play();
		}
	}

	public void PlayObjectSound(float volume, params AudioClip[] clips)
	{
		if (_isEnabledSounds)
		{
			AudioObjectSounds.clip = clips[Random.Range(0, clips.Length)];
			AudioObjectSounds.volume = volume;
			AudioObjectSounds.Play();
		}
	}

	public void ConfigSounds(bool isEnable)
	{
		if (isEnable != _isEnabledSounds)
		{
			_isEnabledSounds = isEnable;
			PlayerPrefs.SetInt("PREF_CONFIG_SOUNDS", _isEnabledSounds ? 1 : 0);
		}
	}

	public void ConfigMusic(bool isEnable)
	{
		if (isEnable != _isEnabledMusic)
		{
			_isEnabledMusic = isEnable;
			PlayerPrefs.SetInt("PREF_CONFIG_MUSIC", _isEnabledMusic ? 1 : 0);
			// Music toggles take effect immediately, while sound toggles affect only later play
			// calls.
			UpdateMusic();
		}
	}

	private void UpdateMusic()
	{
		Debug.Log("music: " + _isEnabledMusic);
		if (_isEnabledMusic)
		{
			AudioBackground.Play();
		}
		else
		{
			AudioBackground.Stop();
		}
	}
}
