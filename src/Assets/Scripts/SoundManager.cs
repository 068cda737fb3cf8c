/*
 * Plays music and effects through two AudioSources on one object, which the first access creates
 * and keeps across scene loads. Music loads by enum name from Sounds/BGM. Effects load by name
 * from Sounds/SFX into a cache, and each play runs as a coroutine that can wait first. All effects
 * share one source, so starting an effect replaces the clip of any effect still playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Music and effects, with clips from Resources; kept across scenes
public class SoundManager : MonoBehaviour
{
	static SoundManager instance;

	AudioSource bgmSource;
	AudioSource sfxSource;
	Dictionary<string, AudioClip> sfxClips = new Dictionary<string, AudioClip>();

	public static SoundManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject soundObject = new GameObject("SoundManager");
				DontDestroyOnLoad(soundObject);
				instance = soundObject.AddComponent<SoundManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		bgmSource = gameObject.AddComponent<AudioSource>();
		sfxSource = gameObject.AddComponent<AudioSource>();
	}

	public void InitializeBGM()
	{
		bgmSource.Stop();
		bgmSource.loop = true;
	}

	public bool IsPlayBGM()
	{
		return bgmSource.isPlaying;
	}

	public void PlayBGM(BGMSound bgm)
	{
		bgmSource.clip = Resources.Load<AudioClip>("Sounds/BGM/" + bgm);
		bgmSource.Play();
	}

	public void StopBGM()
	{
		bgmSource.Stop();
	}

	// A looping effect keeps the effect source playing its clip
	public void PlaySFX(string sfxName, float delay = 0.0f, bool loop = false)
	{
		StartCoroutine(PlayClip(PreloadSFX(sfxName), delay, loop));
	}

	IEnumerator PlayClip(AudioClip clip, float delay, bool loop)
	{
		if (delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}
		sfxSource.loop = loop;
		sfxSource.clip = clip;
		sfxSource.Play();
	}

	public AudioClip PreloadSFX(string sfxName)
	{
		if (!sfxClips.ContainsKey(sfxName))
		{
			// A missing clip is cached as null as well, so it is not loaded again.
			sfxClips[sfxName] = Resources.Load<AudioClip>("Sounds/SFX/" + sfxName);
		}
		return sfxClips[sfxName];
	}
}
