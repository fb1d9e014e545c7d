/*
 * Shows the patrol popup for the area picked in the main menu: Start loads the discover table from
 * an asset bundle, then fills the time, location text and two rows of reward icons from the entry
 * whose area matches. Duration and reward ids are stored on the NetServiceMgr singleton. The
 * buttons then either open the character-selection popup or clear the reward ids and return to the
 * submenu page.
 */
using UnityEngine;

public class PopupPatrol : MonoBehaviour
{
	/// <summary>
	/// One row of the JSON discover table; only area, hour, rwNid and rwRid are read here.
	/// </summary>
	private class CSDiscoverEnter
	{
		public int area;
		public int lvNum;
		public int hour;
		public int rwNid;
		public int rwRid;
		public int rChance;
		public int charPlus;
	}
	
	#region field
	/// <summary>
	/// Filled once in Start and then searched linearly by area in GetDisCoverTime and SetReward.
	/// </summary>
	private CSDiscoverEnter[] discoverEnter;
	
	public UILabel TimeLabel;
	public UILabel LocationName;
	public UILabel LocationDesc;
	
	public UISprite[]	ItemIconSpriteN;
	public UISprite[]	ItemIconSpriteH;
	public UILabel[] ItemCountN;
	public UILabel[] ItemCountH;
	#endregion
	
	#region ToolTip
	public GameObject ToolTip;
	public UILabel ToolTipLabel;
	#endregion
	
	#region Monobehaviour functions
	void Start()
	{
		string[] location_name_text = {"深き森", "古の城", "巨大要塞", "地中海の町", "灼熱の砂漠", "港町", "凍てつく雪原", "名高き砦", "大陸鉄道", "廃墟の街"};
		string[] location_desc_text = {"500mほどの丘陵が続く森林地帯。かつては森林や湿地が障害となったため、あまり大きな争いは起こらなかった。", "その昔あるスペイン人移民が、自らの夢を叶えるために建造したという城。古代遺跡風の意匠が目にした者の脳裏に焼きつく。", "第一次世界大戦に辛勝したフランスが、消耗戦を恐れ防衛重視の戦術に傾倒し、ドイツとの国境付近に設けた要塞。", "首都がそのまま全領土となっている、いわゆるミニ国家のひとつ。領土をフランスと地中海に囲まれ、平地が極端に少ない。", "アフリカ大陸北部に位置する、世界最大級の砂漠。かつては戦争と条約締結により欧米列強によって領土が分割されていた。", "古代大王の名を冠する一大商業都市。歴史的経緯から多くの文化的要素を合わせ持つ、北アフリカ有数の世界都市。", "苛酷な環境の中で、白い服装やスキーなどの特殊兵装を施した部隊による新戦術が生み出されたという雪国の大雪原。", "未だ謎多き建立の歴史は、1000年以上も昔に遡るという歴史的価値の高い砦。かつて占有者の本拠地とされた歴史がある。", "路線総延長にしてロシア連邦内鉄道路線の99%を占め、一年におよそ13億の人間を輸送する主要交通網。", "かつての熾烈な攻防戦により瓦礫の山と化した街。開戦前にいた60万の民は、終戦時点で1万人を切るまでになっていたという。"};
		
		TextAsset tempfd = QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<TextAsset>("NetTables.assetBundle", "sv_discover_enter.txt", false);
		// Field names must match the JSON keys, because the reader fills these public fields by
		// name.
		discoverEnter = JsonFx.Json.JsonReader.Deserialize<CSDiscoverEnter[]>(tempfd.text);
		
		// Stored on the singleton as well as shown, so later popups can read the chosen duration;
		// it is 0 if the table has no row for the area.
		MonoSingleton<NetServiceMgr>.instance.discoverSelecTime   = GetDisCoverTime();
		
		TimeLabel.text = " " + MonoSingleton<NetServiceMgr>.instance.discoverSelecTime + "時間";
	
		// Fresh five-slot arrays are made before SetReward runs, because its loops index slots 0
		// to 4 of both.
		MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID = new int[5];
		MonoSingleton<NetServiceMgr>.instance.discoverRewardCnt = new int[5];
		
		// Area numbers start at 1, so area 1 maps to the first of the ten texts; any area outside
		// 1 to 10 throws here.
		LocationName.text = location_name_text[MonoSingleton<MainMenuManager>.instance.reconSelecAreaNum-1];
		LocationDesc.text = location_desc_text[MonoSingleton<MainMenuManager>.instance.reconSelecAreaNum-1];
		
		SetReward(0);
	}
	#endregion
	
	#region network template
	/// <summary>
	/// Returns the hour of the first row whose area matches the selected area, or 0 when none does.
	/// </summary>
	private int GetDisCoverTime()
	{
		int i;
		int result = 0;
		for(i=0; i<discoverEnter.Length; i++)
		{
			if(discoverEnter[i].area == MonoSingleton<MainMenuManager>.instance.reconSelecAreaNum)
			{
				result = discoverEnter[i].hour;
				break;
			}
		}
		return result;
	}
	#endregion
	
	/// <summary>
	/// Both rows come from the first matching table row: rwNid fills the N icons and rwRid the H
	/// icons. Each row is filled from the shared reward arrays that SetRewardItem leaves behind.
	/// </summary>
	void SetReward(int mType)
	{
		int i;
		int pveRN = 0, pvpRN = 0;
		for(i=0; i<discoverEnter.Length; i++)
		{
			if(discoverEnter[i].area == MonoSingleton<MainMenuManager>.instance.reconSelecAreaNum)
			{
				pveRN = discoverEnter[i].rwNid;
				pvpRN = discoverEnter[i].rwRid;
				break;
			}
		}
			
		// The loop below reads discoverRewarItemID right after this call, so the ids it leaves are
		// what the N row shows.
		GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().SetRewardItem(pveRN);
		
		for(i=0; i<5; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] > 0)
			{
				// Ids strictly between 100000 and 200000 get icon type 1; any other id asks
				// SysDataMgr for its type.
				if(MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] > 100000 && MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] < 200000)
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(ItemIconSpriteN[i], 1, MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i]);
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(ItemIconSpriteN[i], MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i]), MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i]);
				}
				
				// Only these two ids show a count label; other icons keep their count hidden.
				if(MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] == 600001 || MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] == 600003)
				{
					ItemCountN[i].gameObject.SetActive(true);
					ItemCountN[i].text = MonoSingleton<NetServiceMgr>.instance.discoverRewardCnt[i].ToString();
				}
			}
			else
			{
				// Slots with id 0 or less hide their icon, so fewer than five rewards leave
				// trailing gaps.
				ItemIconSpriteN[i].gameObject.SetActive(false);
			}
		}
		
		// This call fills the same shared arrays again, so the N row must already be drawn before
		// it runs.
		GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().SetRewardItem(pvpRN);
		
		for(i=0; i<5; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] > 0)
			{
				if(MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] > 100000 && MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] < 200000)
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(ItemIconSpriteH[i], 1, MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i]);
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(ItemIconSpriteH[i], MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i]), MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i]);
				}
					
				if(MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] == 600001 || MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID[i] == 600003)
				{
					ItemCountH[i].gameObject.SetActive(true);
					ItemCountH[i].text = MonoSingleton<NetServiceMgr>.instance.discoverRewardCnt[i].ToString();
				}
			}
			else
			{
				ItemIconSpriteH[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void ClickStartPatrol()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		// Clears the current popup number first, then opens the character-selection popup.
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SELECT_RECON_CHARACTER, POPUP_TYPE.OK, 0, 1, POPUP_REQ_LOCALE.MAIN_MENU);
	}
	
	public void ClickCancel()
	{
		// Nulling the ids makes a later SetReward fail unless Start runs again and recreates the
		// arrays.
		MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID = null;
		
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		
		GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnClickPage3();
	}
	
	
#region Item Info hover func
	public void showItemInfo(UISprite go)
	{
		// The gold icon's sprite name is not a number, so it returns before int.Parse would throw.
		if(go.spriteName == "icon_gold") return;
	
		int itemid  = int.Parse(go.spriteName);
		
		ToolTip.SetActive(true);
	
		// Ids below 200000 open the card detail popup instead of the tooltip; the tooltip is
		// hidden again first.
		if(itemid < 200000)
		{
			ToolTip.SetActive(false);
			
			MonoSingleton<PopupWinManager>.instance.popupDirectCardFull = true;
			MonoSingleton<NetServiceMgr>.instance.SetCardFullTotalInfo(itemid,1,1);
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
			return;	
		}
		else
		{
			ToolTipLabel.text = MonoSingleton<SysDataMgr>.instance.GetItemName(itemid) + "\n" + MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(itemid);
		}
	}
	
	public void CloseToolTip()
	{
		ToolTip.SetActive(false);
	}
#endregion
}
