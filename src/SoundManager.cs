/*
 * Plays clips loaded from Resources/Sounds through a pool of ten AudioSources on a lazily created
 * object. Sources are reused round-robin, so the eleventh clip started takes over the first source
 * even if it is still playing. The Unique variants skip playback when a matching clip is already
 * playing. Every 45 seconds, Update unloads unused assets.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
	private static SoundManager _soundManager;
	private float time;

	private AudioSource[] sources;
	private int currentSource;
	private int sourceCount = 10;

	public static SoundManager Instance
	{	
		get
		{
			// Created on first access; the source pool is set up only for an instance made here.
			if (_soundManager == null)
			{
				GameObject gameObject = new GameObject("SoundManager");
				_soundManager = gameObject.AddComponent<SoundManager>();
				_soundManager.InitAudioSources();
			}
			return _soundManager;
		}
	}
	
	void InitAudioSources()
	{
		sources = new AudioSource[sourceCount];
		for (int i = 0; i < sourceCount; i++)
		{
			sources[i] = gameObject.AddComponent<AudioSource>();
		}
	}
	
	void PlayClip(string clipName, AudioSource source)
	{
		source.clip = null;
		source.clip = (AudioClip) Resources.Load("Sounds/" + clipName);
		source.Play();
	}
	
	public void PlayClip(string clipName, bool looping)
	{
		AudioSource source = sources[currentSource];
		source.loop = looping;
		currentSource = (currentSource + 1) % sourceCount;
		PlayClip(clipName, source);
	}
	
	public void PlayClip(string clipName)
	{
		PlayClip(clipName, false);	
	}

	public void PlayUnique(string clipName, bool looping)
	{
		foreach (AudioSource source in sources)
		{
			if (source.isPlaying && source.clip.name == clipName)
			{
				return;
			}
		}
		
		PlayClip(clipName, looping);
	}

	public void PlayUniqueGroup(ArrayList sounds)
	{
		// If any clip of the group is playing, nothing starts; otherwise one is picked at random,
		// with Random.Range's upper bound being exclusive.
		foreach (string clip in sounds) 
		{
			foreach (AudioSource source in sources) 
			{
					if (source.isPlaying && source.clip.name == clip)
					{
							return;
					}
			}
		}
		string sound = (string) sounds[Random.Range(0,sounds.Count)];
		PlayClip(sound);
	}

	
	public void PlayUnique(string clipName)
	{
		PlayUnique(clipName, false);
	}

	public void StopClip(string clipName)
	{
		// Stops only the first source found playing that clip.
		foreach (AudioSource source in sources)
		{
			if (source.isPlaying && source.clip.name == clipName)
			{
				source.Stop();
				return;
			}
		}
	}

	void Update()
	{
		time += Time.deltaTime;
		if (time > 45)
		{
			time = 0;
			Resources.UnloadUnusedAssets();
		}
	}
}
