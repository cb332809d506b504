/*
 * Keeps a static registry of music players keyed by object name, so volume, stop, pause and resume
 * can be applied to all of them through static calls. Each component registers itself in Awake
 * unless its name is taken, and picks up MyGameManager.musicVolume. pauseAll records which players
 * it paused so resumeAll restarts only those, and a scene unload empties both collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class MyMusic : MonoBehaviour
{
	#region Singleton
	static MyMusic _instance;
	
	/// <summary>
	/// Lazily finds a MyMusic in the loaded scenes and makes sure both static collections exist
	/// first; it returns null when the scene has none.
	/// </summary>
	public static MyMusic instance
	{
		get
		{
			if (_instance == null || _instance.gameObject == null)
			{
			
				musics = musics ?? new Hashtable();
				musicsResume = musicsResume ?? new List<MyMusic>();
				_instance = FindObjectOfType<MyMusic>();
			}
	
			return _instance;
		}
	}
	#endregion
	public static Hashtable musics;
	public static List<MyMusic> musicsResume;
	
	[Range(0.0f, 1.0f)]
	public float localVolume = 1.0f;
	
	AudioSource _audio;
	public AudioSource audio
	{
		get
		{
			if (_audio == null && GetComponent<AudioSource>())
			{
				_audio = GetComponent<AudioSource>();
			}
			return _audio;
		}
	}
	
	static float _volume;
	/// <summary>
	/// Setting the shared volume rescales every registered player, e.g. volume 0.8 with localVolume
	/// 0.5 gives 0.4.
	/// </summary>
	public static float volume
	{
		get
		{
			return _volume;
		}
		set
		{
			_volume = value;
			if (musics != null)
			{
				foreach (MyMusic music in musics.Values)
				{
					music.audio.volume = _volume * music.localVolume;
				}
			}
		}
	}
	
	public AudioClip clip
	{
		get
		{
			return audio.clip;
		}
		set
		{
			audio.clip = value;
		}
	}
	
	
	void Awake()
	{
		audio.spatialBlend = 0;
		
		if (musics == null)
			musics = new Hashtable();
		if (musicsResume == null)
			musicsResume = new List<MyMusic>();
		
		volume = MyGameManager.musicVolume;
		audio.volume = _volume * localVolume;
		// Players are keyed by name, so a second object with the same name is left out of the
		// registry and the static calls.
		if (!musics.ContainsKey(this.name))
			musics.Add(this.name, this);
		else
			return;
	}
	void Start()
	{
		UnityEngine.SceneManagement.SceneManager.sceneUnloaded += ClearMusic;
	}
	
	public void play()
	{
		audio.Play();
	}
	
	public void stop()
	{
		audio.Stop();
	}
	
	public static void stop(string name)
	{
		if (musics == null)
			return;
		
		foreach (MyMusic music in musics.Values)
		{
			if (music.gameObject.name == name)
			{
				music.audio.Stop();
				return;
			}
		}
	}
	
	public static void stopAll()
	{
		if (musics == null)
			return;
		
		foreach (MyMusic music in musics.Values)
		{
			music.audio.Stop();
		}
	}
	
	public static void pauseAll()
	{
		if (musics == null)
			return;
		
		foreach (MyMusic music in musics.Values)
		{
			if (music.audio.isPlaying)
			{
				music.audio.Pause();
				
				// Only resumeAll, clearResumeList or a scene unload empty this list again.
				musicsResume.Add(music);
			}
		}
	}
	public static void resumeAll()
	{
		if (musicsResume == null)
		return;
		
		foreach (MyMusic music in musicsResume)
		{
			music.play();
		}
		musicsResume.Clear();
	}
	
	public static void clearResumeList()
	{
		musicsResume.Clear();
	}
	
	private void ClearMusic(Scene currentScene)
	{
		musics.Clear();
		musicsResume.Clear();
		// Each instance subscribes in Start, so each one removes its own handler after the first
		// unload it sees.
		SceneManager.sceneUnloaded -= ClearMusic;
	}
}
