// Stand-in for UnityEngine's rendering side: Camera (its projection, for ScreenToWorldPoint and ScreenPointToRay), Renderer,
// SpriteRenderer and Material keep their values; GUIText keeps its text. Nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public Color backgroundColor;
		public int cullingMask = -1;
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		// The world point at distance p.z in front of the camera under the screen point (p.x, p.y).
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float halfH = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
			Vector3 local = new Vector3(nx * halfH * aspect, ny * halfH, p.z);
			return transform.position + transform.rotation * local;
		}
		// The ray from the camera through the screen point: straight ahead for an orthographic camera.
		public Ray ScreenPointToRay(Vector3 p)
		{
			if (orthographic)
				return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float halfH = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((local.x / (halfH * aspect) + 1f) * 0.5f * Screen.width, (local.y / halfH + 1f) * 0.5f * Screen.height, local.z);
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; shader = source.shader; mainTexture = source.mainTexture; renderQueue = source.renderQueue; }
		public void SetColor(string property, Color c) { color = c; }
		public Color GetColor(string property) { return color; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName;
		public Material material { get { return mat ?? (mat = new Material((Shader)null)); } set { mat = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		byte[] data;
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null; }
		public byte[] EncodeToPNG() { return data ?? new byte[0]; }
		public void Apply() { }
	}

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement
	{
		public string text;
		public Color color = Color.white;
	}
}
