// Stand-in for Unity's audio: an AudioSource keeps its clip, volume and playing state; nothing is heard.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float spatialBlend;
		bool playing;
		float startTime;

		// A clip of unknown (zero) length plays until stopped; a known one ends after its length unless looping.
		public bool isPlaying
		{
			get { return playing && (loop || clip == null || clip.length <= 0f || Time.unscaledTime - startTime < clip.length); }
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			playing = true;
			startTime = Time.unscaledTime + delay;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class AudioClip : Object
	{
		// Settable here so that the host may give a clip its length.
		public float length { get; set; }
	}
}
