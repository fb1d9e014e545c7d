// Stand-in for UnityEngine's WWW, AssetBundle, AssetBundleRequest, ParticleSystem and ScriptableObject.
namespace UnityEngine
{
	public class ScriptableObject : Object { }
	public class ParticleSystem : Component { }
	public class WWW : CustomYieldInstruction
	{
		public override bool keepWaiting { get { return false; } }
	}
	public class AssetBundle : Object { }
	public class AssetBundleRequest : AsyncOperation { }
}
