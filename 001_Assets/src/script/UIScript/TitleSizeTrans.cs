using UnityEngine;

public class TitleSizeTrans : MonoBehaviour {

	public int GrowSizeX = 385;
	public int ShrinkSizeX = 300;

	public void SizeGrowUP() {
		GetComponent<UISprite>().SetDimensions(GrowSizeX,GetComponent<UISprite>().height);
	}

	public void SizeShrink() {
		GetComponent<UISprite>().SetDimensions(ShrinkSizeX, GetComponent<UISprite>().height);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
