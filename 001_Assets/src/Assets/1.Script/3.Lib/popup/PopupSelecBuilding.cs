/*
 * Guild building picker that shows the level of six base-camp buildings. When the user picks one,
 * it stores the building ID and moves straight to choosing a support card. Start needs at least
 * six entries in levelLbl and guildBaseCamp. The buttons use IDs 1 to 6, while the labels use
 * indexes 0 to 5.
 */
using UnityEngine;

public class PopupSelecBuilding : MonoBehaviour
{
	public UILabel[] levelLbl;
	
	void Start ()
	{
		for( int i=0; i<6; i++ )
			levelLbl[i].text = "Lv." + MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[i].lv;
	}

	
	// 길드 건물 지정 - 지원 카드(건물주)를 고르는 곳
	public void OnClickBuilding1()
	{
		// The building ID is stored before SelectBuilder runs, so it is already set in
		// NetServiceMgr for the guild screen step.
		MonoSingleton<NetServiceMgr>.instance.guildBuildingID = 1;
		SelectBuilder();
	}
	
	public void OnClickBuilding2()
	{
		MonoSingleton<NetServiceMgr>.instance.guildBuildingID = 2;
		SelectBuilder();
	}
	
	public void OnClickBuilding3()
	{
		MonoSingleton<NetServiceMgr>.instance.guildBuildingID = 3;
		SelectBuilder();
	}
	
	public void OnClickBuilding4()
	{
		MonoSingleton<NetServiceMgr>.instance.guildBuildingID = 4;
		SelectBuilder();
	}
	
	public void OnClickBuilding5()
	{
		MonoSingleton<NetServiceMgr>.instance.guildBuildingID = 5;
		SelectBuilder();
	}
	
	public void OnClickBuilding6()
	{
		MonoSingleton<NetServiceMgr>.instance.guildBuildingID = 6;
		SelectBuilder();
	}
	
	/// <summary>
	/// Sets the card-select type to 1 and sorts the character inventory with the seventh sort
	/// setting. It then hands off to the UI_Guild screen and closes this popup.
	/// </summary>
	void SelectBuilder()
    {
        MonoSingleton<NetServiceMgr>.instance.guildSelecCardType = 1;
        MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(MonoSingleton<NetServiceMgr>.instance.cardSortDat[6]);
        GameObject.Find("UI_Guild").GetComponent<UI_Guild>().SetGuildHomeSelecSupport(); //건물 선택, 입력 바로 진행
        this.OnClickClose();
	}
	
	// close
	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
