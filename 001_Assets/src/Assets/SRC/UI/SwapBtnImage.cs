/*
 * Gives an NGUI button a pressed look. OnPressButton swaps in the focus sprite and applies the
 * fixed sizes allowed by the flags. OnReleaseButton restores the normal sprite and the sizes
 * captured in Start.
 */
using UnityEngine;

[RequireComponent(typeof(UIEventTrigger))]
public class SwapBtnImage : MonoBehaviour {
	
	private UIEventTrigger	Trigger;
	
	public UISprite	BtnImage;
	
	public string normalStateSpriteName;
	public string FocusStateSpriteName;
	
	public bool	resizingX;
	public bool	resizingY = true;
	public bool	ImgSwap;
	
	/// <summary>
	/// Read once in Start, and release sets the image back to these values, so a size change made
	/// to the image after Start is undone on release.
	/// </summary>
	private	int OriginXSize;
	private	int OriginYSize;
	
	public int	resizingXSize;
	public int  resizingYSize;
	
	
	void Start () {
		Trigger = gameObject.GetComponent<UIEventTrigger>();
		
		OriginXSize = BtnImage.width;
		OriginYSize = BtnImage.height;
	}
	
	public void OnPressButton(){
		
		if(ImgSwap){
			BtnImage.spriteName = FocusStateSpriteName;
		}
		if(resizingX){
			BtnImage.width = resizingXSize;
		}
		if(resizingY){
			BtnImage.height = resizingYSize;
		}
	}
	
	public void OnReleaseButton(){
		if(ImgSwap){
			BtnImage.spriteName = normalStateSpriteName;
		}
		if(resizingX){
			BtnImage.width = OriginXSize;
		}
		if(resizingY){
			BtnImage.height = OriginYSize;
		}
	}
}
