/*
 * Wraps an AudioSource with a list of clips and a static registry of live sounds that supports
 * shared volume and global stop, pause and resume. A sound registers in Awake, takes
 * MyGameManager.soundVolume, and leaves the registry in OnDestroy. Playback always selects a clip
 * from multipleSounds through playArray, with the last entry as the default. pauseAll records what
 * it paused so resumeAll can play it again.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class MySound : MonoBehaviour
{
    private AudioSource _audio;
    public AudioSource audio
    {
        get
        {
            if (_audio == null)
            {
                _audio = GetComponent<AudioSource>();
            }
            return _audio;
        }
    }

	[Range(0.0f, 1.0f)]
	public float localVolume = 1.0f;
	public bool is2DSound = true;
	public bool isGuiSound = false;

	public bool renameAsClipName = false;

	public static List<MySound> sounds;
	public static List<MySound> soundsResume;
	
	public List<AudioClip> multipleSounds;
	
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
			if (sounds != null)
			{
				foreach (MySound sound in sounds)
				{
					sound.audio.volume = _volume * sound.localVolume;
				}
			}
		}
	}
	
	public float pitch
	{
		get
		{
			return audio.pitch;
		}
		set
		{
			audio.pitch = value;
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
			
			// Setting a clip overwrites the last list entry, the one play uses, instead of growing
			// the list.
			if (multipleSounds.Count > 0)
				multipleSounds[multipleSounds.Count-1] = audio.clip;
			else
				multipleSounds.Add(audio.clip);
		}
	}
	
	public bool loop
	{
		get
		{
			return audio.loop;
		}
		set
		{
			audio.loop = value;
		}
	}
	
	void Awake()
	{
		if (sounds == null)
			sounds = new List<MySound>();
		if (soundsResume == null)
			soundsResume = new List<MySound>();

		// Assigning the static volume here also rescales every sound already registered.
		volume = MyGameManager.soundVolume;
		audio.volume = _volume * localVolume;
		if (!sounds.Contains(this))
			sounds.Add(this);
		if (is2DSound)
			GetComponent<AudioSource>().spatialBlend = 0.0f;

		if (audio.clip != null && !multipleSounds.Contains(audio.clip))
			multipleSounds.Add(audio.clip);

		// Renaming changes the name that the static stop(string name) matches.
		if (renameAsClipName && audio.clip != null)
			name = audio.clip.name;
	}

    public void play(float delay = 0.0f)
    {
	    if (!gameObject.activeSelf)
		    return;

	    playArray(multipleSounds.Count - 1, delay);
    }
				
	public void playArray(int index, float delay = 0.0f)
	{
		audio.volume = _volume * localVolume;
		if (multipleSounds.Count <= 0)
			return;
		// An out-of-range index falls back to the last clip: with 3 clips, index 5 or -1 plays
		// index 2.
		if (index < 0 || index > multipleSounds.Count-1)
			index = multipleSounds.Count-1;
		audio.clip = multipleSounds[index];
		if (delay > 0.0f)
		{
			audio.PlayDelayed(delay);
		}
		else if(!isGuiSound)
		{
			audio.Play();
		}
		else
		{
			// GUI sounds use PlayOneShot, so quick repeats can overlap rather than restart the
			// source.
			audio.PlayOneShot(audio.clip);
		}
	}
	
	public void playRandom(float delay = 0.0f)
	{
		if (!gameObject.activeSelf)
			return;

		if (multipleSounds.Count <= 0)
			return;

		// The integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
		// picked.
		playArray(UnityEngine.Random.Range(0, multipleSounds.Count), delay);
	}
	
	public void stop()
	{
		audio.Stop();
	}

	public void pause()
	{
		audio.Pause();
	}
	
	public bool isPlaying
	{
		get
		{
			return audio.isPlaying;
		}
	}

	public static void stop(string name)
	{
		if (sounds == null)
			return;

		foreach (MySound sound in sounds)
		{
			if (sound.gameObject.name == name)
			{
				sound.audio.Stop();
				return;
			}
		}
	}

	public static void stopAll()
	{
		if (sounds == null)
			return;

		foreach (MySound sound in sounds)
		{
			sound.audio.Stop();
		}
	}
	
	public static void pauseAll(List<MySound> ignoreSounds = null)
	{
		if (sounds == null)
			return;

		foreach (MySound sound in sounds)
		{
			if (ignoreSounds != null && ignoreSounds.Contains(sound))
			{
				continue;
			}

			// GUI sounds are never paused, and sounds in ignoreSounds keep playing.
			if (sound.audio.isPlaying && !sound.isGuiSound)
			{
				sound.audio.Pause();

				soundsResume.Add(sound);
			}
		}
	}
	public static void resumeAll()
	{
		if (soundsResume == null)
			return;
		
		foreach (MySound sound in soundsResume)
		{
			// OnDestroy removes a sound from sounds but not from this list, and Unity's null check
			// skips destroyed ones.
			if (sound != null)
			{
				sound.audio.volume = volume * sound.localVolume;
				sound.play();
			}
		}
		soundsResume.Clear();
	}

	void OnDestroy()
	{
		if (sounds != null)
			sounds.Remove(this);
	}
	
	public static void clearResumeList()
	{
		soundsResume.Clear();
	}
}
