// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel): they keep their values; nothing is drawn.
using UnityEngine;

public class UIRect : MonoBehaviour { }
public class UIWidget : UIRect { }
public class UIBasicSprite : UIWidget { }
public class UISprite : UIBasicSprite { }
public class UITexture : UIBasicSprite { }
public class UILabel : UIWidget { }
public class UIPanel : UIRect { }
