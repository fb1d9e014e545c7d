using System;
using UnityEngine;

namespace QualaNor
{
	/// <summary>
	/// This encapsulates requests for resources either from Unity or from AssetBundles.  The
	/// asset bundle's WWW loader is exposed through this interface, so clients can check
	/// its progress as necessary.
	/// </summary>
	public class ResourceRequest
	{
		object request;
		string path;
		UnityEngine.Object cached_obj;
		bool is_done;
		float load_progress;
		
		public ResourceRequest(WWW www, string path) {
			this.request = www;
			this.path = path;
		}
		
		public ResourceRequest(UnityEngine.ResourceRequest request) {
			this.request = request;
		}

		public ResourceRequest(UnityEngine.AssetBundleRequest request) {
			this.request = request;
		}
		
		public ResourceRequest(UnityEngine.Object obj) {
			this.cached_obj = obj;
			this.is_done = true;
			this.load_progress = 1.0f;
		}

		public object Request {
			get { return request; }
		}

		public UnityEngine.Object asset {
			get {
				// Get the asset from our underlying request object.
				if(request is WWW) {
					AssetBundle bundle = (request as WWW).assetBundle;
					
					if(bundle == null)
						return null;
					return bundle.LoadAsset(path);
				}
				else if(request is UnityEngine.ResourceRequest)
					return (request as UnityEngine.ResourceRequest).asset;
				else if(request is UnityEngine.AssetBundleRequest)
					return (request as UnityEngine.AssetBundleRequest).asset;
				
				return cached_obj;
			}
		}

		/// <summary>
		/// Check whether or not the resource load is complete.
		/// </summary>
		public bool isDone {
			get {
				if(request is WWW)
					return (request as WWW).isDone;
				else if(request is AsyncOperation)
					return (request as AsyncOperation).isDone;
				
				return is_done;
			}
		}

		/// <summary>
		/// Retrieve the load progress, from 0 to 1.
		/// </summary>
		public float progress {
			get {
				if(request is WWW)
					return (request as WWW).progress;
				else if(request is AsyncOperation)
					return (request as AsyncOperation).progress;

				return load_progress;
			}
		}
	}
}
