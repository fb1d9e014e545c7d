// Stand-in for UnityEngine's sound (AudioClip, AudioSource): they keep what plays; no sound. A clip's sound is missing
// art, so it lasts `length` seconds (1 by default); a source plays from Play (or from being enabled with playOnAwake
// and a clip) until Stop, Pause or the clip's end, unless it loops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		float startedAt, pausedAt = -1f;
		bool playing;

		public bool isPlaying
		{
			get
			{
				if (!playing || pausedAt >= 0f || clip == null) return false;
				return loop || Time.time - startedAt < clip.length;
			}
		}

		public void Play() { playing = true; pausedAt = -1f; startedAt = Time.time; }
		public void Stop() { playing = false; pausedAt = -1f; }
		public void Pause() { if (playing && pausedAt < 0f) pausedAt = Time.time - startedAt; }
		public void UnPause() { if (pausedAt >= 0f) { startedAt = Time.time - pausedAt; pausedAt = -1f; } }
		public void PlayOneShot(AudioClip shot) { }
		public void PlayOneShot(AudioClip shot, float volumeScale) { }

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { Stop(); }
	}
}
