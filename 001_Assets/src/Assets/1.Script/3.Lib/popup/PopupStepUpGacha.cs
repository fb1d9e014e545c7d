/*
 * Step-up gacha popup that shows the title, info text and picture for the current step before a
 * multiple-pull gacha. Start finds GachaPanel and fills the labels from
 * NetServiceMgr.stepUpNumber. OK closes the popup and calls that panel's multiple-gacha handler,
 * while Back only closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupStepUpGacha : MonoBehaviour {

	private GameObject gachaPanel;

	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel infomationLabel;
	[SerializeField]
	private UITexture gachaInfomationTexture;
	[SerializeField]
	private List<Texture2D> gachaInfomationTextureList = new List<Texture2D> ();

	// Use this for initialization
	void Start () {

		gachaPanel = GameObject.Find ("GachaPanel");

		setUpStepUpPopup ();
	}

	/// <summary>
	/// The step is clamped to the range 0 to 3. The title text ID is 382 plus the step, the info ID
	/// is 386 plus the step, and the texture is at that index. For example, 5 gives 385, 389 and
	/// texture 3, while -1 gives 382, 386 and texture 0.
	/// </summary>
	private void setUpStepUpPopup () {
		if (MonoSingleton<NetServiceMgr>.instance.stepUpNumber <= 0) {
			titleLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (382);
			infomationLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (386);
			gachaInfomationTexture.mainTexture = gachaInfomationTextureList [0];
		}
		else if (MonoSingleton<NetServiceMgr>.instance.stepUpNumber == 1) {
			titleLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (383);
			infomationLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (387);
			gachaInfomationTexture.mainTexture = gachaInfomationTextureList [1];
		}
		else if (MonoSingleton<NetServiceMgr>.instance.stepUpNumber == 2) {
			titleLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (384);
			infomationLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (388);
			gachaInfomationTexture.mainTexture = gachaInfomationTextureList [2];
		}
		else {
			titleLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (385);
			infomationLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (389);
			gachaInfomationTexture.mainTexture = gachaInfomationTextureList [3];
		}
	}

	// clicked back button on popup
	public void OnClickBackButton ()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
	
	/// <summary>
	/// The popup is cleared before the gacha call.
	/// </summary>
	public void OnClickOkButton ()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		gachaPanel.GetComponent<UI_GachaMain>().OnClickedMultipleGacha ();
	}
}
