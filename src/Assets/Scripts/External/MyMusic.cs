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
				foreach (MyMusic tmpMusic in musics.Values)
				{
					tmpMusic.audio.volume = _volume * tmpMusic.localVolume;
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
		
		foreach (MyMusic tmpMusic in musics.Values)
		{
			if (tmpMusic.gameObject.name == name)
			{
				tmpMusic.audio.Stop();
				return;
			}
		}
	}
	
	public static void stopAll()
	{
		if (musics == null)
			return;
		
		foreach (MyMusic tmpMusic in musics.Values)
		{
			tmpMusic.audio.Stop();
		}
	}
	
	public static void pauseAll()
	{
		if (musics == null)
			return;
		
		foreach (MyMusic tmpMusic in musics.Values)
		{
			if (tmpMusic.audio.isPlaying)
			{
				tmpMusic.audio.Pause();
				
				musicsResume.Add(tmpMusic);
			}
		}
	}
	public static void resumeAll()
	{
		if (musicsResume == null)
		return;
		
		foreach (MyMusic tmpMusic in musicsResume)
		{
			tmpMusic.play();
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
		SceneManager.sceneUnloaded -= ClearMusic;
	}
}
