using UnityEngine;

// Plays the battle's sound effects (the SEB_ clips, from Resources/EffSnd when the scene gives none) on its own
// AudioSource, following SysDataMgr.enableFx. The source keeps what plays.
public class SoundHandler : MonoSingleton<SoundHandler>
{
	public const string EFFECT_PATH = "EffSnd/";
	public const string BULLET_PATH = "WeaponFx/bullet_";

	public AudioSource effectSource;
	public bool effectLoop;

	public AudioClip SEB_01;	// battle start
	public AudioClip SEB_02;
	public AudioClip SEB_03;
	public AudioClip SEB_04;
	public AudioClip SEB_05;
	public AudioClip SEB_06;
	public AudioClip SEB_07;
	public AudioClip SEB_18;
	public AudioClip SEB_32;
	// The gunshots, by weapon number (Resources/WeaponFx/bullet_<n> when the scene gives none).
	public AudioClip[] fxBullet;

	public override void Init()
	{
		if (effectSource == null)
		{
			GameObject child = new GameObject("Effect");
			child.transform.parent = transform;
			effectSource = child.AddComponent<AudioSource>();
		}
		SEB_01 = SEB_01 ?? Load("SEB_01");
		SEB_02 = SEB_02 ?? Load("SEB_02");
		SEB_03 = SEB_03 ?? Load("SEB_03");
		SEB_04 = SEB_04 ?? Load("SEB_04");
		SEB_05 = SEB_05 ?? Load("SEB_05");
		SEB_06 = SEB_06 ?? Load("SEB_06");
		SEB_07 = SEB_07 ?? Load("SEB_07");
		SEB_18 = SEB_18 ?? Load("SEB_18");
		SEB_32 = SEB_32 ?? Load("SEB_32");
	}

	private static AudioClip Load(string clipName)
	{
		return Resources.Load<AudioClip>(EFFECT_PATH + clipName);
	}

	public void playEffect(AudioClip clip, bool loop = false)
	{
		if (clip == null || MonoSingleton<SysDataMgr>.instance.enableFx == 0)
			return;
		effectSource.Stop();
		effectSource.clip = clip;
		effectLoop = loop;
		effectSource.Play();
	}

	public void StopEffect()
	{
		effectSource.Stop();
		effectLoop = false;
	}

	public void playFx_Bullet(int mNum)
	{
		if (fxBullet == null || fxBullet.Length <= mNum)
		{
			AudioClip[] clips = new AudioClip[mNum + 1];
			for (int i = 0; i < clips.Length; i++)
				clips[i] = (fxBullet != null && i < fxBullet.Length) ? fxBullet[i] : null;
			fxBullet = clips;
		}
		if (fxBullet[mNum] == null)
			fxBullet[mNum] = Resources.Load<AudioClip>(BULLET_PATH + mNum);
		playEffect(fxBullet[mNum], false);
	}
}
