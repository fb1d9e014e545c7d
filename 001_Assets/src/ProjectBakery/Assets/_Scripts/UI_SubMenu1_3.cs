/*
 * Drives the reconnaissance-area map screen: it spawns a character for each area that holds a
 * card, runs a countdown label per area, and lets the player start, finish or pay to shorten a
 * run. On Start it loads the reward table from an asset bundle and rebuilds the characters of runs
 * already in progress. Clicks go through OnClickPage1, which either sends an end request or moves
 * subMenuPageNum[0] from 0 to 1 to open the area-selection popup, and OnClickPage2 or OnClickPage3
 * then confirm or cancel. Server results are not handled by callbacks. LateUpdate polls
 * NetServiceMgr.showPopupNum and currProtocol each frame and resets the flag after handling it.
 * State shared with MainMenuManager and SysDataMgr (reconSelecCharacObj, subMenuPageNum,
 * uiAllButtonLock) ties these steps together.
 */
using System;
using JsonFx.Json;
using QualaNor;
using UnityEngine;
using System.Collections;

public class UI_SubMenu1_3 : MonoBehaviour
{
    /// <summary>
    /// Passed to CameraMgr.UpdateResolution in Awake, before Start runs.
    /// </summary>
    public Camera thisCam;
    public UITexture mainBgTex;
    public GameObject characPanel;
    /// <summary>
    /// One entry per area, indexed by area number minus one. The localPosition is where that area's
    /// character stands, and the BoxCollider is switched together with the background drag.
    /// </summary>
    public Transform[] mapSetTrans;
    public GameObject uiEffPanel;
    public GameObject reconEffObj;
    public MapFliping mapFlipCompo;
    /// <summary>
    /// Per-area completion markers, using the same indexing as mapSetTrans. SetCharacActive indexes
    /// this for every area in discoverArea, so it must be at least that long.
    /// </summary>
    public GameObject[] completeObj;
    /// <summary>
    /// Minimum player level (gLv) for each area. It must be at least as long as StageIcon and cover
    /// every clickable area index.
    /// </summary>
    public int[] LimitedLevel;

    /// <summary>
    /// Indices into discoverEndRw of the card rewards that still need a card-option request. There
    /// are five slots, so at most five card rewards fit.
    /// </summary>
    private int[] mRwCardMakeIdx = new int[5];
    public UISprite[] StageIcon;
    public AudioClip successClip;

    /// <summary>
    /// Rows of the discover reward table, loaded once in Start and searched by id in SetRewardItem.
    /// </summary>
    private CSDiscoverRw[] discoverRw;

    // 각 정찰 구역별 카운트다운 코루틴을 저장할 배열
    private Coroutine[] remainTimerCoroutines;

    /// <summary>
    /// One row of the reward table. JsonFx fills the public fields by name from the JSON text.
    /// SetRewardItem reads id, Item1 to Item5 and Const1 to Const5.
    /// </summary>
    private class CSDiscoverRw
    {
        public int id;
        public int perImCost;
        public int perGold;
        public int perPoint;
        public int Item1;
        public int Item2;
        public int Item3;
        public int Item4;
        public int Item5;
        public int Const1;
        public int Const2;
        public int Const3;
        public int Const4;
        public int Const5;
    }


    // from UI_Menu3_3

    private bool setReconCharac = false;

    /// <summary>
    /// Countdown label for each area. It is shown while a run is in progress and hidden when the
    /// character walks away.
    /// </summary>
    public UILabel[] remainTimeArea;

    /// <summary>
    /// Number of valid entries in mRwCardMakeIdx. LateUpdate keeps sending card-option requests
    /// until NetServiceMgr.sendTotalCount reaches it.
    /// </summary>
    private int mRwCardOpt_MakeCnt = 0;
    /// <summary>
    /// True from the moment an end result (showPopupNum 12) is handled until all rewards are
    /// granted. While it is set, OnClickPage1 skips the end-run branch for occupied areas.
    /// </summary>
    private bool returnReconCharac = false;

    /// <summary>
    /// Pay-to-finish price. OnClickPage1 computes it before it is stored in discoverEndCash.
    /// </summary>
    private float completeCash;
    /// <summary>
    /// Map page currently shown, copied from mapFlipCompo.PageNum once a flip ends. Page 0 shows
    /// areas 0 to 4 and page 1 shows area 5 and up.
    /// </summary>
    private int currMapNumber = 0;

    private const float DiscoveryWaitTime = 0.2f;  // UI 업데이트 간격 시간
    /// <summary>
    /// Refreshes one area's label five times a second from the network clock. It stops once the
    /// time left drops below zero. Hours use TotalHours, so 25 h 3 min 7 s shows as 25:03:07 and
    /// not as days. When the loop ends it switches the character to the looping idle animation and
    /// shows the completion marker. An endTime already in the past skips the loop and finishes at
    /// once.
    /// </summary>
    private IEnumerator updateDiscoverTimer(DateTime endTime, int stageIndex)
    {
        DateTime startTime = NetServiceMgr.Instance.GetCurrUtcNow();
        TimeSpan remainingTime = endTime - startTime;

        // 남은 시간이 0보다 큰 동안 계속해서 업데이트
        while (remainingTime.TotalSeconds >= 0)
        {
            // remainTimeArea[stageIndex]는 각 항목에 대한 시간 라벨
            remainTimeArea[stageIndex].text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                              (int)remainingTime.TotalHours,
                                              remainingTime.Minutes,
                                              remainingTime.Seconds);

            yield return new WaitForSeconds(DiscoveryWaitTime);  // 0.2초 간격으로 업데이트

            // 갱신된 남은 시간 계산
            remainingTime = endTime - NetServiceMgr.Instance.GetCurrUtcNow();
        }
        
        // Reached only after the countdown ends, so the character object for this index must still
        // exist.
        SkeletonAnimation charaAnimation = MainMenuManager.Instance.reconSelecCharacObj[stageIndex].GetComponent<SkeletonAnimation>();

        charaAnimation.state.SetAnimation(0, "idle", true);
        completeObj[stageIndex].SetActive(true);
        
    }

    /// <summary>
    /// Swaps the sprite of every stage icon whose LimitedLevel is above the player's level. Icons
    /// that meet the level keep whatever sprite they already have.
    /// </summary>
    void SettingStageIcon()
    {
        for (int i = 0; i < StageIcon.Length; i++)
        {
            if (NetServiceMgr.Instance.userData.gLv < LimitedLevel[i])
            {
                StageIcon[i].spriteName = "stage_mark_02";
            }
        }
    }

    private void Awake()
    {
        CameraMgr.UpdateResolution(thisCam);
    }

    /// <summary>
    /// Start order matters. remainTimerCoroutines must exist before StartReconCharacter can store
    /// timers in it, and discoverRw is loaded before any reward lookup.
    /// </summary>
    void Start()
    {
        // 정찰 구역별 코루틴을 저장할 배열 초기화
        remainTimerCoroutines = new Coroutine[10]; // 순서별 코루틴을 배열로 저장


        MonoSingleton<SysDataMgr>.instance.onClickCheck = false;

        TextAsset mJsonText = ResourceManager.Get.LoadFromBundle<TextAsset>("NetTables.assetBundle", "sv_discover_raw.txt");
        discoverRw = JsonReader.Deserialize<CSDiscoverRw[]>(mJsonText.text);

        SetMenuBackGround();
        // Rebuilds characters for runs already in progress. mType 1 means no walk-in delay, so
        // setReconCharac is never set and every occupied area proceeds.
        for (int i = 0; i < NetServiceMgr.Instance.discoverArea.Length; i++)
        {
            if (NetServiceMgr.Instance.discoverArea[i].cardSlot > 0)
            {
                if (NetServiceMgr.Instance.CheckMyCardInvenSlot(NetServiceMgr.Instance.discoverArea[i].cardSlot))
                {
                    StartCoroutine(StartReconCharacter(NetServiceMgr.Instance.discoverArea[i].cardSlot, 1, i));
                }
            }
        }
        // Runs right after the coroutines start. Character objects not created yet, because their
        // bundle is still downloading, are skipped by SetCharacActive's null check.
        SetCharacActive();

        #region SetLevelStage
        SettingStageIcon();
        #endregion
    }

    // 정찰지역 배경 설정
    void SetMenuBackGround()
    {
        // Page 0 is the plain map, page 1 opens the area-selection popup, and page 2 changes
        // nothing.
        if (MainMenuManager.Instance.subMenuPageNum[0] == 0)
        {
            if (mainBgTex != null)
            {
                mainBgTex.mainTexture = CommonFunction.Instance.GetResourcesTexture("Texture/mapBg");
                MainMenuManager.Instance.EnableSetBottomMenu(true);
            }
        }
        else if (MainMenuManager.Instance.subMenuPageNum[0] == 1)
        {
            PopupWinManager.Instance.SetPopupMenu(POPUP_NUMBER.SELECT_RECON_AREA
                                                , POPUP_TYPE.OK
                                                , 0
                                                , 1
                                                , POPUP_REQ_LOCALE.MAIN_MENU
                                                , string.Empty
                                                , string.Empty
                                                , true);
        }
        else if (MainMenuManager.Instance.subMenuPageNum[0] == 2)
        {
        }
    }

    // 정찰지역 배경을 드래그 설정
    void EnableMapTextureDrag(bool mEnable)
    {
        // Without a background texture nothing is toggled, including the per-area colliders.
        if (mainBgTex != null)
        {
            mainBgTex.GetComponent<BoxCollider>().enabled = mEnable;
            for (int i = 0; i < mapSetTrans.Length; i++)
            {
                // Every mapSetTrans entry must carry a BoxCollider, or GetComponent returns null
                // here.
                mapSetTrans[i].GetComponent<BoxCollider>().enabled = mEnable;
            }
        }
    }

    // 카드 보상 MsgBox 눌렀을 때 (정찰 시작/종료 관련)
    public void OnClickPage1()
    {
        int selecArrNum = 0, remainMinute = 0;  // 초기화
        string endTimeStr = null;  // 초기화
        
        // Clicks count only on the plain map page with no popup open and no global button lock.
        if (MainMenuManager.Instance.subMenuPageNum[0] != 0
            || PopupWinManager.Instance.GetPopupSet())
        {
            return;
        }

        if (MonoSingleton<SysDataMgr>.instance.uiAllButtonLock)
        {
            return;
        }

        // The clicked object's name must parse as an integer. It is the area number, counted from
        // 1.
        MainMenuManager.Instance.reconSelecAreaNum = int.Parse(SysDataMgr.Instance.eventTrigCickObjName);
        NetServiceMgr.Instance.discoverSelecArea = MainMenuManager.Instance.reconSelecAreaNum;

        selecArrNum = MainMenuManager.Instance.reconSelecAreaNum - 1;
        // An occupied area whose card is still in the inventory either ends its run or offers to
        // finish early. An area whose slot card is gone, or any area while returnReconCharac is
        // set, falls through to the start flow below.
        if (NetServiceMgr.Instance.discoverArea[selecArrNum].cardSlot > 0 && !returnReconCharac)
        {
            if (NetServiceMgr.Instance.CheckMyCardInvenSlot(NetServiceMgr.Instance.discoverArea[selecArrNum].cardSlot))
            {
                // The run has finished. End type 0 asks the server to end it normally, and the UI
                // stays locked until a result flag arrives.
                if (NetServiceMgr.Instance.discoverArea[selecArrNum].endTime <= NetServiceMgr.Instance.GetCurrUtcNow())
                {
                    NetServiceMgr.Instance.discoverEndType = 0;
                    EnableMapTextureDrag(false);
                    MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
                    NetServiceMgr.Instance.SendDiscoverEnd(
                            NetServiceMgr.Instance.discoverSelecArea
                         ,  NetServiceMgr.Instance.discoverEndType);
                    // Setting 11 here matches the flag that LateUpdate's card-option branch waits
                    // for.
                    NetServiceMgr.Instance.showPopupNum = 11;
                    return;
                }

                TimeSpan mRemainTime = NetServiceMgr.Instance.discoverArea[selecArrNum].endTime - NetServiceMgr.Instance.GetCurrUtcNow();
                // Under five minutes left costs nothing. Otherwise every started minute costs 2,
                // and the total is divided by 5 and rounded up. For example, 3725 s gives 62 min
                // with 5 s over, so 63 min, then 126 / 5 = 25.2, which rounds up to 26.
                if (mRemainTime.TotalSeconds < 300)
                {
                    NetServiceMgr.Instance.discoverEndCash = 0;
                }
                else
                {
                    remainMinute = ((int)mRemainTime.TotalSeconds / 60);
                    if (((int)mRemainTime.TotalSeconds % 60) > 0)
                    {
                        remainMinute += 1;
                    }
                    completeCash = (remainMinute) * 2;
                    completeCash = Mathf.Ceil(completeCash / 5);
                    NetServiceMgr.Instance.discoverEndCash = (int)completeCash;
                }

                // End type 1 is the early end. The popup below decides whether the request goes
                // out.
                NetServiceMgr.Instance.discoverEndType = 1;

                // A free early end shows a plain confirmation. A paid one shows the end time
                // instead, formatted as yyyy/MM/dd/HH:mm after the literal prefix.
                if (NetServiceMgr.Instance.discoverEndCash == 0)
                {
                    PopupWinManager.Instance.SetPopupMenu(POPUP_NUMBER.END_DISCOVER
                                                    , POPUP_TYPE.YES_NO
                                                    , 0
                                                    , 0
                                                    , POPUP_REQ_LOCALE.MAIN_MENU
                                                    , string.Empty
                                                    , "END_DISCOVER"
                                                    , true);
                }
                else
                {
                    endTimeStr = string.Format("{0:yyyy/MM/dd/HH:mm}", NetServiceMgr.Instance.discoverArea[selecArrNum].endTime);
                    PopupWinManager.Instance.SetPopupMenu(POPUP_NUMBER.SELECT_END_TIME
                                                    , POPUP_TYPE.YES_NO
                                                    , 0
                                                    , 0
                                                    , POPUP_REQ_LOCALE.MAIN_MENU
                                                    , string.Empty
                                                    , "完了時間: " + endTimeStr
                                                    , true);
                }
                // Map drag stays off while the confirmation popup is open.
                EnableMapTextureDrag(false);
                return;
            }
        }

        // Drag is turned off before the checks, so the level and job popups return with it still
        // off.
        EnableMapTextureDrag(false);
        if (NetServiceMgr.Instance.userData.gLv < LimitedLevel[selecArrNum])
        {
            PopupWinManager.Instance.SetPopupMenu( POPUP_NUMBER.PATROL_LEVEL_LIMIT
                                                , POPUP_TYPE.TOUCH
                                                , 0
                                                , 0
                                                , POPUP_REQ_LOCALE.MAIN_MENU
                                                , LimitedLevel[selecArrNum].ToString()
                                                , "PATROL_LEVEL_LIMIT"
                                                , true);
            return;
        }

        if (!SysDataMgr.Instance.CheckCanDoJobCharacter())
        {
            PopupWinManager.Instance.SetPopupMenu(POPUP_NUMBER.CANNOT_DO_JOB
                                                , POPUP_TYPE.TOUCH
                                                , 0
                                                , 0
                                                , POPUP_REQ_LOCALE.MAIN_MENU
                                                , string.Empty
                                                , "CANNOT_DO_JOB"
                                                , true);
            return;
        }
        // Moving to page 1 makes SetMenuBackGround open the area-selection popup. OnClickPage2 or
        // OnClickPage3 later set the page back to 0.
        MainMenuManager.Instance.subMenuPageNum[0]++;
        SetMenuBackGround();
    }

    public void OnMapTextureDrag()
    {
        EnableMapTextureDrag(true);
    }

    // 카드 보상 MsgBox에서 확인 눌렀을 때
    public void OnClickPage2()
    {
        // The page is reset before the request is sent. The character appears only when LateUpdate
        // sees showPopupNum 10.
        MainMenuManager.Instance.subMenuPageNum[0] = 0;
        SetMenuBackGround();

        NetServiceMgr.Instance.SendDiscoverStart(NetServiceMgr.Instance.discoverSelecSlot, MainMenuManager.Instance.reconSelecAreaNum);
    }

    // 카드 보상 MsgBox에서 취소 눌렀을 때
    public void OnClickPage3()
    {
        // Undoes the drag lock set in OnClickPage1 and returns to the plain map without sending
        // anything.
        EnableMapTextureDrag(true);
        MainMenuManager.Instance.subMenuPageNum[0] = 0;
        SetMenuBackGround();
    }

    // MainMenu로 돌아갈 때 (x라벨 위치의 버튼)
    public void OnClickBackSubMenu()
    {
        // Leaving is blocked while a popup is open or while the selection flow is past page 0.
        if (PopupWinManager.Instance.GetPopupSet()) { return; }
        if (MainMenuManager.Instance.subMenuPageNum[0] > 0) { return; }

        // Unloads the character bundle of every occupied area. The names are built the same way
        // StartReconCharacter loads them.
        for (int iIdx = 0; iIdx < NetServiceMgr.Instance.discoverArea.Length; iIdx++)
        {
            if (NetServiceMgr.Instance.discoverArea[iIdx].cardSlot > 0)
            {
                if (NetServiceMgr.Instance.CheckMyCardInvenSlot(NetServiceMgr.Instance.discoverArea[iIdx].cardSlot))
                {
                    ResourceManager.Get.UnloadAssetBundle("Z" + NetServiceMgr.Instance.GetCardSlotCovertID(NetServiceMgr.Instance.discoverArea[iIdx].cardSlot) + ".assetBundle", true);
                }
            }
        }

        MainMenuManager.Instance.ChangeMenuState(MAIN_MENU.SUB_MENU_1_3, MAIN_MENU.COMMAND_CENTER);
        MainMenuManager.Instance.mainMenuRootObj.GetComponent<UI_MainMenu>().OnClickBackSubMenu();
        // -1 marks this screen as closed, which differs from page 0 of the open map.
        MainMenuManager.Instance.subMenuPageNum[0] = -1;
    }

    #region from UI_Menu3_3
    /// <summary>
    /// Loads and places the character of one area. mType 0 is a newly started run: its area comes
    /// from reconSelecAreaNum and it walks in over 0.8 s. Any other mType restores an existing run
    /// at mArrIdx with no delay. setReconCharac lets only one walk-in run at a time, and a second
    /// request during one is dropped.
    /// </summary>
    IEnumerator StartReconCharacter(int mSlot, byte mType, int mArrIdx)
    {
        string mRes = null;
        int mArrNum = 0;
        Vector3 mv3RandInit = Vector3.zero;
        float mDelay = 0;

        if (setReconCharac)
        {
            yield break;
        }

        if (mType == 0)
        {
            mArrNum = MainMenuManager.Instance.reconSelecAreaNum - 1;
            mDelay = 0.8f;
        }
        else
        {
            mArrNum = mArrIdx;
        }

        string mBundleName = "Z" + NetServiceMgr.Instance.GetCardSlotCovertID(mSlot) + ".assetBundle";
        // Waits until the card's bundle is downloaded before loading the prefab from it.
        yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));

        // The new object replaces the area's entry in MainMenuManager, which other methods use to
        // find the character again.
        MainMenuManager.Instance.reconSelecCharacObj[mArrNum] = NGUITools.AddChild(characPanel, ResourceManager.Get.LoadFromBundle<GameObject>(mBundleName, NetServiceMgr.Instance.GetCardSlotCovertID(mSlot).ToString()));
        SkeletonAnimation mSkelAnim = MainMenuManager.Instance.reconSelecCharacObj[mArrNum].GetComponent<SkeletonAnimation>();
        if (MainMenuManager.Instance.reconSelecCharacObj[mArrNum].GetComponent<SetRenderQueue>() == null)
        {
            MainMenuManager.Instance.reconSelecCharacObj[mArrNum].AddComponent<SetRenderQueue>();
        }
        // Scale and render queue are set on every load, whether SetRenderQueue was just added or
        // already on the prefab.
        MainMenuManager.Instance.reconSelecCharacObj[mArrNum].transform.localScale = new Vector3(9, 9, 1);
        MainMenuManager.Instance.reconSelecCharacObj[mArrNum].GetComponent<SetRenderQueue>().m_RenderQueue = 3011;
        MainMenuManager.Instance.reconSelecCharacObj[mArrNum].GetComponent<SetRenderQueue>().SetChangeShader();

        // Random start point off to one side of the map: x 730 to 750 for areas 0 to 3, x 1210 to
        // 1230 for areas 4 and up, y -380 to 220 for both. The walk-in tween starts from here.
        if (mArrNum < 4)
        {
            mv3RandInit.x = NGUITools.RandomRange(730, 750);
            mv3RandInit.y = NGUITools.RandomRange(-380, 220);
            mv3RandInit.z = 0;
        }
        else
        {
            mv3RandInit.x = NGUITools.RandomRange(1210, 1230);
            mv3RandInit.y = NGUITools.RandomRange(-380, 220);
            mv3RandInit.z = 0;
        }
        mSkelAnim.skeleton.SetColor(Color.white);
        MainMenuManager.Instance.reconSelecCharacObj[mArrNum].transform.localPosition = mv3RandInit;

        // With no delay the character is placed straight on its area point. It runs with a timer
        // if time is left, otherwise it idles. The completion marker is shown only for areas 0 to
        // 4 while map page 0 is shown.
        if (mDelay == 0)
        {
            mSkelAnim.state.TimeScale = 1.5f;
            if (NetServiceMgr.Instance.discoverArea[mArrNum].endTime > NetServiceMgr.Instance.GetCurrUtcNow())
            {
                mSkelAnim.state.SetAnimation(0, "run", true);
                remainTimeArea[mArrNum].gameObject.SetActive(true);

                // Stops any earlier timer for this area so two countdowns never write the same
                // label.
                if (remainTimerCoroutines[mArrNum] != null)
                {
                    StopCoroutine(remainTimerCoroutines[mArrNum]);
                }
                remainTimerCoroutines[mArrNum] = StartCoroutine(updateDiscoverTimer(NetServiceMgr.Instance.discoverArea[mArrNum].endTime, mArrNum));
            }
            else
            {
                mSkelAnim.state.SetAnimation(0, "idle", true);
                if (currMapNumber == 0 && mArrNum < 5)
                {
                    completeObj[mArrNum].SetActive(true);
                }
            }
            // Overrides the random start point chosen above.
            MainMenuManager.Instance.reconSelecCharacObj[mArrNum].transform.localPosition = mapSetTrans[mArrNum].localPosition;
        }
        else
        {
            // Set before the walk-in starts. StartSetPositonReconCharac clears it when the walk
            // ends.
            setReconCharac = true;

            MonoSingleton<SysDataMgr>.instance.PlayVoice(NetServiceMgr.Instance.GetCardSlotCovertID(mSlot).ToString(), "015");

            StartCoroutine(StartSetPositonReconCharac(mSkelAnim, mArrNum, mDelay));
        }

        // Restored characters of areas 5 and up start hidden because they belong to the second map
        // page. SetCharacActive shows them when that page is reached.
        if( mType == 1 && mArrNum >= 5)
            MainMenuManager.Instance.reconSelecCharacObj[mArrNum].SetActive(false);
    }

    /// <summary>
    /// Shows the characters of the current map page and hides the others. Areas 0 to 4 are visible
    /// on page 0, and areas 5 and up on page 1. A visible area also shows its completion marker if
    /// its end time has passed. Hiding clears the marker too.
    /// </summary>
    private void SetCharacActive()
    {
        for (int i = 0; i < NetServiceMgr.Instance.discoverArea.Length; i++)
        {
            if (i < 5)
            {
                if (NetServiceMgr.Instance.discoverArea[i].cardSlot > 0)
                {
                    if (NetServiceMgr.Instance.CheckMyCardInvenSlot(NetServiceMgr.Instance.discoverArea[i].cardSlot))
                    {
                        if (MainMenuManager.Instance.reconSelecCharacObj[i] != null)
                        {
                            if (currMapNumber == 1)
                            {
                                MainMenuManager.Instance.reconSelecCharacObj[i].SetActive(false);
                                completeObj[i].SetActive(false);
                            }
                            else
                            {
                                MainMenuManager.Instance.reconSelecCharacObj[i].SetActive(true);
                                if (NetServiceMgr.Instance.discoverArea[i].endTime <= NetServiceMgr.Instance.GetCurrUtcNow())
                                    completeObj[i].SetActive(true);
                            }
                        }
                    }
                }
            }
            else
            { 
                if (NetServiceMgr.Instance.discoverArea[i].cardSlot > 0)
                {
                    if (NetServiceMgr.Instance.CheckMyCardInvenSlot(NetServiceMgr.Instance.discoverArea[i].cardSlot))
                    {
                        if (MainMenuManager.Instance.reconSelecCharacObj[i] != null)
                        {
                            if (currMapNumber == 1)
                            {
                                MainMenuManager.Instance.reconSelecCharacObj[i].SetActive(true);
                                if (NetServiceMgr.Instance.discoverArea[i].endTime <= NetServiceMgr.Instance.GetCurrUtcNow())
                                    completeObj[i].SetActive(true);
                            }
                            else
                            {
                                MainMenuManager.Instance.reconSelecCharacObj[i].SetActive(false);
                                completeObj[i].SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }

    // 캐릭터 정찰 위치로 간다.
    IEnumerator StartSetPositonReconCharac(SkeletonAnimation mAnim, int mPosNum, float mDelay)
    {
        // Walks the character to its area point over mDelay seconds with map drag locked. It then
        // starts the countdown and frees drag and the walk-in lock.
        Vector3 mv3EffPos = Vector3.zero;
        Vector3 mv3ToPos = mapSetTrans[mPosNum].localPosition;

        EnableMapTextureDrag(false);

        mAnim.state.SetAnimation(0, "run", true);
        TweenPosition.Begin(mAnim.gameObject, mDelay, mv3ToPos);
        yield return new WaitForSeconds(mDelay);

        mAnim.state.TimeScale = 1.5f;
        mAnim.state.SetAnimation(0, "run", true);
        remainTimeArea[mPosNum].gameObject.SetActive(true);
        if (remainTimerCoroutines[mPosNum] != null)
        {
            StopCoroutine(remainTimerCoroutines[mPosNum]);
        }
        // The timer starts only after arrival, so the label stays still during the walk.
        remainTimerCoroutines[mPosNum] = StartCoroutine(updateDiscoverTimer(NetServiceMgr.Instance.discoverArea[mPosNum].endTime, mPosNum));

        EnableMapTextureDrag(true);
        setReconCharac = false;
    }

    // 정찰하던 캐릭터는 정찰 끝나면 보여진다.
    IEnumerator StartReconVisibleCharac(SkeletonAnimation mAnim, int mPosNum, float mDelay)
    {
        Vector3 mv3RandInit = Vector3.zero;

        if (mPosNum < 4)
        {
            mv3RandInit.x = NGUITools.RandomRange(-730, -750);
            mv3RandInit.y = NGUITools.RandomRange(-380, 220);
            mv3RandInit.z = 0;
        }
        else
        { 
            mv3RandInit.x = NGUITools.RandomRange(-1210, -1230);
            mv3RandInit.y = NGUITools.RandomRange(-380, 220);
            mv3RandInit.z = 0;
        }
        Vector3 mv3ToPos = mv3RandInit;

        // The label is hidden first, so the stopped countdown no longer shows during the exit.
        remainTimeArea[mPosNum].gameObject.SetActive(false);

        EnableMapTextureDrag(false);
        mAnim.state.TimeScale = 2.0f;
        mAnim.state.SetAnimation(0, "win", false);
        mAnim.state.AddAnimation(0, "run", true, 0f);

        yield return new WaitForSeconds(1.0f);

        TweenPosition.Begin(mAnim.gameObject, mDelay, mv3ToPos);
        yield return new WaitForSeconds(mDelay);

        EnableMapTextureDrag(true);

        // -1 and the destroyed object clear the area's record before the rewards are granted.
        MainMenuManager.Instance.reconSelecAreaCharac[mPosNum] = -1;
        Destroy(MainMenuManager.Instance.reconSelecCharacObj[mPosNum]);
        completeObj[mPosNum].SetActive(false);

        bool mGetCard = false;

        // Both counters reset so this run's card queue starts from index 0.
        NetServiceMgr.Instance.sendTotalCount = 0;
        mRwCardOpt_MakeCnt = 0;
        for (int iIdx = 0; iIdx < NetServiceMgr.Instance.discoverEndRw.Length; iIdx++)
        {
            if (NetServiceMgr.Instance.discoverEndRw[iIdx].type == 0 || NetServiceMgr.Instance.discoverEndRw[iIdx].type == 6)
            {
                continue;
            }
            else if (NetServiceMgr.Instance.discoverEndRw[iIdx].type == 1
                  && NetServiceMgr.Instance.discoverEndRw[iIdx].slot != -1)
            {
                mRwCardMakeIdx[mRwCardOpt_MakeCnt] = iIdx;
                mGetCard = true;
                mRwCardOpt_MakeCnt++;
            }
            else
            {
                NetServiceMgr.Instance.PushItemInven(
                    NetServiceMgr.Instance.discoverEndRw[iIdx].slot,
                    NetServiceMgr.Instance.discoverEndRw[iIdx].item,
                    NetServiceMgr.Instance.discoverEndRw[iIdx].cnt);
            }
        }
        // With no card rewards the run finishes here. Otherwise the first card-option request is
        // sent, and LateUpdate handles the rest of the queue one response at a time.
        if (mGetCard == false)
        {
            NGUITools.PlaySound(successClip);
            PopupWinManager.Instance.SetPopupMenu(POPUP_NUMBER.DISCOVER_END_REWARD
                                                , POPUP_TYPE.CLR
                                                , 0
                                                , 0
                                                , POPUP_REQ_LOCALE.MAIN_MENU
                                                , string.Empty
                                                , "DISCOVER_END_REWARD"
                                                , true);
            returnReconCharac = false;

            MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
            NetServiceMgr.Instance.resetCardMgr = true;
        }
        else
        {
            NetServiceMgr.Instance.SendCardOpt(NetServiceMgr.Instance.discoverEndRw[mRwCardMakeIdx[NetServiceMgr.Instance.sendTotalCount]].slot, 4, 0);
        }

        remainTimeArea[mPosNum].gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Copies the five item ids and counts of the row whose id matches into NetServiceMgr. The
    /// first match wins. With no match the arrays keep their previous values.
    /// </summary>
    public void SetRewardItem(int mID)
    {
        for(int iIdx=0; iIdx < discoverRw.Length; iIdx++)
        {
            if(discoverRw[iIdx].id == mID)
            {
                NetServiceMgr.Instance.discoverRewarItemID[0] = discoverRw[iIdx].Item1;
                NetServiceMgr.Instance.discoverRewarItemID[1] = discoverRw[iIdx].Item2;
                NetServiceMgr.Instance.discoverRewarItemID[2] = discoverRw[iIdx].Item3;
                NetServiceMgr.Instance.discoverRewarItemID[3] = discoverRw[iIdx].Item4;
                NetServiceMgr.Instance.discoverRewarItemID[4] = discoverRw[iIdx].Item5;

                NetServiceMgr.Instance.discoverRewardCnt[0] = discoverRw[iIdx].Const1;
                NetServiceMgr.Instance.discoverRewardCnt[1] = discoverRw[iIdx].Const2;
                NetServiceMgr.Instance.discoverRewardCnt[2] = discoverRw[iIdx].Const3;
                NetServiceMgr.Instance.discoverRewardCnt[3] = discoverRw[iIdx].Const4;
                NetServiceMgr.Instance.discoverRewardCnt[4] = discoverRw[iIdx].Const5;
                break;
            }
        }
    }

    /// <summary>
    /// Spawns the newly started character with a walk-in. It does nothing when no area was selected
    /// (area number 0 or below).
    /// </summary>
    private void SetStartDiscover()
    {
        if (MainMenuManager.Instance.reconSelecAreaNum > 0)
        {
            StartCoroutine(StartReconCharacter(NetServiceMgr.Instance.discoverSelecSlot, 0, -1));
        }
    }

    /// <summary>
    /// Polls shared flags instead of receiving callbacks. Only one flag branch runs per frame, and
    /// on those frames the panels are not re-aligned to the background.
    /// </summary>
    void LateUpdate()
    {
        // Visibility is refreshed only after a flip has settled on a different page.
        if(mapFlipCompo.IsFlipping == false && currMapNumber != mapFlipCompo.PageNum)
        {
            currMapNumber = mapFlipCompo.PageNum;
            SetCharacActive();
        }

        // Handles one card-option response for the reward queue. For example, card rewards at
        // indices 1 and 3 give mRwCardMakeIdx {1, 3} and a count of 2. The first response stores
        // reward 1 and sends reward 3. The second stores reward 3, the counter reaches 2, and the
        // reward popup closes the sequence.
        if (NetServiceMgr.Instance.currProtocol == "C_CARD_OPT" && NetServiceMgr.Instance.showPopupNum == 11)
        {
            // Resetting the flag keeps this branch from running again on later frames until it is
            // set anew.
            NetServiceMgr.Instance.showPopupNum = 0;

            if (NetServiceMgr.Instance.discoverEndRw[mRwCardMakeIdx[NetServiceMgr.Instance.sendTotalCount]].cnt <= 0)
            {
                NetServiceMgr.Instance.discoverEndRw[mRwCardMakeIdx[NetServiceMgr.Instance.sendTotalCount]].cnt = 1;// DB 그루핑 때문에 1로 강제 조정
            }

            NetServiceMgr.Instance.PushMyCharacInven(NetServiceMgr.Instance.discoverEndRw[mRwCardMakeIdx[NetServiceMgr.Instance.sendTotalCount]].item
                                                    , NetServiceMgr.Instance.discoverEndRw[mRwCardMakeIdx[NetServiceMgr.Instance.sendTotalCount]].slot
                                                    , NetServiceMgr.Instance.discoverEndRw[mRwCardMakeIdx[NetServiceMgr.Instance.sendTotalCount]].cnt
                                                    , 1
                                                    , 0
                                                    , NetServiceMgr.Instance.retCardOpt1
                                                    , NetServiceMgr.Instance.retCardOpt2
                                                    , NetServiceMgr.Instance.retCardOpt3);

            // The counter is raised before the comparison, so it points at the next queued reward,
            // or past the end when none are left.
            NetServiceMgr.Instance.sendTotalCount++;
            if (NetServiceMgr.Instance.sendTotalCount < mRwCardOpt_MakeCnt)
            {
                NetServiceMgr.Instance.SendCardOpt(NetServiceMgr.Instance.discoverEndRw[mRwCardMakeIdx[NetServiceMgr.Instance.sendTotalCount]].slot, 4, 0);
            }
            else
            {
                NGUITools.PlaySound(successClip);
                PopupWinManager.Instance.SetPopupMenu(POPUP_NUMBER.DISCOVER_END_REWARD
                                                    , POPUP_TYPE.CLR
                                                    , 0
                                                    , 0
                                                    , POPUP_REQ_LOCALE.MAIN_MENU
                                                    , string.Empty
                                                    , "DISCOVER_END_REWARD"
                                                    , true);
                returnReconCharac = false;

                MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
                NetServiceMgr.Instance.resetCardMgr = true;
            }
        }
        else if(NetServiceMgr.Instance.showPopupNum == 10)
        {
            SetStartDiscover();
            NetServiceMgr.Instance.resetCardMgr = true;
            NetServiceMgr.Instance.showPopupNum = 0;
        }
        else if (NetServiceMgr.Instance.showPopupNum == 12)
        {
            returnReconCharac = true;
            StartCoroutine(StartReconVisibleCharac(
                  MainMenuManager.Instance.reconSelecCharacObj[NetServiceMgr.Instance.discoverSelecArea - 1].GetComponent<SkeletonAnimation>()
                , NetServiceMgr.Instance.discoverSelecArea - 1
                , 0.8f
                ));

            NetServiceMgr.Instance.discoverArea[NetServiceMgr.Instance.discoverSelecArea - 1].cardSlot = 0;

            NetServiceMgr.Instance.showPopupNum = 0;
        }
        else if (NetServiceMgr.Instance.showPopupNum == 13)
        {
            MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
            PopupWinManager.Instance.SetPopupMenu(POPUP_NUMBER.DISCOVER_ERROR
                                                , POPUP_TYPE.TOUCH
                                                , 0
                                                , 0
                                                , POPUP_REQ_LOCALE.MAIN_MENU
                                                , string.Empty
                                                , "DISCOVER_ERROR"
                                                , true);

            NetServiceMgr.Instance.showPopupNum = 0;
        }
        else if (mainBgTex != null && mainBgTex.transform != characPanel.transform)
        {
            characPanel.transform.localPosition = mainBgTex.transform.localPosition;
            uiEffPanel.transform.localPosition = mainBgTex.transform.localPosition;
        }
    }

    /// <summary>
    /// Asks Unity to free assets that nothing references any more after this screen is gone.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }
}
