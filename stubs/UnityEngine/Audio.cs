// Stand-in for UnityEngine's sound (AudioClip, AudioSource): they keep what plays; no sound.
namespace UnityEngine
{
	public class AudioClip : Object { }
	public class AudioSource : Behaviour { }
}
