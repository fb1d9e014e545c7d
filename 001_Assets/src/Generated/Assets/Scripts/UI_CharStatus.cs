/*
 * Shows the selected card's five stats and how much each one rises with a level-up. OnEnable runs
 * on each activation: it finds the character info component, caches both label arrays once, and
 * reads the card's level and id from the shared managers. It then fills the stat labels and resets
 * the bonus labels to +0. LevelUpStatus later rewrites the bonuses and relies on that setup having
 * run.
 */
using UnityEngine;

public class UI_CharStatus : MonoBehaviour
{
    public GameObject DynamicLabelObject;
	public GameObject LevelUPStatusObj;
    public UILabel NameLabel;

	private UILabel[] InfoLabels;
    private UILabel[] LvUpInfoLabels;
    private int mLevel;
    private string SelectedCharaID = string.Empty;
    private UI_CharacterInfo info;

    void OnEnable()
    {
        info = GameObject.Find("UI_CharacInfo").GetComponent<UI_CharacterInfo>();
        if (InfoLabels == null)
        {
            InfoLabels = DynamicLabelObject.GetComponentsInChildren<UILabel>();
        }
        if (LvUpInfoLabels == null)
        {
            LvUpInfoLabels = LevelUPStatusObj.GetComponentsInChildren<UILabel>();
        }
        mLevel = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level;
        SelectedCharaID = MonoSingleton<MainMenuManager>.instance.currSelecCardID;
        NameLabel.text = MonoSingleton<SysDataMgr>.instance.GetCharacName(SelectedCharaID);

		// Labels are only filled when exactly five are found; slots 0 to 4 hold attack, defence,
		// HP, avoid and critical, in child order.
		if (InfoLabels.Length == 5)
		{
            InfoLabels[0].text = MonoSingleton<SysDataMgr>.instance.GetCharacAtk(SelectedCharaID, mLevel).ToString();
            InfoLabels[1].text = MonoSingleton<SysDataMgr>.instance.GetCharacDef(SelectedCharaID, mLevel).ToString();
            InfoLabels[2].text = MonoSingleton<SysDataMgr>.instance.GetCharacHp(SelectedCharaID, mLevel).ToString();
            InfoLabels[4].text = MonoSingleton<SysDataMgr>.instance.GetCharacCritical(SelectedCharaID, mLevel).ToString();
            InfoLabels[3].text = MonoSingleton<SysDataMgr>.instance.GetCharacAvoid(SelectedCharaID, mLevel).ToString();
		}
        if (LvUpInfoLabels.Length == 5)
        {
            LvUpInfoLabels[0].text = "+0";
            LvUpInfoLabels[1].text = "+0";
            LvUpInfoLabels[2].text = "+0";
            LvUpInfoLabels[4].text = "+0";
            LvUpInfoLabels[3].text = "+0";
        }
	}

	/// <summary>
	/// Bonuses are measured from mLevel captured in OnEnable, not from Level, and the labels are
	/// indexed without a length check. Example: mLevel 5, Level 7, attack 110 at level 5 and 130 at
	/// level 7 gives +20.
	/// </summary>
	public void LevelUpStatus(int Level)
	{
        int _level = Level;
        // One extra level is added only when current experience equals the next requirement for
        // Level and the card grade's level limit is exactly Level + 1.
        if (info.currCardExp == info.GetCardNextReqExp(Level) &&
            info.GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) == Level + 1)
            _level += 1;

        LvUpInfoLabels[0].text = "+" + (MonoSingleton<SysDataMgr>.instance.GetCharacAtk(SelectedCharaID, _level) - MonoSingleton<SysDataMgr>.instance.GetCharacAtk(SelectedCharaID, mLevel)).ToString();
        LvUpInfoLabels[1].text = "+" + (MonoSingleton<SysDataMgr>.instance.GetCharacDef(SelectedCharaID, _level) - MonoSingleton<SysDataMgr>.instance.GetCharacDef(SelectedCharaID, mLevel)).ToString();
        LvUpInfoLabels[2].text = "+" + (MonoSingleton<SysDataMgr>.instance.GetCharacHp(SelectedCharaID, _level) - MonoSingleton<SysDataMgr>.instance.GetCharacHp(SelectedCharaID, mLevel)).ToString();
        LvUpInfoLabels[4].text = "+" + (MonoSingleton<SysDataMgr>.instance.GetCharacCritical(SelectedCharaID, _level) - MonoSingleton<SysDataMgr>.instance.GetCharacCritical(SelectedCharaID, mLevel)).ToString();
        LvUpInfoLabels[3].text = "+" + (MonoSingleton<SysDataMgr>.instance.GetCharacAvoid(SelectedCharaID, _level) - MonoSingleton<SysDataMgr>.instance.GetCharacAvoid(SelectedCharaID, mLevel)).ToString();
	}
}
