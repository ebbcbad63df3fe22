/*
 * A scene-wide one-shot sound player reached through Instance, which reuses a SoundManager in the
 * scene or creates one. Awake binds the attached audio source, adding one if needed, and sets its
 * volume from the profile.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;

	private AudioSource _audioSource;

	public static SoundManager Instance
	{
		get {
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				if (_instance == null)
				{
					GameObject soundManagerObj = new GameObject("SoundManager");
					_instance = soundManagerObj.AddComponent<SoundManager>();
				}
			}
			return _instance;
		}
		private set {
			_instance = value;
		}
	}

	private void Awake()
	{
		Instance = this;
		_audioSource = audio;
		if (_audioSource == null)
		{
			_audioSource = gameObject.AddComponent<AudioSource>();
		}
		// Saved sfx volume, 0.75 by default.
		_audioSource.volume = ProfileManager.GetCurrentProfile().GetProfilePropertyAsFloat("volume-sfx", 0.75f);
	}

	/// <summary>
	/// PlayOneShot lets clips overlap; a missing clip or source is ignored.
	/// </summary>
	public void PlaySound(AudioClip audioClip)
	{
		if (audioClip != null && _audioSource != null)
			_audioSource.PlayOneShot(audioClip);
	}
}
