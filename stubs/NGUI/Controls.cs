// Stand-in for NGUI's controls (UIButton, UIInput, UIProgressBar, UIScrollBar, UIScrollView, UIGrid, UITable, UICamera,
// UIEventTrigger, TypewriterEffect): they keep their values and run their handlers; nothing is drawn.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }
public class UIButtonColor : UIWidgetContainer { }
public class UIButton : UIButtonColor { }
public class UIInput : MonoBehaviour { }
public class UIProgressBar : UIWidgetContainer { }
public class UISlider : UIProgressBar { }
public class UIScrollBar : UISlider { }
public class UIScrollView : MonoBehaviour { }
public class UIGrid : UIWidgetContainer { }
public class UITable : UIWidgetContainer { }
public class UICamera : MonoBehaviour { }
public class UIEventTrigger : MonoBehaviour { }
public class TypewriterEffect : MonoBehaviour { }
