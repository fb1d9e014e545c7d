// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel) and UIAtlas: they keep their
// values (text, sprite name, texture, colour, alpha, size, depth, clipping); nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; }
	// Snaps the widget to the size of its art; without art there is nothing to snap to.
	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	// The texture's own size, when it has one.
	public override void MakePixelPerfect()
	{
		if (mTexture != null && mTexture.width > 0 && mTexture.height > 0) SetDimensions(mTexture.width, mTexture.height);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] Color mEffectColor = Color.black;

	// As in NGUI, null is kept as an empty text.
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	// The clip region (centre x, y, width, height) and the offset that scrolling adds to it; the game's copy of NGUI
	// made these two fields public.
	public Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	public Vector2 mClipOffset = Vector2.zero;
	public Texture2D clipTexture;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// The clip region as scrolled: base region moved by the clip offset.
	internal Vector4 finalClipRegion { get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); } }

	public void SetRect(float x, float y, float width, float height)
	{
		int w = Mathf.Max(2, (Mathf.FloorToInt(width + 0.5f) >> 1) << 1);
		int h = Mathf.Max(2, (Mathf.FloorToInt(height + 0.5f) >> 1) << 1);
		mClipRange = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), w, h);
	}

	// How far content spanning min..max (in the panel's space) must move to sit within the clip region; content larger
	// than the region only has to cover it.
	internal Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		return NGUIMath.ConstrainRect(min, max, new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f), new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f));
	}
}

// An atlas is only a name and the material the game hands it.
public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}
