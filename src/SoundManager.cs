using UnityEngine;

/// <summary>
/// Plays the game's sounds. It lives on across scene loads, so a volume set in one scene holds in
/// the next.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	public AudioSource[] efxSource;
	public AudioSource efxSourceMultiple;
	public AudioSource musicSource;

	public float lowPitchRange = .95f;
	public float highPitchRange = 1.05f;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		if (efxSourceMultiple == null)
		{
			efxSource = new AudioSource[] { gameObject.AddComponent<AudioSource>() };
			efxSourceMultiple = gameObject.AddComponent<AudioSource>();
			musicSource = gameObject.AddComponent<AudioSource>();
		}
	}

	public void PlaySingle(AudioClip clip)
	{
		efxSourceMultiple.PlayOneShot(clip);
	}

	/// <summary>
	/// Plays one of the clips, picked at random, at a slightly random pitch.
	/// </summary>
	public void RandomizeSfx(params AudioClip[] clips)
	{
		AudioSource source = efxSource[0];
		source.pitch = Random.Range(lowPitchRange, highPitchRange);
		source.clip = clips[Random.Range(0, clips.Length)];
		source.Play();
	}
}
