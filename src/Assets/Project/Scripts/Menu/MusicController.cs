/*
 * Chooses music by the in-game hour from TOD_Sky. Once a second, MusicController checks every
 * MusicEnterval and plays those whose hour window contains the current hour. Each interval
 * throttles itself with a cooldown measured in real seconds. The BackMusic layers are switched by
 * type: the matching type fades a random track in, and the others fade out. A battle call switches
 * to BATTLE and returns to DEFAULT five seconds after the last such call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Survival.Interface.Game;
using Survival.Interface;
using DG.Tweening;

public class MusicController : MonoBehaviour
{
	static MusicController _instance;

	public static MusicController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<MusicController> ();
			}
			return _instance;
		}
	}

	public List<MusicEnterval> musics;

	public List<BackMusic> backMusic;

	void Start ()
	{
		// CheckTime is first called after one second and then every second.
		InvokeRepeating ("CheckTime", 1, 1);
	}
	
	void CheckTime ()
	{
		foreach (var item in musics)
		{
			if (inTime (TOD_Sky.Instance.Cycle.Hour, item.start, item.end))
			{
				item.Play ();
			}
		}
	}

	public void SetMusicTypeBATTLE ()
	{
		SetMusicType (BackMusicType.BATTLE);

		// Cancels the pending return first, so each new battle call pushes the switch back to
		// DEFAULT another five seconds.
		CancelInvoke ("SetMusicTypeDEFAULT");

		Invoke ("SetMusicTypeDEFAULT", 5);
	}

	void SetMusicTypeDEFAULT () => SetMusicType (BackMusicType.DEFAULT);

	void SetMusicType (BackMusicType type)
	{
		foreach (var item in backMusic)
		{
			item.SetType (type);
		}
	}

	/// <summary>
	/// Hours are inclusive at both ends. A window that crosses midnight, such as start 22 and end
	/// 4, matches 23 and 3 but not 12.
	/// </summary>
	public static bool inTime (float time, float timeStart, float timeEnd)
	{
		if (timeStart <= timeEnd)
		{ //если выключено пересечение 0 часов
			return (time >= timeStart && time <= timeEnd);
		}
		else
		{ //если есть пересечение , начал до
			return (time >= timeStart || time <= timeEnd);
		}
	}
}

[Serializable]
public class MusicEnterval
{
	public MyMusic clip;

	public float start;
	public float end;
	public float daley;

	/// <summary>
	/// Time.time at which this interval may play again. It starts at 0, so the first due check
	/// plays.
	/// </summary>
	float nextStartTime;

	public float duration
	{
		get
		{
			float time = this.end - this.start;
			// Adds 24 for a window that wraps past midnight. For example, start 22 and end 4 give
			// -18 + 24 = 6 hours.
			return time < 0 ? time + 24 : time;
		}
	}

	public void Play ()
	{

		float curTime = Time.time;
		if (nextStartTime > curTime)
		{
			return;
		}

		clip.play();

		float clipDuration = clip.audio.clip.length;

		// The cooldown is the clip length plus daley. For example, a 60-second clip started at t =
		// 100 with a daley of 30 cannot replay before t = 190.
		nextStartTime = curTime + clipDuration + daley;
	}
}

[Serializable]
public class BackMusic
{
	public BackMusicType musicType;

	public float start;
	public float end;
	public List<MyMusic> clips;

	/// <summary>
	/// Guards Play and Stop, so repeated SetType calls with the same type neither restart nor
	/// refade the track.
	/// </summary>
	bool isPlaying;
	int selectTrack;

	public void SetType (BackMusicType type)
	{
		if (musicType == type)
		{
			Play ();

		}
		else
		{
			Stop ();
		}
	}

	public void Play ()
	{
		if (isPlaying)
		{
			return;
		}

		// Outside its hour window the layer fades out whatever it was playing, even when its type
		// is selected.
		if (!MusicController.inTime (TOD_Sky.Instance.Cycle.Hour, start, end))
		{
			Stop ();
			return;
		}
		
		isPlaying = true;

		//буду играть
		selectTrack = UnityEngine.Random.Range (0, clips.Count);

		MyMusic clip = clips [selectTrack];

		// Kills any fade still running on this source, such as Stop's fade-out, so its completion
		// callback cannot stop the clip that is about to start.
		clip.audio.DOKill ();
		clip.play ();

		clip
			.audio
			.DOFade (MyMusic.volume * clip.localVolume, 1);
	}

	public void Stop ()
	{
		if (!isPlaying)
		{
			return;
		}

		isPlaying = false;
		// Uses the track chosen in Play, which is why selectTrack is kept as a field.
		MyMusic clip = clips [selectTrack];
		clip.audio.DOFade (0, 1).OnComplete (() =>
		{
			clip.stop ();
		});
	}
}
