using UnityEngine;

public class UIScrollRevise : MonoBehaviour {

	private UIScrollView uiScrollView;
	private bool isNotDraging;

	// Use this for initialization
	void Start () {
		isNotDraging = false;
		uiScrollView = gameObject.GetComponent<UIScrollView>();
	}

	// Update is called once per frame
	void Update () {
		if (!uiScrollView.dragStarted && isNotDraging) {
			isNotDraging = false;
		}

		isNotDraging = uiScrollView.dragStarted;
	}
}
