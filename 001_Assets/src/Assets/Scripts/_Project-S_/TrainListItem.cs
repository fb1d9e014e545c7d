/*
 * Shows one weekday training-dungeon button and decides whether it can be entered. Start picks the
 * day sprite, localized name and map-based button sprites from the row index, then checks the
 * first TrainingSchedule entry's isEvent flag. Outside an event only today's row is enabled;
 * during an event every row stays enabled and NetServiceMgr.IsTrainEvent is set.
 * OnClickDungeonSelect writes the chosen chapter and next stage into NetServiceMgr and sets
 * openTrainStage.
 */
using UnityEngine;

public class TrainingSchedule
{
    public int morningStart;
    public int morningEnd;
    public int noonStart;
    public int noonEnd;
    public int nightStart;
    public int nightEnd;

	/// <summary>
	/// Only the value 1 counts as event mode, and Start checks it only on the first schedule entry.
	/// </summary>
	public int isEvent;
}


public class TrainListItem : MonoBehaviour 
{
    private const int IsTrainingScheduleEvent = 1;

    int nIndexNum;
    public UISprite daySpr;
    public GameObject disableObj;
    public UISprite infoSpr;
    public UILabel nameLbl;
	public UIButton listButton;

    void Start()
    {
		int nMaptype = 0;
        nIndexNum = System.Convert.ToInt32(transform.name);
		// Map type n selects the button sprites "stage_normal_0n" and "stage_focus_0n"; the text
		// id is 97 plus the row, e.g. row 2 reads text 99.
		nMaptype = MonoSingleton<MainMenuManager>.instance.SetMap_BackGrNumber(1, nIndexNum + 1);
        daySpr.spriteName = "day of the week_0" + (nIndexNum+1);
        nameLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(97 + nIndexNum);
		listButton.normalSprite = "stage_normal_0" + nMaptype;
        listButton.hoverSprite = "stage_normal_0" + nMaptype;
        listButton.pressedSprite = "stage_focus_0" + nMaptype;
        listButton.disabledSprite = "stage_focus_0" + nMaptype;
        disableObj.SetActive(false);
        infoSpr.gameObject.SetActive(false);

		TrainingSchedule[] ts = MonoSingleton<MasterManager>.instance.TrainingScheduleData;
		
		if(ts[0].isEvent != TrainListItem.IsTrainingScheduleEvent)
		{
            if (MonoSingleton<NetServiceMgr>.instance.GetIntConvertToday() == nIndexNum)
			{
				disableObj.SetActive(false);
				infoSpr.gameObject.SetActive(false);
			}
			else
			{
				disableObj.SetActive(true);
				infoSpr.gameObject.SetActive(true);
                // Rows for other days show a lock until five stages are cleared, then a completed
                // mark.
                if (MonoSingleton<NetServiceMgr>.instance.dayTrainStageClear[nIndexNum] < 5)
                {
                    infoSpr.spriteName = "lock_icon";
                }
                else
                {
                    infoSpr.spriteName = "Completed-training";
                }
                infoSpr.MakePixelPerfect();
			}
		}
		else
		{
			MonoSingleton<NetServiceMgr>.instance.IsTrainEvent = true;
		}
    }

    public void OnClickDungeonSelect()
	{
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        Debug.LogWarning("OnClickDungeonSelect:" + MonoSingleton<NetServiceMgr>.instance.IsTrainEvent);
		// In event mode any row may be opened and its index is stored as TrainEventDayOf;
		// otherwise only today's row gets through.
		if(MonoSingleton<NetServiceMgr>.instance.IsTrainEvent == true)
		{
			MonoSingleton<NetServiceMgr>.instance.TrainEventDayOf = nIndexNum;
		}
        else if (MonoSingleton<NetServiceMgr>.instance.GetIntConvertToday() != nIndexNum)
            return;
       
        MonoSingleton<NetServiceMgr>.instance.currTrainChapter = nIndexNum + 1;
        // The next stage is the cleared count plus one, capped at 5: with 2 cleared, stage 3
        // opens; with 5 cleared, it stays at 5.
        MonoSingleton<NetServiceMgr>.instance.openTrainStageNum = MonoSingleton<NetServiceMgr>.instance.dayTrainStageClear[nIndexNum] + 1;
        if (MonoSingleton<NetServiceMgr>.instance.openTrainStageNum > 5)
        {
            MonoSingleton<NetServiceMgr>.instance.openTrainStageNum = 5;
        }
        MonoSingleton<NetServiceMgr>.instance.openTrainStage = true;
    }
}
