using System.Collections;
using UnityEngine;

// Plays the game's music, short effects and character voices, each on its own AudioSource (children of this object),
// following the sound options in SysDataMgr (enableMusic, enableFx, enableVoice). The sources keep what plays.
public class VoiceHandler : MonoSingleton<VoiceHandler>
{
	// Where playMusic finds a tune by name under Resources.
	public const string MUSIC_PATH = "BGM/";

	public AudioSource musicSource;
	public AudioSource fxSource;
	public AudioSource voiceSource;

	// The name of the last tune asked for, played again when music is turned back on.
	public string prevMusicName;
	public float musicVolume = 0.5f;
	public bool musicLoop;

	public override void Init()
	{
		if (musicSource == null) musicSource = NewSource("Music");
		if (fxSource == null) fxSource = NewSource("FX");
		if (voiceSource == null) voiceSource = NewSource("Voice");
	}

	private AudioSource NewSource(string sourceName)
	{
		GameObject child = new GameObject(sourceName);
		child.transform.parent = transform;
		return child.AddComponent<AudioSource>();
	}

	// Plays the tune mClipName (looping): mClip when given, else the one of that name under Resources/BGM.
	public IEnumerator playMusic(string mClipName, AudioClip mClip)
	{
		prevMusicName = mClipName;
		if (MonoSingleton<SysDataMgr>.instance.enableMusic == 0)
			yield break;

		if (mClip == null && !string.IsNullOrEmpty(mClipName))
			mClip = Resources.Load<AudioClip>(MUSIC_PATH + mClipName);
		yield return null;

		PlayMusic(mClip, true);
	}

	public void PlayMusic(AudioClip mClip, bool mLoop)
	{
		if (mClip == null || MonoSingleton<SysDataMgr>.instance.enableMusic == 0)
			return;
		musicSource.Stop();
		musicSource.clip = mClip;
		musicLoop = mLoop;
		musicSource.loop = mLoop;
		musicSource.Play();
	}

	public void StopMusic()
	{
		musicSource.Stop();
	}

	public void SetMusicVolume(float volume)
	{
		musicVolume = Mathf.Clamp01(volume);
		musicSource.volume = musicVolume;
	}

	public void PlayFX_Effect(AudioClip mClip)
	{
		if (mClip == null || MonoSingleton<SysDataMgr>.instance.enableFx == 0)
			return;
		fxSource.Stop();
		fxSource.clip = mClip;
		fxSource.Play();
	}

	// A character's voice (for SysDataMgr's voice calls).
	public void PlayVoice(AudioClip mClip)
	{
		if (mClip == null || MonoSingleton<SysDataMgr>.instance.enableVoice == 0)
			return;
		voiceSource.Stop();
		voiceSource.clip = mClip;
		voiceSource.Play();
	}

	public void StopVoice()
	{
		voiceSource.Stop();
	}
}
