// Stand-in for NGUI's controls (UIButton, UIInput, UIProgressBar, UIScrollBar, UIScrollView, UIGrid, UITable, UICamera,
// UIEventTrigger, TypewriterEffect): they keep their values, lay out their children and run their handlers when the
// messages NGUI sends (OnClick, OnPress) arrive, which UICamera sends on touches; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

// Colours its target widget for the button's state: normal, hover, pressed, disabled.
public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	protected Color mDefaultColor = Color.white;
	protected bool mInitDone;
	protected UIWidget mWidget;
	protected State mState = State.Normal;

	// The colour of the normal state; setting it recolours the target now.
	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			SetState(mState);
		}
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void Awake() { if (!mInitDone) OnInit(); }

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal);
	}

	protected virtual void SetState(State state)
	{
		if (!mInitDone) OnInit();
		mState = state;
		if (mWidget == null) return;
		switch (state)
		{
			case State.Hover: mWidget.color = hover; break;
			case State.Pressed: mWidget.color = pressed; break;
			case State.Disabled: mWidget.color = disabledColor; break;
			default: mWidget.color = mDefaultColor; break;
		}
	}
}

// A button: on "OnClick" it runs its onClick handlers while enabled; each state can show its own sprite.
public class UIButton : UIButtonColor
{
	// The button whose handlers are running.
	public static UIButton current;

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;
	UISprite mSprite;

	// The sprite of the normal state; shown at once while the button is in that state.
	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	// Enabled and, when it has a collider, the collider too; turning it off shows the disabled state.
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}

	protected override void SetState(State state)
	{
		base.SetState(state);
		switch (state)
		{
			case State.Hover: SetSprite(hoverSprite); break;
			case State.Pressed: SetSprite(pressedSprite); break;
			case State.Disabled: SetSprite(disabledSprite); break;
			default: SetSprite(mNormalSprite); break;
		}
	}

	void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}
}

// A text field: holds its value (cut to characterLimit), shows it on its label, fires onChange when the value changes
// and onSubmit when it is submitted.
public class UIInput : MonoBehaviour
{
	// The input whose handlers are running.
	public static UIInput current;

	public UILabel label;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (mValue == v) return;
			mValue = v;
			if (label != null) label.text = v;
			Fire(onChange);
		}
	}
	// NGUI's older name for value.
	public string text { get { return value; } set { this.value = value; } }

	// What pressing Enter in the field does.
	public void Submit() { Fire(onSubmit); }

	void Fire(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}
}

// A value from 0 to 1; onChange fires when it changes.
public class UIProgressBar : UIWidgetContainer
{
	// The bar whose handlers are running.
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}
public class UISlider : UIProgressBar { }
public class UIScrollBar : UISlider { }

// Scrolls the content under its panel: moving the content moves the panel's clip offset the other way, so the clip
// region stays in place. Press(true), MoveRelative and Press(false) are a drag; on release the content springs back
// within the region and onDragFinished fires.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragFinished;
	// True from the first move of a drag until its release (public in the game's copy of NGUI).
	public bool dragStarted;
	// On the last release, how far the content had to move back vertically to sit within the region: below zero when
	// it was dragged past its end.
	public float boundsMomentumY;

	bool mPressed;
	UIPanel mPanel;

	UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	public void MoveRelative(Vector3 relative)
	{
		if (mPressed) dragStarted = true;
		transform.localPosition = transform.localPosition + relative;
		if (panel != null) panel.mClipOffset = panel.mClipOffset - (Vector2)relative;
	}

	public void Press(bool pressed)
	{
		if (!isActiveAndEnabled) return;
		if (pressed)
		{
			mPressed = true;
			dragStarted = false;
			return;
		}
		mPressed = false;
		if (panel != null)
		{
			Vector2 min, max;
			NGUIMath.WidgetBounds(transform, transform, false, out min, out max);
			Vector3 constraint = panel.CalculateConstrainOffset(min, max);
			if (!canMoveHorizontally) constraint.x = 0f;
			if (!canMoveVertically) constraint.y = 0f;
			boundsMomentumY = constraint.y;
			if (constraint.sqrMagnitude > 0.1f) MoveRelative(constraint);
		}
		if (dragStarted)
		{
			dragStarted = false;
			if (onDragFinished != null) onDragFinished();
		}
	}

	// Scrolls to the start of the content: its top left.
	public void ResetPosition() { if (isActiveAndEnabled) SetDragAmount(0f, 0f); }

	// Scrolls to a point of the content: 0 is its left (top), 1 its right (bottom).
	public void SetDragAmount(float x, float y)
	{
		if (panel == null) return;
		Vector2 min, max;
		NGUIMath.WidgetBounds(transform, transform, false, out min, out max);
		if (min.x == max.x || min.y == max.y) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float ox = Mathf.Lerp(min.x + hx, max.x - hx, x);
		float oy = Mathf.Lerp(max.y - hy, min.y + hy, y);
		Vector3 move = new Vector3(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f, 0f);
		bool wasPressed = mPressed;
		mPressed = false;
		MoveRelative(move);
		mPressed = wasPressed;
	}
}

// Lays out its active children, in their order, in cells: along a row (or a column) of maxPerLine, then the next.
public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	void Start() { Reposition(); }

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in transform)
		{
			if (hideInactive && !t.gameObject.activeSelf) continue;
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

// Lays out its active children, in their order, in a table sized by their widgets: `columns` to a row (0: one row),
// rows going down (or up), with padding around each.
public class UITable : UIWidgetContainer
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	void Start() { Reposition(); }

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
		int n = children.Count;
		int rows = columns > 0 ? n / columns + 1 : 1;
		int cols = columns > 0 ? columns : n;
		Vector2[] bMin = new Vector2[n], bMax = new Vector2[n];
		Vector2[] colMin = new Vector2[cols], colMax = new Vector2[cols];
		Vector2[] rowMin = new Vector2[rows], rowMax = new Vector2[rows];
		int x = 0, y = 0;
		for (int i = 0; i < n; i++)
		{
			Transform t = children[i];
			NGUIMath.WidgetBounds(t, t, !hideInactive, out bMin[i], out bMax[i]);
			bMin[i] = Vector3.Scale(bMin[i], t.localScale);
			bMax[i] = Vector3.Scale(bMax[i], t.localScale);
			Grow(ref colMin[x], ref colMax[x], bMin[i], bMax[i]);
			Grow(ref rowMin[y], ref rowMax[y], bMin[i], bMax[i]);
			if (++x >= columns && columns > 0) { x = 0; ++y; }
		}
		float xOffset = 0f, yOffset = 0f;
		x = y = 0;
		for (int i = 0; i < n; i++)
		{
			Transform t = children[i];
			Vector2 min = bMin[i], max = bMax[i];
			Vector3 pos = t.localPosition;
			pos.x = xOffset - min.x + (min.x - colMin[x].x) + padding.x;
			float spare = (max.y - min.y - rowMax[y].y + rowMin[y].y) * 0.5f;
			if (direction == Direction.Down) pos.y = -yOffset - max.y + spare - padding.y;
			else pos.y = yOffset - min.y - spare + padding.y;
			xOffset += colMax[x].x - colMin[x].x + padding.x * 2f;
			t.localPosition = pos;
			if (++x >= columns && columns > 0)
			{
				x = 0;
				xOffset = 0f;
				yOffset += rowMax[y].y - rowMin[y].y + padding.y * 2f;
				++y;
			}
		}
	}

	// Widens the span min..max (which starts at the origin, as NGUI's does) to take in a..b.
	static void Grow(ref Vector2 min, ref Vector2 max, Vector2 a, Vector2 b)
	{
		min = new Vector2(Mathf.Min(min.x, a.x), Mathf.Min(min.y, a.y));
		max = new Vector2(Mathf.Max(max.x, b.x), Mathf.Max(max.y, b.y));
	}
}

// NGUI's event source, on a camera: a touch of the mouse button sends OnPress(true) to the nearest collider under the
// pointer (through the deepest UICamera's camera that meets one), its release OnPress(false), and OnClick when it is
// released over the same object. Once a frame for all of them. onPress hears of each press and release first.
public class UICamera : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);
	public static BoolDelegate onPress;

	static int mFrame = -1;
	static GameObject mPressed;

	// A whole touch on that object: its press, its release and its click.
	public static void Touch(GameObject go)
	{
		Press(go, true);
		Press(go, false);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	static void Press(GameObject go, bool pressed)
	{
		if (onPress != null) onPress(go, pressed);
		go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if (mFrame == Time.frameCount) return;
		mFrame = Time.frameCount;
		if (Input.GetMouseButtonDown(0))
		{
			mPressed = Hovered();
			if (mPressed != null) Press(mPressed, true);
		}
		if (Input.GetMouseButtonUp(0) && mPressed != null)
		{
			GameObject pressed = mPressed;
			mPressed = null;
			Press(pressed, false);
			if (Hovered() == pressed) pressed.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	static GameObject Hovered()
	{
		List<Camera> cams = new List<Camera>();
		foreach (UICamera ui in FindObjectsOfType<UICamera>())
		{
			Camera cam = ui.GetComponent<Camera>();
			if (cam != null && cam.enabled) cams.Add(cam);
		}
		cams.Sort((a, b) => b.depth.CompareTo(a.depth));
		foreach (Camera cam in cams)
		{
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray.origin, ray.direction, out hit) && (cam.cullingMask & (1 << hit.collider.gameObject.layer)) != 0)
				return hit.collider.gameObject;
		}
		return null;
	}
}

// Runs its lists when the messages arrive: onPress and onRelease on "OnPress", onClick on "OnClick".
public class UIEventTrigger : MonoBehaviour
{
	// The trigger whose handlers are running.
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnPress(bool pressed) { Fire(pressed ? onPress : onRelease); }
	void OnClick() { Fire(onClick); }

	void Fire(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}
}

// Reveals the text of the label beside it a character at a time (charsPerSecond), on real time, from when it is
// enabled or reset; then fires onFinished. Colour and style codes ([ff0000], [-], [b], ...) appear whole.
public class TypewriterEffect : MonoBehaviour
{
	// The effect whose handlers are running.
	public static TypewriterEffect current;

	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	int mCurrentOffset;
	float mNextChar;
	bool mReset = true;
	bool mActive;

	public bool isActive { get { return mActive; } }

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	// Starts again with what the label holds now.
	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
		mNextChar = 0f;
		mCurrentOffset = 0;
		Update();
	}

	// Shows the whole text at once and fires onFinished.
	public void Finish()
	{
		if (!mActive) return;
		mActive = false;
		if (!mReset)
		{
			mCurrentOffset = mFullText.Length;
			mLabel.text = mFullText;
		}
		Fire();
	}

	void Update()
	{
		if (!mActive) return;
		if (mReset)
		{
			mCurrentOffset = 0;
			mNextChar = 0f;
			mReset = false;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel != null ? mLabel.text : "";
		}
		if (string.IsNullOrEmpty(mFullText)) return;
		float now = Time.unscaledTime;
		while (mCurrentOffset < mFullText.Length && mNextChar <= now)
		{
			charsPerSecond = Mathf.Max(1, charsPerSecond);
			while (SkipSymbol()) { }
			++mCurrentOffset;
			if (mCurrentOffset > mFullText.Length) break;
			float delay = 1f / charsPerSecond;
			mNextChar = mNextChar == 0f ? now + delay : mNextChar + delay;
			mLabel.text = mFullText.Substring(0, mCurrentOffset);
		}
		if (mCurrentOffset >= mFullText.Length)
		{
			mLabel.text = mFullText;
			mActive = false;
			Fire();
		}
	}

	// Steps over a colour or style code at the current offset.
	bool SkipSymbol()
	{
		if (mCurrentOffset >= mFullText.Length || mFullText[mCurrentOffset] != '[') return false;
		int end = mFullText.IndexOf(']', mCurrentOffset);
		if (end < 0) return false;
		string code = mFullText.Substring(mCurrentOffset + 1, end - mCurrentOffset - 1).ToLowerInvariant();
		bool hex = (code.Length == 6 || code.Length == 8) && System.Text.RegularExpressions.Regex.IsMatch(code, "^[0-9a-f]+$");
		if (!hex && System.Array.IndexOf(Codes, code) < 0) return false;
		mCurrentOffset = end + 1;
		return true;
	}
	static readonly string[] Codes = { "-", "b", "/b", "i", "/i", "u", "/u", "s", "/s", "c", "/c", "sub", "/sub", "sup", "/sup" };

	void Fire()
	{
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = null; }
	}
}
