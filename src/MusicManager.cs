using System.Collections;
using UnityEngine;

/// <summary>
/// Background music singleton; the static calls find the scene object or make one, as
/// SoundManager does. The pitch follows the player's speed modifiers within fixed bounds.
/// </summary>
public class MusicManager : MonoBehaviour
{
	private const float LowestPitch = 0.8f;
	private const float HighestPitch = 1.4f;
	private const float PitchPerModifier = 0.1f;
	private const float FadeTime = 1f;

	private static MusicManager _instance;

	/// <summary>
	/// Kept across the scene reload; negative when no position is stored.
	/// </summary>
	private static float _storedPosition = -1f;

	private AudioSource _audioSource;

	private static MusicManager Instance
	{
		get {
			if (_instance == null)
				_instance = Utils.FindOrCreateManager<MusicManager>();
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
		_audioSource = audio;
		if (_audioSource == null)
			_audioSource = gameObject.AddComponent<AudioSource>();
		ApplyVolume();
	}

	private void Start()
	{
		if (_storedPosition >= 0)
		{
			_audioSource.time = _storedPosition;
			_storedPosition = -1f;
		}
		_audioSource.Play();
	}

	private void ApplyVolume()
	{
		_audioSource.volume = ProfileManager.GetCurrentProfile().GetProfilePropertyAsFloat("volume-music", 0.75f);
	}

	public static void ResetVolume()
	{
		Instance.ApplyVolume();
	}

	public static void FadeOutMusic()
	{
		Instance.StartCoroutine(Instance.FadeOut());
	}

	private IEnumerator FadeOut()
	{
		float startVolume = _audioSource.volume;
		for (float t = 0; t < FadeTime; t += Time.deltaTime)
		{
			_audioSource.volume = Mathf.Lerp(startVolume, 0f, t / FadeTime);
			yield return null;
		}
		_audioSource.volume = 0f;
	}

	public static void StoreCurrentMusicPosition()
	{
		_storedPosition = Instance._audioSource.time;
	}

	/// <summary>
	/// Each speed modifier raises the pitch a step, each slow-down lowers it.
	/// </summary>
	public static void ModifyPitch(int speedModifiers)
	{
		Instance._audioSource.pitch = Mathf.Clamp(1f + speedModifiers * PitchPerModifier, LowestPitch, HighestPitch);
	}

	public static void UseLowestPitch()
	{
		Instance._audioSource.pitch = LowestPitch;
	}
}
