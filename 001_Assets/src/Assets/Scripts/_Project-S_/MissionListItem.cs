/*
 * Fills one row of a mission list from shared server data and mission tables. It uses
 * daily-mission data when MainMenuManager's first sub-page value is 0 and basic-mission data when
 * it is 1. The row index comes from the GameObject's name, read in Start and again every
 * LateUpdate, so renaming the object retargets the row. InitContext sets the description, reward
 * labels and icons, then compares currCount with MaxCount to choose between the complete button
 * and the gift-info button and to size the progress gauge. OnClickComplete uses the same index to
 * send the matching clear or reward request to NetServiceMgr.
 */
using UnityEngine;

public class MissionListItem : MonoBehaviour {

    /// <summary>
    /// Row index parsed from the object's name; it indexes the server lists dayMisson and
    /// basicMission, not the mission table.
    /// </summary>
    int nIndexNum;
    /// <summary>
    /// Table row found for the daily mission's id; it is only assigned on the daily page, so on the
    /// basic page it keeps its last value.
    /// </summary>
    public int nIndexDBNum;

    public UILabel infoLbl;
    public UILabel[] expLbls;
    public UILabel[] pointLbls;
    public UILabel[] goldLbls;
    public UISprite[] rwdSprs;
    public UISprite cntGageSpr;
    public GameObject lockObj;

	/// <summary>
	/// Progress pair compared by InitContext and IsCompleted; the basic-page locked branch returns
	/// without touching either, so they keep their earlier values there.
	/// </summary>
	public int currCount;
	public int MaxCount;
    public GameObject CompleteBtn;
    public GameObject GiftInfoObjBtn;

    public Color DOutLineColor;
    public Color BOutLineColor;

    void Start ()
    {
        // int.Parse throws if the name is not a plain integer, so list entries must be named by
        // their row number.
        nIndexNum = int.Parse(((Object)gameObject).name);
        InitContext();
    }

    void InitContext()
    {
        // Any other page value skips both branches and only reruns the final count comparison with
        // the stored currCount and MaxCount.
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0) {
            int nId = MonoSingleton<NetServiceMgr>.instance.dayMisson[nIndexNum].id;
            nIndexDBNum = MonoSingleton<SysDataMgr>.instance.SearchDailyMissionDBIndex(nId);
            infoLbl.text = MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].desc;

            foreach (UILabel btn in expLbls)
            {
                btn.text = MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].exp.ToString();
            }
            foreach (UILabel btn in pointLbls)
            {
                btn.text = MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].pt.ToString();
            }
            foreach (UILabel btn in goldLbls)
            {
                btn.text = MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].gold.ToString();
            }

			MaxCount = MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].collect;

            // Slots 0 to 2 map to the table's type1/rwd1 through type3/rwd3 pairs; any further
            // sprite slots are blanked.
            for (int n = 0; n < rwdSprs.Length; n++)
            {
                switch (n)
                {
                    case 0:
                        MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(rwdSprs[n], MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].type1, MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].rwd1);
                        break;
                    case 1:
                        MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(rwdSprs[n], MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].type2, MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].rwd2);
                        break;
                    case 2:
                        MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(rwdSprs[n], MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].type3, MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].rwd3);
                        break;
                    default:
                        rwdSprs[n].spriteName = string.Empty;
                        break;
                }
            }

            cntGageSpr.spriteName = "mission_progress_Bar";
			// Reassigning the description right before the count suffix is appended keeps the "
			// (x/y)" text from stacking when InitContext runs again for the same row.
			infoLbl.text = MonoSingleton<SysDataMgr>.instance.DailyMission[nIndexDBNum].desc;
            infoLbl.effectColor = DOutLineColor;

			if(MonoSingleton<NetServiceMgr>.instance.dayMisson != null)
			{
				if(MonoSingleton<NetServiceMgr>.instance.dayMisson[nIndexNum].count != currCount)
				{
					currCount = MonoSingleton<NetServiceMgr>.instance.dayMisson[nIndexNum].count;
				}
			}

            // A today value of 1 draws the row locked, with a full gauge and no reward icons, and
            // returns before the count comparison, so the complete button stays hidden.
            if (MonoSingleton<NetServiceMgr>.instance.dayMisson[nIndexNum].today == 1)
            {
                cntGageSpr.fillAmount = 1;
                lockObj.SetActive(true);
                CompleteBtn.SetActive(false);
                GiftInfoObjBtn.SetActive(true);

                for (int n = 0; n < rwdSprs.Length; n++)
                {
                    rwdSprs[n].spriteName = string.Empty;
                }
                return;
            }
            else
            {
                lockObj.SetActive(false);
            }
        }
        else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
        {
            // A curid of -1, or one the basic table does not contain, shows the locked state; the
            // id is written back as -1 into NetServiceMgr's shared list, so later reads see -1
            // too.
            if (MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid == -1 || MonoSingleton<SysDataMgr>.instance.IsThereBasicMissionID(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid) == false)
            {
                MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid = -1;
                cntGageSpr.spriteName = "mission_progress_Bar02";
                lockObj.SetActive(true);
                CompleteBtn.SetActive(false);
                GiftInfoObjBtn.SetActive(false);
                cntGageSpr.fillAmount = 1;

                // Locked rows take their text from table entry 9 + index * 10, e.g. row 2 reads
                // BasicMission[29], so the table must hold that many entries.
                infoLbl.text = MonoSingleton<SysDataMgr>.instance.BasicMission[9 + nIndexNum * 10].desc;
                infoLbl.effectColor = BOutLineColor;

                for (int n = 0; n < rwdSprs.Length; n++)
                {
                    rwdSprs[n].spriteName = string.Empty;
                }
                return;
            }
            else
            {
                infoLbl.text = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Desc(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid);
                infoLbl.effectColor = BOutLineColor;

                foreach (UILabel btn in expLbls)
                {
                    btn.text = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Exp(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid).ToString();
                }
                foreach (UILabel btn in pointLbls)
                {
					btn.text = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Point(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid).ToString();
                }
                foreach (UILabel btn in goldLbls)
                {
					btn.text = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Gold(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid).ToString();
                }

                for (int n = 0; n < rwdSprs.Length; n++)
                {
                    switch (n)
                    {
                        case 0:
							// Basic rewards store only an item id; the icon's item type is looked
							// up from it with GetItemType.
							int nType = MonoSingleton<SysDataMgr>.instance.GetBasicMission_rwd1(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid);
							MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(rwdSprs[n], MonoSingleton<SysDataMgr>.instance.GetItemType(nType), nType);
                            break;
                        case 1:
							nType = MonoSingleton<SysDataMgr>.instance.GetBasicMission_rwd2(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid);
							MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(rwdSprs[n], MonoSingleton<SysDataMgr>.instance.GetItemType(nType), nType);
                            break;
                        case 2:
							nType = MonoSingleton<SysDataMgr>.instance.GetBasicMission_rwd3(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid);
							MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(rwdSprs[n], MonoSingleton<SysDataMgr>.instance.GetItemType(nType), nType);
                            break;
                        default:
                            rwdSprs[n].spriteName = string.Empty;
                            break;
                    }
                }
                // Steps with seq 4 or 8 need a single completion, whatever the table's collect
                // value is.
                if (MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].seq == 4 || MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].seq == 8)
                {
                    MaxCount = 1;
                }
                else
                {
    				MaxCount = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Collect(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid);
                }

                cntGageSpr.spriteName = "mission_progress_Bar02";
                infoLbl.text = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Desc(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid);

                // For seq 5 and 7, progress comes straight from the server's collect count; other
                // steps compute it through CheckCurrSpecialMission_Count against the table target.
                if (MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].seq == 5 || MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].seq == 7)
                {
                    currCount = MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].collect;
                }
                else
                {
                    currCount = MonoSingleton<SysDataMgr>.instance.CheckCurrSpecialMission_Count(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid, MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].seq, MonoSingleton<SysDataMgr>.instance.GetBasicMission_Collect(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].curid), false);
                }
                
            }
        }

		// When the target is reached, the complete button shows and the gauge is set to
		// MaxCount/MaxCount (full for a non-zero target). Otherwise the gauge is the fraction
		// done, e.g. 3 of 10 gives 0.3, and the text gains " (3/10)".
		if (currCount >= MaxCount) {
			CompleteBtn.SetActive(true);
            GiftInfoObjBtn.SetActive(false);
			cntGageSpr.fillAmount = (float)MaxCount / (float)MaxCount;
		} else {
			CompleteBtn.SetActive(false);
            GiftInfoObjBtn.SetActive(true);
			cntGageSpr.fillAmount = (float)currCount / (float)MaxCount;
			
            if (currCount != 0)
            {
                infoLbl.text += " (" + currCount.ToString() + "/" + MaxCount.ToString() + ")";
            }
            else
            {
                infoLbl.text += " (0/" + MaxCount.ToString() + ")";
            }
		}
    }

	/// <summary>
	/// Same test as the end of InitContext, so the result matches whether the complete button was
	/// shown at the last refresh.
	/// </summary>
	public bool IsCompleted()
	{
		if (currCount >= MaxCount) {
			return true;
		} else {
			return false;
		}
	}

	public void OnClickComplete()
	{
		// Clicks are ignored while a popup is open or while showPopupNum is 1000 or higher.
		if( MonoSingleton<PopupWinManager>.instance.GetPopupSet() )
			return;

        if (MonoSingleton<NetServiceMgr>.instance.showPopupNum >= 1000)
			return;

		// The clicked row index is stored in NetServiceMgr before any request is sent.
		MonoSingleton<NetServiceMgr>.instance.listItemSelecIdx = nIndexNum;
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
		{
			int iDay = (int)System.DateTime.Now.DayOfWeek;		//0~6 == sun~sat
			// The daily claim is sent only when today is 0 or equals the current local weekday
			// number.
			if(MonoSingleton<NetServiceMgr>.instance.dayMisson[nIndexNum].today == 0 || MonoSingleton<NetServiceMgr>.instance.dayMisson[nIndexNum].today == iDay)
			{
				MonoSingleton<NetServiceMgr>.instance.SendGetDay_QuestClear(MonoSingleton<NetServiceMgr>.instance.dayMisson[nIndexNum].id);
			}
		}
		else
		{
            // Basic missions are claimed by their seq step, and showPopupNum is reset to 0 after
            // sending.
            MonoSingleton<NetServiceMgr>.instance.SendReward_QuestClear(MonoSingleton<NetServiceMgr>.instance.basicMission[nIndexNum].seq);
            MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
		}
	}

    void LateUpdate()
    {
        // Re-reading the name each frame lets a renamed object point at a new row; Convert.ToInt32
        // throws on a non-numeric name, just as int.Parse does.
        nIndexNum = System.Convert.ToInt32(transform.name);

        // The per-index flag in MainMenuManager requests one refresh; clearing it afterwards stops
        // InitContext from running every frame.
        if (MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum])
        {
            InitContext();
            MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
        }
    }
}
