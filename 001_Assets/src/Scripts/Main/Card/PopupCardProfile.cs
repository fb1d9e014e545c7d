/*
 * Fills the card profile popup's labels from MainMenuManager, and when talk is tapped plays a
 * random voice line for the selected card; closing clears the active popup number.
 */
using UnityEngine;
using System;
public class PopupCardProfile : MonoBehaviour
{
	private const int CharacterVoiceMin = 1;
	private const int CharacterVoiceMax = 31;

	public UILabel characterNameLabel;
	public UILabel characterEraLabel;
	public UILabel characterIllustratorLabel;
	public UILabel characterCvLabel;
	public UILabel characterProfileLabel;

	void Start()
	{
		characterNameLabel.text = MonoSingleton<MainMenuManager>.instance.GetCardProfileLName();
		characterEraLabel.text = MonoSingleton<MainMenuManager>.instance.GetCardProfileEra();
		characterIllustratorLabel.text = MonoSingleton<MainMenuManager>.instance.GetCardProfileIllustrator();
		characterCvLabel.text = MonoSingleton<MainMenuManager>.instance.GetCardProfileCV();
		characterProfileLabel.text = MonoSingleton<MainMenuManager>.instance.GetCardProfileDesc();
	}

	public void OnClickTalkPlaySound()
	{
		// Unity's integer Random.Range excludes its upper bound, so talkNum runs from 1 to 30 and
		// is padded to three digits: 7 becomes "007" and 15 becomes "015". The id of the card at
		// currCardSelecIndex in cardInfo is passed as the first argument.
		int talkNum = UnityEngine.Random.Range(CharacterVoiceMin, CharacterVoiceMax);
		if (talkNum < 10)
			SysDataMgr.instance.PlayVoice(NetServiceMgr.instance.cardInfo[MonoSingleton<MainMenuManager>.instance.currCardSelecIndex].id.ToString(), "00" + talkNum.ToString());
		else
			SysDataMgr.instance.PlayVoice(NetServiceMgr.instance.cardInfo[MonoSingleton<MainMenuManager>.instance.currCardSelecIndex].id.ToString(), "0" + talkNum.ToString());
	}

	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
