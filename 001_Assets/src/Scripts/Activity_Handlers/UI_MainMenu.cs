/*
 * Runs the main menu scene's hub screen. Start loads the gacha machine table and picks the first
 * tab from the previous scene, the tutorial phase and the battle mode. It then loads the
 * commander's Spine skeleton from an asset bundle and starts that commander's music and lobby
 * texture. The bottom-tab methods (GoCommander, GoGameScene, Goforeplay, GoGetcha, GoPlan) all
 * funnel into SetBottomMenu, which asks MainMenuManager to change menu state and swaps the visible
 * UI. Sub-menu clicks mostly send a request to NetServiceMgr. LateUpdate polls NetServiceMgr's
 * currProtocol and showPopupNum every frame to react to each reply, chains the claim-all mission
 * rewards, and handles the back key. CurrTabNum, menuState, prevSubMenu1 and
 * MainMenuManager.subMenuPageNum[0] together record where the user is, and most back paths branch
 * on them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using QualaNor;
using QualaNor.TemplatePattern;

public class UI_MainMenu : MonoBehaviour
{
    /// <summary>
    /// Animation selectors for PlayCommandCharacAnim. Each maps to one Spine animation name on
    /// track 0: idle, touch, leave, login and return.
    /// </summary>
    private const int COMMANDER_IDLE = 0;
    private const int COMMANDER_TOUCH = 1;
    private const int COMMANDER_LEAVE = 2;
    private const int COMMANDER_LOGIN = 3;
    private const int COMMANDER_MENUCOME = 4;

    /// <summary>
    /// Machine number compared with GetGachaMachineNum(6) in StartGetCharacter10. When they match,
    /// the ten-pull cash threshold depends on NetServiceMgr.stepUpNumber instead of the usual 3000.
    /// </summary>
    const int stepUpGachaNumber = 16;

    /// <summary>
    /// loadBanners downloads this bundle, and bannerSetting then loads banner textures out of it,
    /// so the download must finish first.
    /// </summary>
    public const string gachaBannerBundleName = "GachaBanner.assetBundle";

    /// <summary>
    /// Filled in Start from the sv_gacha_mgr JSON table. StartGetCharacter and StartGetCharacter10
    /// index it by currSelectIndex2 to choose the machine for indices 0 to 4. Index 5 reads the
    /// event machine from NetServiceMgr instead.
    /// </summary>
    private CSGachaMgr[] gachaMgr;
    /// <summary>
    /// Indices used here: 0 is the mission list page, 3, 4 and 5 are the personnel pages (main,
    /// aide choice, costume choice), and 6 is closed on back from the command center.
    /// </summary>
    public GameObject[] menuPageObj;
    public GameObject commCharacObj;
    /// <summary>
    /// Index into NetServiceMgr.avataInven for the aide being previewed. The arrow handlers wrap it
    /// within 0 to avantInvenCount-1, and 0 is the resting value outside the aide page.
    /// </summary>
    [HideInInspector] public int selectAideCharacNum;
    /// <summary>
    /// Costume offset added to commanderBasicId to form an avatar id, for example 701000 + 1 =
    /// 701001. SetCommandCharacObj also puts it into the bundle name at call time, so callers set
    /// it before calling.
    /// </summary>
    [HideInInspector] public int selectAideCostumeNum;
    [HideInInspector] public int selectAideDragNum;

    /// <summary>
    /// lobbyObj is the zoomed lobby view toggled by ChangeZoomMainMenu. SetCommandBackGr replaces
    /// the texture of lobbyMat[0], and SetLobbyMaterials assigns one of lobbyMat to lobbyMesh.
    /// </summary>
    public GameObject lobbyObj;
    public MeshRenderer lobbyMesh;
    public Material[] lobbyMat;

    public GameObject characInfoRoot;
    public GameObject topMenuRoot;
    public GameObject bottomMenuRoot;
    /// <summary>
    /// Element 0 is moved between y 233 and 365 by the zoom toggle. Elements 1 to 4 are hidden
    /// while zoomed.
    /// </summary>
    public GameObject[] topMenuBtn;
    /// <summary>
    /// One root per bottom tab, indexed 0 to 4 by SetSubRightMenu. Element 0 belongs to the command
    /// center and is also hidden by the mission and personnel pages.
    /// </summary>
    public GameObject[] rightSubMenuRoot;
    public GameObject backSubMenuRoot;

    AudioClip mainBgmClip;
    /// <summary>
    /// Current bottom tab, 0 to 4. Each Go* method returns early when it already equals its own
    /// tab, so repeated clicks do nothing.
    /// </summary>
    [HideInInspector] public int CurrTabNum;
    [Range(0, 1)]public float volume = 1f;
    [Range(0, 2)]public float pitch = 1f;
    /// <summary>
    /// audioRotate counts commander touches from 0 to 9 to pick the next voice line. audioPlaying
    /// blocks new touches until the touch animation's duration has passed, and SetBottomMenu clears
    /// it.
    /// </summary>
    private int audioRotate;
    private bool audioPlaying;

    /// <summary>
    /// Element 0 is the touch area in the normal lobby and element 1 is the touch area in the
    /// zoomed lobby. The zoom toggle and ReturnLobby swap which one is active.
    /// </summary>
    public GameObject[] characTouchBox;

    /// <summary>
    /// listPanel[0] holds the mission list built by SetInvenList.
    /// </summary>
    public GameObject[] listPanel;

    /// <summary>
    /// prevSubMenu1 records the last command-center sub-menu opened: 5 missions, 6 training, 7
    /// patrol, 8 personnel, 23 shop, 24 mail, 25 gift, 26 guild, 27 options, and -1 none. menuState
    /// mirrors the active tab for OnClickBackSubMenu.
    /// </summary>
    public int prevMenuState;
    [HideInInspector] public int prevSubMenu1;
    public int menuState;

    /// <summary>
    /// When true, the next LateUpdate starts StartSetMainCard and clears the flag.
    /// </summary>
    public bool isRestartMenu3;

    /// <summary>
    /// Handle of the pending ten-second leave timer. PlayCommandCharacAnim stops and restarts it on
    /// every animation change, so only one timer runs at a time.
    /// </summary>
    private Coroutine comAnimCorou;
    private SkeletonAnimation comCharacAnim;

    /// <summary>
    /// Spawn positions per commander index 0 to 2. SetCommandCharacObj picks v3ComCharacPos when
    /// the sixth digit of the avatar id is "0" and v3ComCharacPos1 otherwise.
    /// </summary>
    private Vector3[] v3ComCharacPos;
    private Vector3[] v3ComCharacPos1;

    /// <summary>
    /// True from the bundle request in SetCommandCharacObj until its download callback runs. The
    /// touch, arrow and costume handlers ignore input while it is set, so a second load cannot
    /// start on top of a pending one.
    /// </summary>
    bool isLoadingCommander = false;
    /// <summary>
    /// Base avatar id of the current commander, one of 701000, 702000 or 703000. Costume ids are
    /// this plus selectAideCostumeNum.
    /// </summary>
    private int commanderBasicId;

    public GameObject commCharacRoot;
    public GameObject commCharacEff;

    public GameObject newMailMark;
    public GameObject newGiftMark;
    public GameObject newDiscoverMark;

    /// <summary>
    /// Set true when the banner opens the gacha tab. Nothing in this class resets it.
    /// </summary>
    [HideInInspector]
    public bool ClickedBanner;
    public GameObject BannerObj;

    /// <summary>
    /// First object tagged "manager" that carries a ListTypeStatus, found in Start. OnClickMail and
    /// OnClickPresent use it to set the list type.
    /// </summary>
    private GameObject objListCtrl;

    /// <summary>
    /// Element 0 covers the patrol button and element 1 covers the guild button. UpdateContentsDat
    /// hides each once its content is open and never shows them again.
    /// </summary>
    public GameObject[] BlindBtnObj;

    bool comCharacTouched;

    /// <summary>
    /// The six command-center buttons that SetBottomMenu(0) slides in one after another.
    /// </summary>
    public GameObject[] mainMenuBtnObj;

    /// <summary>
    /// Non-null while StartSetMainCard is running. Goforeplay refuses to start another card setup
    /// until the coroutine clears it.
    /// </summary>
    private Coroutine setUI_CardCorou;

    public UISprite[] tabBtnSpr1;
    public UIScrollBar scrollBar1;
    /// <summary>
    /// When true, the next SetInvenList destroys and rebuilds the mission list. Closing the list or
    /// switching tabs sets it true again.
    /// </summary>
    bool initList1 = true;

    public UIButton changeCostumeBtn;
    public UIButton changeCostumeBtn2;

    public UITexture CommanderNameTexture;

    public GameObject aideSelecSlotObj;
    public GameObject aideCostumeSlotObj;

    /***************************************************
     *  이벤트 미션 관련
     * *************************************************/
    [HideInInspector]
    public int beforeLevel;
    /// <summary>
    /// Running totals of points and gold gathered while claim-all walks its queue. LateUpdate's
    /// isUpdateContents check waits until both, and DMissionItems, are empty before unlocking
    /// content.
    /// </summary>
    [HideInInspector]
    public int AllPoint;
    [HideInInspector]
    public int AllGold;
    /// <summary>
    /// Claim-all queue. For daily missions it holds dayMisson indices from SearchDailyMissionIndex
    /// and is consumed from the front. For basic missions it holds seq values, read at position
    /// BMissionCnt and cleared when done.
    /// </summary>
    [HideInInspector]
    public List<int> DMissionList = new List<int>();
    /// <summary>
    /// Parallel lists filled while claiming: DMissionItems gets each non-zero reward item id, and
    /// MissionCnt gets its count at the same position.
    /// </summary>
    [HideInInspector]
    public List<int> DMissionItems = new List<int>();
    /// <summary>
    /// Basic-mission curid values queued alongside DMissionList, position for position. Reward
    /// lookups read them at BMissionCnt.
    /// </summary>
    [HideInInspector]
    public List<int> BMissionIDs = new List<int>();
    [HideInInspector]
    public List<int> MissionCnt = new List<int>();
    /// <summary>
    /// Cursor into DMissionList and BMissionIDs for the basic-mission claim chain. It is reset to 0
    /// whenever a new chain starts.
    /// </summary>
    [HideInInspector]
    public int BMissionCnt;

    /// <summary>
    /// ExMark[0] is the mission badge, driven by CheckNewInfo and the quest-state replies in
    /// LateUpdate.
    /// </summary>
    public GameObject[] ExMark;

    void Awake()
    {
        // Awake runs before Start, so the saved content-unlock flags are loaded before
        // UpdateContentsDat reads isPatrolOpen and isGuildOpen.
        MonoSingleton<MainMenuManager>.instance.LoadContentsState();
        UpdateContentsDat();
    }

    public void UpdateContentsDat()
    {
        // Only hides the blinds. A locked content leaves its blind in place, and an already hidden
        // blind stays hidden.
        if (MonoSingleton<MainMenuManager>.instance.isPatrolOpen())
        {
            BlindBtnObj[0].SetActive(false);
        }
        if (MonoSingleton<MainMenuManager>.instance.isGuildOpen())
        {
            BlindBtnObj[1].SetActive(false);
        }
    }

    IEnumerator Start()
    {
        // Start is a coroutine. Everything up to the banner wait runs in the first frame, and the
        // rest runs once the banner bundle has downloaded.
        TextAsset txtData = ResourceManager.Get.LoadFromBundle<TextAsset>("NetTables.assetBundle", "sv_gacha_mgr.txt");
        gachaMgr = JsonReader.Deserialize<CSGachaMgr[]>(txtData.text);
        

        isRestartMenu3 = false;

        comCharacTouched = false;

        // selectAideCostumeNum is set to 0 here and then recomputed from the current avatar
        // further down, before any commander load reads it.
        selectAideCostumeNum = selectAideDragNum = selectAideCharacNum = 0;

        CurrTabNum = 0;

        audioRotate = 0;
        audioPlaying = false;

        // -1 in prevSubMenu1 means no sub-menu was open. GoCommander and the back paths test it
        // against 8 and 5.
        prevMenuState = -1;
        prevSubMenu1 = -1;
        menuState = 0;

        // Scans every "manager"-tagged object and keeps the first with a ListTypeStatus. If none
        // has one, objListCtrl stays null.
        GameObject[] tmpObj = GameObject.FindGameObjectsWithTag("manager");
        for (int i = 0; i < tmpObj.Length; i++)
        {
            if (tmpObj[i].GetComponent<ListTypeStatus>() != null)
            {
                objListCtrl = tmpObj[i];
                break;
            }
        }

        // IsTutorialSkip resets phaseEnd here. The flag itself is cleared only after the banners
        // load, when the tutorial notice popup is shown.
        if (MonoSingleton<SysDataMgr>.instance.IsTutorialSkip)
        {
            MonoSingleton<SysDataMgr>.instance.phaseEnd = false;
        }
        // 튜토리얼 확인
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
        {
            MonoSingleton<TutorialMgr>.instance.StartTutorial();
        }

        // checkTouchDelay is set before any tab is opened below.
        MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;

        // The commander stays hidden during the tutorial until SetCommanderView or a tab change
        // turns it on.
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
        {
            commCharacRoot.SetActive(false);
            commCharacEff.SetActive(false);
        }

        // getCommanderType's enum value is compared with the raw integers 1 and 2. The match picks
        // the base id: 1 gives 701000, 2 gives 703000, and anything else gives 702000.
        if (getCommanderType() == 1)
        {
            commanderBasicId = 701000;
        }
        else if (getCommanderType() == 2)
        {
            commanderBasicId = 703000;
        }
        else
        {
            commanderBasicId = 702000;
        }

        // Costume offset from the current avatar. For example, avatar 703001 with base 703000
        // gives 1. SetCommandCharacObj reads it to build the bundle name.
        selectAideCostumeNum = Mathf.Abs(MonoSingleton<NetServiceMgr>.instance.currAvataID - commanderBasicId);

        // Three slots per table, one per commander index returned by the id brackets in
        // SetCommandCharacObj.
        v3ComCharacPos = new Vector3[3];
        v3ComCharacPos[0] = new Vector3(-10f, -1f, 0);
        v3ComCharacPos[1] = new Vector3(-9.95f, -2.5f, 0);
        v3ComCharacPos[2] = new Vector3(-10.0f, -1f, 0);

        v3ComCharacPos1 = new Vector3[3];
        v3ComCharacPos1[0] = new Vector3(-10.1f, -1.8f, 0);
        v3ComCharacPos1[1] = new Vector3(-10f, -2.25f, 0);
        v3ComCharacPos1[2] = new Vector3(-10f, -2.4f, 0);

        // Branches on the scene just left: the battle scene "5.GameScene", the scene
        // "6.GameScene2", or any other scene such as login. Each branch opens a tab and loads the
        // commander with a matching entry animation.
        if (MonoSingleton<SysDataMgr>.instance.preLoadedSceneName == "5.GameScene")
        {
            // Clears the stored stage and any popup number left over from battle, so the menu does
            // not reopen them.
            MonoSingleton<MainMenuManager>.instance.battleStageInf = null;
            MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
            // During the tutorial, phase 36 goes straight to the gacha tab and advances to phase
            // 37. Phases 43 and 80 open no tab, and every other phase opens the command center.
            if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
            {
                if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_36)
                {
                    // 가챠에 카드 추가
                    SetBottomMenu(3);
                    GoGetcha();
                    MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_37;
                }
                else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_43 || MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_80)
                {

                }
                else
                {
                    SetBottomMenu(0);
                }
            }
            else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE) //PVP, DEF전 끝나고 돌아오면 PLAN으로 이동
            {
                // Returning from PVP, DEFENSE or INVADE always lands on the plan tab.
                GoPlan();
            }
            else
            {
                // restoreMenuIndex 1, 2 and 3 reopen the battle, card and gacha tabs. Any other
                // value calls no tab method, leaving CurrTabNum at 0.
                switch (MonoSingleton<SysDataMgr>.instance.restoreMenuIndex)
                {
                    case 1:
                        GoGameScene();
                        break;
                    case 2:
                        Goforeplay();
                        break;
                    case 3:
                        GoGetcha();
                        break;
                    default:
                        break;
                }
            }

            // The return animation is queued in the load callback because it needs the skeleton
            // from the bundle. Playing it before the download finishes would hit the old skeleton
            // or none.
            SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.currAvataID, () =>
            {
                PlayCommandCharacAnim(COMMANDER_MENUCOME);
            });
        }
        else if (MonoSingleton<SysDataMgr>.instance.preLoadedSceneName == "6.GameScene2")
        {
            // Coming back from "6.GameScene2" unlocks all buttons and always opens the plan tab.
            MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
            MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
            GoPlan();

            SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.currAvataID, () =>
            {
                PlayCommandCharacAnim(COMMANDER_MENUCOME);
            });
        }
        else
        {
            if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
            {
                // Tutorial phase 39 opens the gacha tab without loading the commander. Every other
                // phase plays the login entry.
                if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_39)
                {
                    // 가챠에 카드 추가
                    SetBottomMenu(3);
                    GoGetcha();
                }
                else
                {
                    SetBottomMenu(0);

                    SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.currAvataID, () =>
                    {
                        PlayCommandCharacAnim(COMMANDER_LOGIN);
                    });
                }
            }
            else
            {
                SetBottomMenu(0);

                SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.currAvataID, () =>
                {
                    PlayCommandCharacAnim(COMMANDER_LOGIN);
                });
            }
        }
        // Also swaps the lobby texture for the current commander, through SetCommandBackGr.
        SetCommandBgm();


        // Waits for the banner bundle, because bannerSetting loads textures out of it.
        yield return StartCoroutine(loadBanners());

        bannerSetting();

        if (MonoSingleton<SysDataMgr>.instance.IsTutorialSkip)
        {
            MonoSingleton<SysDataMgr>.instance.IsTutorialSkip = false;
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.TutorialAttention, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, string.Empty);
        }

        // Content blinds, new-item badges and the login-bonus check only run outside the tutorial.
        if (!MonoSingleton<SysDataMgr>.instance.CheckTutorial())
        {
            UpdateContentsDat();
            CheckNewInfo();
            StartCoroutine(MonoSingleton<MainMenuManager>.instance.CheckLoginBonus());
        }
    }

    /// <summary>
    /// Picks the commander from the avatar id bracket: id minus 700000 below 2000 is index 0, below
    /// 3000 is index 1, and otherwise index 2. The bundle name combines the commander enum's
    /// integer with selectAideCostumeNum as it is at call time. The skeleton "&lt;mID&gt;.asset" is
    /// loaded only when the bundle download callback fires, so callers that need an animation pass
    /// it through onLoad.
    /// </summary>
    private void SetCommandCharacObj(int mID, System.Action onLoad = null)
    {
        int mArrNum;
        comCharacAnim = commCharacObj.GetComponent<SkeletonAnimation>();
        Commander commanderType;

        if (mID - 700000 < 2000)
        {
            commanderType = Commander.Friederike;
            mArrNum = 0;
        }
        else if (mID - 700000 < 3000)
        {
            commanderType = Commander.Sakura;
            mArrNum = 1;
        }
        else
        {
            commanderType = Commander.Seraphina;
            mArrNum = 2;
        }

        // The bundle name is built now, before the callback. Resetting selectAideCostumeNum after
        // this call does not change which bundle loads.
        string bundleName = string.Format("Commander{0}_{1}.assetBundle", (int)commanderType, this.selectAideCostumeNum);

        // Raised before the request and cleared in the callback. This lets touch and arrow input
        // wait for the download.
        isLoadingCommander = true;
        DownloadManager.Instance.WaitDownload(bundleName, (bs) =>
        {
            isLoadingCommander = false;

            comCharacAnim.skeletonDataAsset = ResourceManager.Get.LoadFromBundle<SkeletonDataAsset>(bundleName, mID.ToString() + ".asset");
            // Reset and ClearTracks drop the previous skeleton's animation state, so the new
            // skeleton starts with an empty track 0.
            comCharacAnim.Reset();
            comCharacAnim.state.ClearTracks();
            // Substring(5, 1) is the sixth digit of the id. For example, 701000 gives "0" and uses
            // v3ComCharacPos[0], while 701001 gives "1" and uses v3ComCharacPos1[0]. Ids shorter
            // than six digits would throw here.
            commCharacObj.transform.localPosition = mID.ToString().Substring(5, 1) == "0" ? v3ComCharacPos[mArrNum] : v3ComCharacPos1[mArrNum];

            MonoSingleton<SysDataMgr>.instance.ApplyShaderToUnityEditor(comCharacAnim);

            // onLoad runs last, after the skeleton and position are set, so the animation it
            // starts uses the new character.
            if (onLoad != null)
                onLoad();
        });
    }

    /// <summary>
    /// Chooses the music from the current avatar's id bracket, using the same brackets as
    /// SetCommandCharacObj. Tutorial phases below 75 override it with "tutorial". The old music
    /// stops right away and the new track starts after a 0.4 second delay. The lobby texture
    /// follows the same id.
    /// </summary>
    private void SetCommandBgm()
    {
        string tmpBgm;

        int tmpMid = MonoSingleton<NetServiceMgr>.instance.currAvataID;
        string tmpMidStr = tmpMid.ToString();
        MonoSingleton<VoiceHandler>.instance.StopMusic();
        if (tmpMid - 700000 < 2000)
        {
            // "FRIEDERIKE"
            tmpBgm = "front1";
        }
        else if (tmpMid - 700000 < 3000)
        {
            // "Sakura"
            tmpBgm = "front2";
        }
        else
        {
            // "SERAPHNINA"
            tmpBgm = "front3";
        }
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && (int)MonoSingleton<TutorialMgr>.instance.phaseNum < 75)
        {
            tmpBgm = "tutorial";
        }
        StartCoroutine(ChangeMainMusic(tmpBgm));
        SetCommandBackGr(MonoSingleton<NetServiceMgr>.instance.currAvataID);
    }

    /// <summary>
    /// Same as the overload above, but takes the id of an avatar being previewed instead of the
    /// current one. The aide arrows use it so the music follows the preview.
    /// </summary>
    private void SetCommandBgm(int mID)
    {
        string tmpBgm;

        string tmpMidStr = mID.ToString();
        MonoSingleton<VoiceHandler>.instance.StopMusic();
        if (mID - 700000 < 2000)
        {
            // "FRIEDERIKE"
            tmpBgm = "front1";
        }
        else if (mID - 700000 < 3000)
        {
            // "Sakura"
            tmpBgm = "front2";
        }
        else
        {
            // "SERAPHNINA"
            tmpBgm = "front3";
        }
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && (int)MonoSingleton<TutorialMgr>.instance.phaseNum < 75)
        {
            tmpBgm = "tutorial";
        }
        StartCoroutine(ChangeMainMusic(tmpBgm));
        SetCommandBackGr(mID);
    }

    IEnumerator ChangeMainMusic(string mClipName)
    {
        // The 0.4 second wait gives StopMusic's stop time to take effect before playMusic starts
        // the next track.
        yield return new WaitForSeconds(0.4f); 
        StartCoroutine(MonoSingleton<VoiceHandler>.instance.playMusic(mClipName, mainBgmClip));
    }

    // Lobby1 Texture: Friedrika, Lobby2: Seraphina, Lobby3: Sakura.
    private void SetCommandBackGr(int mID)
    {
        // Replaces only lobbyMat[0]'s texture. The change shows only while lobbyMesh uses element
        // 0, which SetBottomMenu(0) restores.
        if (mID - 700000 < 2000)
        {
            lobbyMat[0].mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Texture/Menu/Lobby1");
        }
        else if (mID - 700000 < 3000)
        {
            lobbyMat[0].mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Texture/Menu/Lobby3");
        }
        else
        {
            lobbyMat[0].mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Texture/Menu/Lobby2");
        }
    }

    IEnumerator CheckCommanCharacTouch()
    {
        // Fires ten seconds after the most recent animation change, unless PlayCommandCharacAnim
        // restarts it first.
        yield return new WaitForSeconds(10f);

        PlayCommandCharacAnim(COMMANDER_LEAVE);
    }

    /// <summary>
    /// Sets track 0. Every one-shot animation queues a looping idle after it. Each call restarts
    /// the ten-second timer, so after ten idle seconds the leave animation plays. That leave call
    /// restarts the timer too, so leave repeats every ten seconds while nothing else happens.
    /// </summary>
    private void PlayCommandCharacAnim(int mAniNum)
    {
        switch (mAniNum)
        {
            case COMMANDER_IDLE:
                comCharacAnim.state.SetAnimation(0, "idle", true);
                break;
            case COMMANDER_TOUCH:
                comCharacAnim.state.SetAnimation(0, "touch", false);
                comCharacAnim.state.AddAnimation(0, "idle", true, 0f);
                break;
            case COMMANDER_LEAVE:
                // Leave is not restarted while it is already the current animation. Once the
                // queued idle takes over, the next timer plays leave again.
                if (comCharacAnim.state.GetCurrent(0).animation.name != "leave")
                {
                    comCharacAnim.state.SetAnimation(0, "leave", false);
                    comCharacAnim.state.AddAnimation(0, "idle", true, 0f);
                }
                break;
            case COMMANDER_LOGIN:
                comCharacAnim.state.SetAnimation(0, "login", false);
                comCharacAnim.state.AddAnimation(0, "idle", true, 0f);
                break;
            case COMMANDER_MENUCOME:
                comCharacAnim.state.SetAnimation(0, "return", false);
                comCharacAnim.state.AddAnimation(0, "idle", true, 0f);
                break;
        }

        if (comAnimCorou != null)
        {
            StopCoroutine(comAnimCorou);
        }
        comAnimCorou = StartCoroutine(CheckCommanCharacTouch());
    }

    /// <summary>
    /// Ignored while a popup is open, a skeleton is loading, or the previous touch is still
    /// counting down. The touch animation's length becomes the lock time, so touches cannot stack
    /// voice lines.
    /// </summary>
    public void TouchCommanderCharac()
    {
        float tmpAnimTime = 0f;

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || isLoadingCommander)
            return;

        if (audioPlaying)
            return;

        PlayCommandCharacAnim(COMMANDER_TOUCH);
        // Read right after SetAnimation, so the current entry is the touch animation and its
        // duration is the lock time.
        tmpAnimTime = comCharacAnim.state.GetCurrent(0).animation.duration;
        comCharacTouched = true;

        // With voice off, the touch is still locked for the animation's length, but no line is
        // played.
        if (MonoSingleton<SysDataMgr>.instance.enableVoice == 0 || MonoSingleton<SysDataMgr>.instance.checkVoice == 0)
        {
            audioPlaying = true;
            StartCoroutine(CheckCommanderSnd(tmpAnimTime));
        }
        else
        {
            audioPlaying = true;
            // subMenuPageNum[0] == 1 is the aide page, where the previewed aide speaks its "001"
            // line instead of the rotation below.
            if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
            {
                MonoSingleton<SysDataMgr>.instance.CommVoice(MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx, "001");
            }
            else
            {
                // Ten-step rotation: 0 plays 001, 1-2 play 002, 3-5 play 003, 6-8 play 004, and 9
                // plays 005. The counter then wraps to 0, so every ten touches hear 001 once, 002
                // twice, 003 three times, 004 three times and 005 once.
                if (audioRotate == 0)
                {
                    MonoSingleton<SysDataMgr>.instance.CommVoice("001", false);
                }
                else if (audioRotate >= 1 && audioRotate <= 2)
                {
                    MonoSingleton<SysDataMgr>.instance.CommVoice("002", false);
                }
                else if (audioRotate >= 3 && audioRotate <= 5)
                {
                    MonoSingleton<SysDataMgr>.instance.CommVoice("003", false);
                }
                else if (audioRotate >= 6 && audioRotate <= 8)
                {
                    MonoSingleton<SysDataMgr>.instance.CommVoice("004", false);
                }
                else
                {
                    MonoSingleton<SysDataMgr>.instance.CommVoice("005", false);
                }

                audioRotate += 1;
                if (audioRotate > 9)
                {
                    audioRotate = 0;
                }
            }

            StartCoroutine(CheckCommanderSnd(tmpAnimTime));
        }
    }

    /// <summary>
    /// Releases the touch lock after the given seconds.
    /// </summary>
    private IEnumerator CheckCommanderSnd(float mTime)
    {
        yield return new WaitForSeconds(mTime);

        audioPlaying = false;
    }

    /// <summary>
    /// Toggles the full-screen lobby view, and only from the command-center tab. Zooming in hides
    /// the side UI, moves topMenuBtn[0] from y 233 to 365 and switches to the second touch box.
    /// ReturnLobby undoes each step.
    /// </summary>
    public void ChangeZoomMainMenu()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (CurrTabNum != 0)
            return;

        if (lobbyObj.activeSelf)
        {
            ReturnLobby();
        }
        else
        {
            topMenuBtn[0].transform.localPosition = new Vector3(-208, 365f, 0f);
            topMenuBtn[1].SetActive(false); topMenuBtn[2].SetActive(false); topMenuBtn[3].SetActive(false); topMenuBtn[4].SetActive(false);
            characInfoRoot.SetActive(false);
            bottomMenuRoot.SetActive(false);
            rightSubMenuRoot[0].SetActive(false);
            characTouchBox[0].SetActive(false); characTouchBox[1].SetActive(true);
            lobbyObj.SetActive(true);

            MonoSingleton<MainMenuManager>.instance.EnableSetTopMenu(false);
        }
    }

    /// <summary>
    /// The exact reverse of the zoom branch. The positions and active states here must stay in step
    /// with ChangeZoomMainMenu.
    /// </summary>
    public void ReturnLobby()
    {
        lobbyObj.SetActive(false);
        characInfoRoot.SetActive(true);
        bottomMenuRoot.SetActive(true);
        rightSubMenuRoot[0].SetActive(true);
        topMenuBtn[0].transform.localPosition = new Vector3(-208, 233f, 0f);
        topMenuBtn[1].SetActive(true); topMenuBtn[2].SetActive(true); topMenuBtn[3].SetActive(true); topMenuBtn[4].SetActive(true);
        characTouchBox[0].SetActive(true); characTouchBox[1].SetActive(false);

        MonoSingleton<MainMenuManager>.instance.EnableSetTopMenu(true);
    }

    /// <summary>
    /// Assigns one lobby material. The index must be within lobbyMat.
    /// </summary>
    public void SetLobbyMaterials(int mArrNum)
    {
        lobbyMesh.material = lobbyMat[mArrNum];
    }

    /// <summary>
    /// Refreshes the badges. The mission badge is recomputed only after a login from "2.Title";
    /// otherwise its state is left as is. The mail badge follows mailNewInf.mail. The gift badge
    /// lights if any of card, arm, stack or money is 1.
    /// </summary>
    private void CheckNewInfo()
    {
        int i;
        bool haveDInfo = false;

        if (MonoSingleton<SysDataMgr>.instance.preLoadedSceneName == "2.Title")
        {
            if (MonoSingleton<MainMenuManager>.instance.CheckNewDailyMission())
            {
                ExMark[0].SetActive(true);
            }
            else if (MonoSingleton<MainMenuManager>.instance.CheckNewBasicMission())
            {
                ExMark[0].SetActive(true);
            }
            else
            {
                ExMark[0].SetActive(false);
            }
        }

        if (MonoSingleton<NetServiceMgr>.instance.mailNewInf.mail == 1)
        {
            newMailMark.SetActive(true);
        }
        else
        {
            newMailMark.SetActive(false);
        }

        if (MonoSingleton<NetServiceMgr>.instance.mailNewInf.card == 1 || MonoSingleton<NetServiceMgr>.instance.mailNewInf.arm == 1 || MonoSingleton<NetServiceMgr>.instance.mailNewInf.stack == 1 || MonoSingleton<NetServiceMgr>.instance.mailNewInf.money == 1)
        {
            newGiftMark.SetActive(true);
        }
        else
        {
            newGiftMark.SetActive(false);
        }

        // 정찰의 임무 완료 체크
        for (i = 0; i < MonoSingleton<NetServiceMgr>.instance.discoverArea.Length; i++)
        {
            // A patrol area is finished when it has a card assigned (cardSlot > 0) and its end
            // time has passed. The first such area lights the badge.
            if ((MonoSingleton<NetServiceMgr>.instance.discoverArea[i].cardSlot > 0) && (MonoSingleton<NetServiceMgr>.instance.discoverArea[i].endTime <= MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow()))
            {
                haveDInfo = true;
                break;
            }
        }

        if (haveDInfo)
        {
            newDiscoverMark.SetActive(true);
        }
        else
        {
            newDiscoverMark.SetActive(false);
        }
    }

    /// <summary>
    /// The central tab switch used by every Go* method. It tells MainMenuManager to move from its
    /// current state to the tab's state, then rebuilds the visible UI. Tab 0 shows the commander,
    /// and any other tab hides the commander, the mission list and every menuPageObj. It also
    /// throttles a server message request to once every ten seconds.
    /// </summary>
    public void SetBottomMenu(int mNum)
    {
        int i;
        bool isTpTuto = false;

        switch (mNum)
        {
            case 0:
                // Restores material 0, whose texture SetCommandBackGr keeps per commander, if
                // another tab had swapped it.
                if (lobbyMesh.material != lobbyMat[0])
                {
                    SetLobbyMaterials(0);
                }

                MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MonoSingleton<MainMenuManager>.instance.currMenuState, MAIN_MENU.COMMAND_CENTER, false, true);

                // prevSubMenu1 still 8 means the personnel page was open. The page matching
                // subMenuPageNum[0] is reactivated instead of sliding the buttons in. GoCommander
                // calls this before it resets prevSubMenu1.
                if (prevSubMenu1 == 8)
                {
                    if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
                    {
                        menuPageObj[3].SetActive(true);
                    }
                    else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
                    {
                        menuPageObj[4].SetActive(true);
                    }
                    else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
                    {
                        menuPageObj[5].SetActive(true);
                    }
                }
                else
                {
                    // Parks all six buttons at x 300 so the tweens below slide them in from the
                    // right.
                    for (i = 0; i < 6; i++)
                    {
                        mainMenuBtnObj[i].transform.SetLocalPositionX(300);
                    }

                    // Each tween lasts 0.1 s, with delays from 0.1 to 0.6 s, so the buttons arrive
                    // one at a time. Their y positions step down by 80 from 138 to -262, all at x
                    // 185.
                    TweenPosition.Begin(mainMenuBtnObj[0], 0.1f, new Vector3(185, 138, 0)).delay = 0.1f;
                    TweenPosition.Begin(mainMenuBtnObj[1], 0.1f, new Vector3(185, 58, 0)).delay = 0.2f;
                    TweenPosition.Begin(mainMenuBtnObj[2], 0.1f, new Vector3(185, -22, 0)).delay = 0.3f;
                    TweenPosition.Begin(mainMenuBtnObj[3], 0.1f, new Vector3(185, -102, 0)).delay = 0.4f;
                    TweenPosition.Begin(mainMenuBtnObj[4], 0.1f, new Vector3(185, -182, 0)).delay = 0.5f;
                    TweenPosition.Begin(mainMenuBtnObj[5], 0.1f, new Vector3(185, -262, 0)).delay = 0.6f;

                    if (!MonoSingleton<SysDataMgr>.instance.CheckTutorial())
                    {
                        isTpTuto = true;
                    }
                }

                break;
            case 1:
                MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MonoSingleton<MainMenuManager>.instance.currMenuState, MAIN_MENU.COMBAT_PLACE, false, true);

                break;
            case 2:
                MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MonoSingleton<MainMenuManager>.instance.currMenuState, MAIN_MENU.CHARACTER_INFO, false, true);

                break;
            case 3:
                MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MonoSingleton<MainMenuManager>.instance.currMenuState, MAIN_MENU.CHARACTER_GET, false, true);

                break;
            case 4:
                MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MonoSingleton<MainMenuManager>.instance.currMenuState, MAIN_MENU.EVENT, false, true);

                break;
        }

        if (mNum == 0)
        {
            comCharacTouched = true;
            commCharacObj.SetActive(true);
            topMenuRoot.SetActive(true);
            characTouchBox[0].SetActive(true);
        }
        else
        {
            commCharacObj.SetActive(false);
            // Clears the mission list only if it has children and sets initList1, so the next
            // SetInvenList rebuilds it from scratch.
            if (listPanel[0].transform.childCount > 0)
            {
                MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[0]);
                listPanel[0].SetActive(false);
                initList1 = true;
            }

            // Hides every menu page, including the personnel and mission pages, whenever a
            // non-command tab opens.
            for (i = 0; i < menuPageObj.Length; i++)
            {
                if (menuPageObj[i].activeSelf)
                {
                    menuPageObj[i].SetActive(false);
                }
            }

            topMenuRoot.SetActive(false);
            characTouchBox[0].SetActive(false);
        }

        // Clearing audioPlaying here lets the next commander touch through right away, even if a
        // touch was counting down.
        audioPlaying = false;
        MonoSingleton<MainMenuManager>.instance.SetBottomMenuAnim(mNum);
        SetSubRightMenu(mNum);

        // Throttle: the request is sent only when more than ten seconds have passed since
        // combackMenuTime. For example, a switch 4 s after the last send sends nothing, while one
        // 11 s after sends and restamps the time.
        System.TimeSpan tgap = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow() - MonoSingleton<SysDataMgr>.instance.combackMenuTime;
        if (tgap.TotalSeconds > 10)
        {
            MonoSingleton<SysDataMgr>.instance.combackMenuTime = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow();
            MonoSingleton<NetServiceMgr>.instance.SendNoti_GetMSG(2, 1);
        }
    }

    private void SetSubRightMenu(int mNum)
    {
        // Shows the root whose index equals mNum and hides the rest. Values outside 0 to 4 hide
        // all five, and fewer than five roots would throw.
        for (int i = 0; i < 5; i++)
        {
            if (i == mNum)
            {
                rightSubMenuRoot[i].SetActive(true);
            }
            else
            {
                rightSubMenuRoot[i].SetActive(false);
            }
        }
    }

    #region 배너 다운로드 및 배너 설정

    IEnumerator loadBanners()
    {
        // Yields until the banner bundle download completes, so Start's wait covers the whole
        // download.
        yield return DownloadManager.Instance.WaitDownload(gachaBannerBundleName);
    }

    private void bannerSetting()
    {
        ResourceManager res = ResourceManager.Get;

        // If the event machine (gacha 6) is off and its time has run out, the default banner_1 is
        // shown. If it is on, the banner is "banner_<machine - 5>.png"; for example, machine 16
        // gives banner_11.png. If it is off but time remains, the texture is left unchanged.
        if (!MonoSingleton<NetServiceMgr>.instance.CheckEnableGacha(6) && MonoSingleton<NetServiceMgr>.instance.GetRemainDayTime(MonoSingleton<NetServiceMgr>.instance.EndEventGachaTime) <= 0)
        {
            BannerObj.GetComponent<UITexture>().mainTexture = res.LoadFromBundle<Texture2D>(gachaBannerBundleName, "banner_1.png");
        }
        else
        {
            if(MonoSingleton<NetServiceMgr>.instance.CheckEnableGacha(6))
            {
                // 이벤트가챠
                string bannerEvntStr = "banner_" + (MonoSingleton<NetServiceMgr>.instance.GetGachaMachineNum(6) - 5).ToString() + ".png";               
                BannerObj.GetComponent<UITexture>().mainTexture = res.LoadFromBundle<Texture2D>(gachaBannerBundleName, bannerEvntStr);
            }            
        }
    }

    #endregion;

    public void OnClickBanner()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Set before GoGetcha. If GoGetcha then returns early, for example during the tutorial or
        // on the gacha tab already, the flag stays true.
        ClickedBanner = true;

        GoGetcha();
    }

    public void SetCommanderView()
    {
        // Called from outside to show the commander that Start hides during the tutorial.
        commCharacRoot.SetActive(true);
        commCharacEff.SetActive(true);
    }

    public void GoCommander()
    {
        // Before tutorial phase 80, while initStartTuto is set, tab changes are blocked. The same
        // guard opens GoGameScene, Goforeplay, GoGetcha and GoPlan.
        if (MonoSingleton<TutorialMgr>.instance != null)
        {
            int currPhase = (int)MonoSingleton<TutorialMgr>.instance.phaseNum;
            if (MonoSingleton<TutorialMgr>.instance.initStartTuto && currPhase < 80)
            {
                return;
            }
        }

        int tmpNum = 0;

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (CurrTabNum == 0)
            return;

        CurrTabNum = 0;
        // SetBottomMenu runs before prevSubMenu1 and subMenuPageNum[0] are reset. It therefore
        // still sees the personnel state and reactivates a personnel page, which the tmpNum == 8
        // branch below then hides.
        SetBottomMenu(CurrTabNum);


        // Saves the sub-menu before it is reset, so the personnel case can still be detected after
        // the reset.
        tmpNum = prevSubMenu1;
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;

        prevSubMenu1 = -1;
        MonoSingleton<MainMenuManager>.instance.currMessageTicker = true;

        if (!commCharacRoot.activeSelf)
        {
            commCharacRoot.SetActive(true);
            commCharacEff.SetActive(true);
        }

        characTouchBox[0].SetActive(true);

        // Leaving personnel restores any previewed aide or costume through RestoreComm. Any other
        // origin just plays the return animation on the loaded commander.
        if (tmpNum == 8)
        {
            menuPageObj[3].SetActive(false);
            menuPageObj[4].SetActive(false);
            menuPageObj[5].SetActive(false);

            StartCoroutine(RestoreComm());
        }
        else
        {
            PlayCommandCharacAnim(COMMANDER_MENUCOME);
        }

        // menuState is reset to 0 last, after the mission check.
        MonoSingleton<MainMenuManager>.instance.CheckMissionClear();

        menuState = 0;
    }

    /// <summary>
    /// Waits until the end of the frame, after the tab switch has settled. It then reloads the real
    /// commander if the preview left a different aide or costume on screen. Each reload brings back
    /// the current avatar's music and plays the return animation.
    /// </summary>
    IEnumerator RestoreComm()
    {
        yield return new WaitForEndOfFrame();

        MonoSingleton<SysDataMgr>.instance.CommVoice(string.Empty, true);

        // The aide preview differs from the current avatar, so the current avatar is reloaded and
        // selectAideCharacNum goes back to its resting 0.
        if (MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx != MonoSingleton<NetServiceMgr>.instance.currAvataID)
        {
            selectAideCharacNum = 0;
            SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.currAvataID, () =>
            {
                PlayCommandCharacAnim(COMMANDER_MENUCOME);
            });
            SetCommandBgm(MonoSingleton<NetServiceMgr>.instance.currAvataID);
            comCharacTouched = true;
        }
        else if (commanderBasicId + selectAideCostumeNum != MonoSingleton<NetServiceMgr>.instance.currAvataID)
        {
            // The costume preview differs. The offset is recomputed from the current avatar first,
            // because the reload puts it into the bundle name.
            selectAideCostumeNum = Mathf.Abs(MonoSingleton<NetServiceMgr>.instance.currAvataID - commanderBasicId);
            SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.currAvataID, () =>
            {
                PlayCommandCharacAnim(COMMANDER_MENUCOME);
            });
            SetCommandBgm(MonoSingleton<NetServiceMgr>.instance.currAvataID);
            comCharacTouched = true;
        }
    }

    public void GoGameScene()
    {
        if (MonoSingleton<TutorialMgr>.instance != null)
        {
            int currPhase = (int)MonoSingleton<TutorialMgr>.instance.phaseNum;
            if (MonoSingleton<TutorialMgr>.instance.initStartTuto && currPhase < 80)
            {
                return;
            }
        }

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Opens the battle tab (1). The first-visit tip popup appears only while its
        // informInfoPopupView entry is 0.
        if (CurrTabNum == 1)
            return;

        CurrTabNum = 1;
        SetBottomMenu(CurrTabNum);
        menuState = 1;

        MonoSingleton<SysDataMgr>.instance.CommVoice("043", false);

        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.BATTLESTART] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.BATTLESTART, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
        }
    }

    IEnumerator StartSetMainCard()
    {
        // Sorts the inventory, then clamps the selected card index to 0 if it is not below the
        // deck size. For example, index 5 with five cards becomes 0. The card's bundle downloads
        // before the card tab (2) opens.
        MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(MonoSingleton<NetServiceMgr>.instance.cardSortDat[0]);
        bool isIndexUnderMaxCard = MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt > MonoSingleton<MainMenuManager>.instance.currSelectIndex1;
        MonoSingleton<MainMenuManager>.instance.currSelectIndex1 = isIndexUnderMaxCard ? MonoSingleton<MainMenuManager>.instance.currSelectIndex1 : 0;
        MonoSingleton<MainMenuManager>.instance.currSelecCardID = string.Empty + MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].id;

        // The tab switch waits for the card's bundle, so the card page never opens before its
        // assets are ready.
        yield return StartCoroutine(DownloadManager.Instance.WaitDownload(MonoSingleton<MainMenuManager>.instance.currSelecCardID + ".assetBundle"));

        MonoSingleton<SysDataMgr>.instance.CommVoice("045", false);

        CurrTabNum = 2;
        SetBottomMenu(CurrTabNum);

        // Cleared last, which re-enables Goforeplay. If the coroutine is stopped before this line,
        // Goforeplay stays blocked.
        setUI_CardCorou = null;
    }

    public void Goforeplay()
    {
        if (MonoSingleton<TutorialMgr>.instance != null)
        {
            int currPhase = (int)MonoSingleton<TutorialMgr>.instance.phaseNum;
            if (MonoSingleton<TutorialMgr>.instance.initStartTuto && currPhase < 80)
            {
                return;
            }
        }

        // An empty deck is refused because StartSetMainCard reads myCardDeck at the selected
        // index. A running setup is also refused, so the coroutine never runs twice.
        if (MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt == 0 || setUI_CardCorou != null)
            return;

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (CurrTabNum == 2)
            return;

        setUI_CardCorou = StartCoroutine(StartSetMainCard());
    }

    public void GoGetcha()
    {
        if (MonoSingleton<TutorialMgr>.instance != null)
        {
            int currPhase = (int)MonoSingleton<TutorialMgr>.instance.phaseNum;
            if (MonoSingleton<TutorialMgr>.instance.initStartTuto && currPhase < 80)
            {
                return;
            }
        }

        // Also refuses while the network-connection indicator is showing.
        if (MonoSingleton<PopupWinManager>.instance.netConnectedObj.activeSelf)
            return;

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (CurrTabNum == 3)
            return;

        // pageNumber is set before the gacha research request goes out. currSelectIndex2 is reset
        // after SetBottomMenu, so the gacha screen always starts on machine 0.
        CurrTabNum = 3;
        MonoSingleton<NetServiceMgr>.instance.pageNumber = CurrTabNum;
        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.GETCHA] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.GETCHA, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
        }

        MonoSingleton<NetServiceMgr>.instance.SendGachaMenuResearch();
        SetBottomMenu(CurrTabNum);
        menuState = 3;
        MonoSingleton<MainMenuManager>.instance.currSelectIndex2 = 0;

        MonoSingleton<SysDataMgr>.instance.CommVoice("047", false);
    }

    /// <summary>
    /// Single pull. A full inventory (cardIVCnt equal to myCardDeckTotalCnt) stops it first. Next
    /// comes the cost check for the selected machine: indices 0 and 5 need 300 cash, 4 needs 1000
    /// gold, and 1 to 3 need at least one ticket. Only then is the machine stored in currGachaMgr
    /// and the confirm popup opened; the actual request follows from that popup.
    /// </summary>
    public void StartGetCharacter()
    {
        MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
        MonoSingleton<NetServiceMgr>.instance.gachaCardGradeMax = 0;
        if (MonoSingleton<NetServiceMgr>.instance.userData.cardIVCnt == MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.FULL_CARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "FULL_CARD");
            return;
        }
        else
        {
            if (MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == 0 || MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == 5)
            {
                if (MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash < 300)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
                    return;
                }
            }
            else if (MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == 4)
            {
                if (MonoSingleton<NetServiceMgr>.instance.userProperty.gold < 1000)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GOLD_NO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GOLD_NO");
                    return;
                }
            }
            else
            {
                // Ticket machines 1 to 3 map to ticket[0] to ticket[2]. For example,
                // currSelectIndex2 2 checks ticket[1].
                if (MonoSingleton<NetServiceMgr>.instance.ticket[MonoSingleton<MainMenuManager>.instance.currSelectIndex2 - 1].count == 0)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_TICKET, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_TICKET");
                    return;
                }
            }
        }

        // Checked after the cost checks, so a shortfall popup still appears even while another
        // popup is flagged.
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Index 5 is the event machine, taken from NetServiceMgr. Indices 0 to 4 come from the
        // local table.
        if (MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == 5)
        {
            MonoSingleton<NetServiceMgr>.instance.currGachaMgr = MonoSingleton<NetServiceMgr>.instance.GetGachaMachineNum(6);
        }
        else
        {
            MonoSingleton<NetServiceMgr>.instance.currGachaMgr = gachaMgr[MonoSingleton<MainMenuManager>.instance.currSelectIndex2].machine;
        }
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOTICE_GACHA1, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
    }

    /// <summary>
    /// Ten-pull version of StartGetCharacter with higher thresholds: 3000 cash for index 0, 10000
    /// gold for index 4, and ten tickets for 1 to 3. The event machine 5 has its own step-up rule.
    /// </summary>
    public void StartGetCharacter10()
    {
        MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
        MonoSingleton<NetServiceMgr>.instance.gachaCardGradeMax = 0;

        if (MonoSingleton<NetServiceMgr>.instance.userData.cardIVCnt == MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.FULL_CARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "FULL_CARD");
            return;
        }
        else
        {
            if (MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == 0)
            {
                if (MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash < 3000)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
                    return;
                }
            }
            else if (MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == 4)
            {
                if (MonoSingleton<NetServiceMgr>.instance.userProperty.gold < 10000)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GOLD_NO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GOLD_NO");
                    return;
                }
            }
            else if (MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == 5)
            {
                // Event machine 5: when it is the step-up machine (16), step 0 needs 1500 cash and
                // step 2 needs 6000. Any other step, or any other machine, needs 3000.
                if(MonoSingleton<NetServiceMgr>.instance.GetGachaMachineNum(6) == stepUpGachaNumber && MonoSingleton<NetServiceMgr>.instance.stepUpNumber == 0)
                {
                    if (MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash < 1500)
                    {
                        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
                        return;
                    }
                }
                else if(MonoSingleton<NetServiceMgr>.instance.GetGachaMachineNum(6) == stepUpGachaNumber && MonoSingleton<NetServiceMgr>.instance.stepUpNumber == 2)
                {
                    if (MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash < 6000)
                    {
                        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
                        return;
                    }
                }
                else
                {
                    if (MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash < 3000)
                    {
                        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
                        return;
                    }
                }                
            }
            else
            {
                if (MonoSingleton<NetServiceMgr>.instance.ticket[MonoSingleton<MainMenuManager>.instance.currSelectIndex2 - 1].count < 10)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_TICKET, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_TICKET");
                    return;
                }
            }
        }

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == 5)
        {
            MonoSingleton<NetServiceMgr>.instance.currGachaMgr = MonoSingleton<NetServiceMgr>.instance.GetGachaMachineNum(6);
        }
        else
        {
            MonoSingleton<NetServiceMgr>.instance.currGachaMgr = gachaMgr[MonoSingleton<MainMenuManager>.instance.currSelectIndex2].machine;
        }
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOTICE_GACHA10, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
    }

    public void GoPlan()
    {
        if (MonoSingleton<TutorialMgr>.instance != null)
        {
            int currPhase = (int)MonoSingleton<TutorialMgr>.instance.phaseNum;
            if (MonoSingleton<TutorialMgr>.instance.initStartTuto && currPhase < 80)
            {
                return;
            }
        }

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (CurrTabNum == 4)
            return;

        // Unlike GoGameScene, the tip popup is requested before the tab changes.
        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.PLANSTART] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.PLANSTART, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
        }

        CurrTabNum = 4;
        SetBottomMenu(CurrTabNum);
        menuState = 4;

        // Voice lines differ per tab: 043 battle, 045 card, 047 gacha, 049 plan.
        MonoSingleton<SysDataMgr>.instance.CommVoice("049", false);
    }

    public void OnClickBackSubMenu()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Acts on menuState. 0 returns the command center to its base layout and refreshes badges.
        // 2 hides the back button and shows the card tab's right menu. 1, 3 and 4 do nothing.
        switch (menuState)
        {
            case 0:
                menuState = 0;
                characTouchBox[0].SetActive(true);
                backSubMenuRoot.SetActive(false);
                topMenuRoot.SetActive(true);
                for (int i = 0; i < rightSubMenuRoot.Length; i++)
                {
                    if (i == 0)
                    {
                        rightSubMenuRoot[0].SetActive(true);
                    }
                    else
                    {
                        rightSubMenuRoot[i].SetActive(false);
                    }
                }

                // Closes the mission page (0) and page 6 and reactivates commander and effect if
                // hidden.
                menuPageObj[0].SetActive(false);
                menuPageObj[6].SetActive(false);

                prevSubMenu1 = -1;
                MonoSingleton<MainMenuManager>.instance.currMessageTicker = true;

                if (!commCharacRoot.activeSelf)
                {
                    commCharacRoot.SetActive(true);
                    commCharacEff.SetActive(true);
                }

                CheckNewInfo();
                break;
            case 1:
                break;
            case 2:
                menuState = 2;
                backSubMenuRoot.SetActive(false);
                for (int i = 0; i < rightSubMenuRoot.Length; i++)
                {
                    if (i == 2)
                    {
                        rightSubMenuRoot[2].SetActive(true);
                    }
                    else
                    {
                        rightSubMenuRoot[i].SetActive(false);
                    }
                }

                break;
            case 3:

                break;
            case 4:

                break;
        }
    }

    // 상점 화면
    public void OnShopMenu_Click()
    {
        // Does nothing if the shop is already open. The last argument to ChangeMenuState is false
        // only when coming from the command center.
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.SHOP)
            return;

        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.SHOP] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.SHOP, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
        }

        MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
        prevSubMenu1 = 23;

        if (MonoSingleton<MainMenuManager>.instance.currMenuState != MAIN_MENU.COMMAND_CENTER)
        {
            MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MonoSingleton<MainMenuManager>.instance.currMenuState, MAIN_MENU.SHOP, false, true);
        }
        else
        {
            MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MonoSingleton<MainMenuManager>.instance.currMenuState, MAIN_MENU.SHOP, false, false);
        }
    }

    public void GoShopMenu_Material()
    {
        // Opens the shop on sub-page 3 with no popup or state check. The from-state is always
        // given as COMMAND_CENTER.
        MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
        prevSubMenu1 = 23;
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 3;

        MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.COMMAND_CENTER, MAIN_MENU.SHOP, false, true);
    }

    // 메일 보관함 구역
    public void OnClickMail()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // On the first visit only the tip popup shows and the click ends there, so a second click
        // is needed to open mail.
        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.MAIL] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.MAIL, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
            return;
        }

        // An empty cache asks for the full list; otherwise only a new-mail check is sent.
        // LateUpdate opens the mail menu when the list reply arrives with showPopupNum 10.
        if (MonoSingleton<NetServiceMgr>.instance.mailListCount == 0)
        {
            MonoSingleton<NetServiceMgr>.instance.SendMailGetList(1, true);
        }
        else
        {
            MonoSingleton<NetServiceMgr>.instance.SendNewMail(1, false);
        }
        objListCtrl.GetComponent<ListTypeStatus>().SetListStatus(ListType.MailList);
    }

    public void OnClickPresent()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Gift counterpart of OnClickMail, using type 2. LateUpdate opens the gift menu on the
        // list reply with showPopupNum 11.
        if (MonoSingleton<NetServiceMgr>.instance.giftListCount == 0)
        {
            MonoSingleton<NetServiceMgr>.instance.SendMailGetList(2, false);
        }
        else
        {
            MonoSingleton<NetServiceMgr>.instance.SendNewMail(2, false);
        }
        objListCtrl.GetComponent<ListTypeStatus>().SetListStatus(ListType.GiftListCharacter);
    }

    /***************************************************************
     * D) 정찰 영역 - 임무 영역관련
    ***************************************************************/
    //M)Mission Start
    public void OnSubMenu1_1_Click()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Only sends the daily-quest request. LateUpdate calls SetMission_Page when
        // C_GET_DAY_QUEST_STATE_RET arrives with showPopupNum 10.
        MonoSingleton<NetServiceMgr>.instance.SendGetDay_QuestState((byte)DAY_MISSION_BASIC_TYPE.DAY_TYPE);
    }

    private void SetMission_Page()
    {
        // Marks the mission page as open (prevSubMenu1 5), which the back key and OnInitReturn
        // route to ClrMissionPage. It always opens on the daily tab.
        MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
        prevSubMenu1 = 5;
    
        /*****현재창UI 비활성화 시작*****/
        characTouchBox[0].SetActive(false);
        topMenuRoot.SetActive(false);
        // D) 정찰 영역 5도 Right Side Menu 를 제거
        if (rightSubMenuRoot[0].activeSelf)
            rightSubMenuRoot[0].SetActive(false);
       
        /*****대기창UI 활성화 시작*****/
        menuPageObj[0].SetActive(true);//대기창UI
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
        SetInvenList();

        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.MISSION] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.MISSION, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
            return;
        }
    }
    //Mission End

    private void SetInvenList()
    {
        // Highlights the tab for subMenuPageNum[0], 0 daily or 1 basic. The list is rebuilt only
        // while initList1 is true; otherwise the existing rows are only shown and repositioned.
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
        {
            tabBtnSpr1[0].spriteName = "tab01_focus";
            tabBtnSpr1[1].spriteName = "tab02_normal";
        }
        else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
        {
            tabBtnSpr1[0].spriteName = "tab01_normal";
            tabBtnSpr1[1].spriteName = "tab02_focus";
        }

        listPanel[0].SetActive(true);
        listPanel[0].transform.localPosition = new Vector3(-235, 173, 0f);
        if (initList1)
        {
            MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[0]);
            listPanel[0].GetComponent<InfiniteListPopulator>().InitList();
            StartCoroutine(ResetList(0));
        }
    }

    IEnumerator ResetList(byte mType)
    {
        // Waits one frame so the rebuilt rows exist before UITable lays them out and the scroll
        // view and bar are reset to the top.
        yield return null;
        listPanel[0].GetComponent<UITable>().Reposition();
        listPanel[0].GetComponent<UIScrollView>().ResetPosition();
        scrollBar1.value = 0;
        listPanel[0].transform.localPosition = new Vector3(-235, 173, 0f);
    }

    // 정찰의 임무 클리어창 닫기

    public void ClrMissionPage()
    {
        // Tears the list down and marks it for rebuild, returns to the daily tab and reshows the
        // commander. OnClickBackSubMenu then restores the layout by menuState, and
        // CheckMissionClear runs last.
        MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[0]);
        listPanel[0].SetActive(false);
        initList1 = true;

        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
        commCharacRoot.SetActive(true);
        commCharacEff.SetActive(true);

        OnClickBackSubMenu();

        MonoSingleton<MainMenuManager>.instance.CheckMissionClear();
    }

    public void OnClickMissionTab1()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Already on the daily tab does nothing. Otherwise the list is marked for rebuild and
        // redrawn.
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
            return;

        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
        
        if (!initList1)
        {
            initList1 = true;
        }

        SetInvenList();
    }

    public void OnClickMissionTab2()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
            return;

        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 1;

        if (!initList1)
        {
            initList1 = true;
        }

        // Basic missions are fetched once. While basicMission is null, the list is drawn by
        // LateUpdate when C_BASIC_QUEST_STATE_RET arrives with showPopupNum 10.
        if (MonoSingleton<NetServiceMgr>.instance.basicMission == null)
        {
            MonoSingleton<NetServiceMgr>.instance.SendBasicQuest_State((byte)DAY_MISSION_BASIC_TYPE.BASIC_TYPE);
        }
        else
        {
            SetInvenList();
        }
    }

    /*******************************************************
     * E) 사령부 - 육성
    *******************************************************/

    public void OnSubMenu1_2_Click()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Opens training (prevSubMenu1 6) through MainMenuManager. The back key then routes
        // through UI_Sub1_2.
        MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
        prevSubMenu1 = 6;
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;

        MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.COMMAND_CENTER, MAIN_MENU.SUB_MENU_1_2, false, false);

        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.TIP1_2] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.TIP1_2, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
        }

        MonoSingleton<SysDataMgr>.instance.CommVoice("039", false);
    }


    /*******************************************************
     * F) 사령부 - 정찰
    *******************************************************/

    public void OnSubMenu1_3_Click()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // With patrol locked, only the closed-content popup shows and nothing else changes.
        if (!MonoSingleton<MainMenuManager>.instance.isPatrolOpen())
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CLOSED_CONTENTS2, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CONTENTS_PATROL");
            return;
        }
        
        // Hides the commander before switching to patrol (prevSubMenu1 7).
        commCharacRoot.SetActive(false); commCharacEff.SetActive(false);

        MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
        prevSubMenu1 = 7;
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;

        MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.COMMAND_CENTER, MAIN_MENU.SUB_MENU_1_3, false, false);

        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.TIP1_3] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.TIP1_3, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
        }

        MonoSingleton<SysDataMgr>.instance.CommVoice("041", false);
    }

    /**********************************************************
     * H) 인사재편
    **********************************************************/

    public void OnSubMenu1_4_Click()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
        // Marks personnel (prevSubMenu1 8), which GoCommander, OnInitReturn and the back key all
        // test.
        prevSubMenu1 = 8;

        topMenuRoot.SetActive(false);
        // H) 인사재편 9도 Right Side Menu 를 제거
        if (rightSubMenuRoot[0].activeSelf)
            rightSubMenuRoot[0].SetActive(false);

        // A sub-page left open means a preview may be on screen, so the commander from
        // userData.avataid is reloaded. It uses the current selectAideCostumeNum, read before the
        // reset below.
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] > 0)
        {
            // 3.23 해당 함수 : 커맨딩 캐릭터 오브젝트 조작
            SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.userData.avataid);
            SetCommandBgm();
        }
        // The selections return to 0 only after the reload above has built its bundle name.
        selectAideCharacNum = selectAideCostumeNum = 0;
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
        menuPageObj[3].SetActive(true);
        menuPageObj[4].SetActive(false);
        menuPageObj[5].SetActive(false);

        // phaseNum=T_PHASE_NUM.PHASE_92 : 인사재편 창 오픈
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
        {
            MonoSingleton<TutorialMgr>.instance.SetCursor();
            MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_92;
        }

        MonoSingleton<SysDataMgr>.instance.CommVoice("053", false);
    }

    /// <summary>
    /// Moves from the personnel page to the aide page (subMenuPageNum[0] becomes 1) and previews
    /// inventory entry 0 with its music.
    /// </summary>
    public void OnChangeAide()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
            return;

        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] += 1;
        menuPageObj[3].SetActive(false);
        menuPageObj[4].SetActive(true);

        selectAideCharacNum = 0;
        SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx, () =>
        {
            PlayCommandCharacAnim(COMMANDER_LOGIN);
        });
        comCharacTouched = true;

        SetCommandBgm(MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx);

        SetAideSlotPage();
    }

    private void SetAideSlotPage()
    {
        // Moves the selection marker to x -40, 0 or 40 for aides 0, 1 and 2. Higher indices leave
        // it where it was.
        if (selectAideCharacNum == 0)
        {
            aideSelecSlotObj.transform.localPosition = new Vector3(-40f, -266f, 0f);
        }
        else if (selectAideCharacNum == 1)
        {
            aideSelecSlotObj.transform.localPosition = new Vector3(0f, -266f, 0f);
        }
        else if (selectAideCharacNum == 2)
        {
            aideSelecSlotObj.transform.localPosition = new Vector3(40f, -266f, 0f);
        }
        // The name texture is loaded from Resources by index, "C.NameTex/0", "C.NameTex/1" and so
        // on.
        Texture tmpTexture = Resources.Load("C.NameTex/" + selectAideCharacNum.ToString(), typeof(Texture)) as Texture;
        CommanderNameTexture.mainTexture = tmpTexture;
    }

    public void OnClickedArrowR()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || isLoadingCommander)
            return;

        // Wraps forward. With avantInvenCount 3, index 2 becomes 3, which exceeds 2, so it returns
        // to 0.
        selectAideCharacNum += 1;
        if (selectAideCharacNum > (MonoSingleton<NetServiceMgr>.instance.avantInvenCount - 1))
        {
            selectAideCharacNum = 0;
        }

        SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx, () =>
        {
            PlayCommandCharacAnim(COMMANDER_LOGIN);
        });
        comCharacTouched = true;

        SetCommandBgm(MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx);

        SetAideSlotPage();
    }

    public void onClickedArowL()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || isLoadingCommander)
            return;

        // Wraps backward. Index 0 becomes -1, which maps to avantInvenCount - 1, for example 2
        // with three aides.
        selectAideCharacNum -= 1;
        if (selectAideCharacNum < 0)
        {
            selectAideCharacNum = MonoSingleton<NetServiceMgr>.instance.avantInvenCount - 1;
        }

        SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx, () =>
        {
            PlayCommandCharacAnim(COMMANDER_LOGIN);
        });
        comCharacTouched = true;

        SetCommandBgm(MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx);

        SetAideSlotPage();
    }

    private int getCommanderType()
    {
        // Same brackets as SetCommandCharacObj, applied to the current avatar. For example, 702001
        // gives 2001, which is not below 2000 but is below 3000, so the second member is returned.
        if (MonoSingleton<NetServiceMgr>.instance.currAvataID - 700000 < 2000)
        {
            return (int)Commander.Friederike;
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currAvataID - 700000 < 3000)
        {
            return (int)Commander.Sakura;
        }
        else
        {
            return (int)Commander.Seraphina;
        }
    }

    public void OnChangeCostume()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || isLoadingCommander)
            return;

        // Opens the costume page (2). Below level 5 the confirm button is grayed, matching the
        // level check in OnChangeCostumeOk.
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
            return;

        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 2;
        menuPageObj[3].SetActive(false);
        menuPageObj[5].SetActive(true);
        if (MonoSingleton<NetServiceMgr>.instance.userData.gLv < 5)
        {
            changeCostumeBtn.defaultColor = Color.gray;
            changeCostumeBtn.transform.FindChild("Label").GetComponent<UILabel>().color = Color.gray;
        }
        // Starts the preview at the base costume. The base outfit is reloaded only if the current
        // avatar is not already that base id.
        selectAideCostumeNum = 0;
        CostumeAideSlotPage();

        if (getCommanderType() == (int)Commander.Friederike)
        {
            if (MonoSingleton<NetServiceMgr>.instance.currAvataID != 701000)
            {
                SetCommandCharacObj(701000, () =>
                {
                    PlayCommandCharacAnim(COMMANDER_LOGIN);
                });
            }
            commanderBasicId = 701000;
        }
        else if (getCommanderType() == (int)Commander.Seraphina)
        {
            if (MonoSingleton<NetServiceMgr>.instance.currAvataID != 703000)
            {
                SetCommandCharacObj(703000, () =>
                {
                    PlayCommandCharacAnim(COMMANDER_LOGIN);
                });
            }
            commanderBasicId = 703000;
        }
        else
        {
            if (MonoSingleton<NetServiceMgr>.instance.currAvataID != 702000)
            {
                SetCommandCharacObj(702000, () =>
                {
                    PlayCommandCharacAnim(COMMANDER_LOGIN);
                });
            }
            commanderBasicId = 702000;
        }
    }

    public void OnChangeCostume_R()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || isLoadingCommander)
            return;

        // Exactly two costumes are assumed, so the index toggles 0→1→0. The preview id is
        // commanderBasicId plus that offset.
        selectAideCostumeNum += 1;
        if (selectAideCostumeNum > (2 - 1))
        {
            selectAideCostumeNum = 0;
        }

        SetCommandCharacObj(commanderBasicId + selectAideCostumeNum, () =>
        {
            PlayCommandCharacAnim(COMMANDER_LOGIN);
        });
        comCharacTouched = true;

        CostumeAideSlotPage();
    }

    public void OnChangeCostume_L()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || isLoadingCommander)
            return;

        // Going back from 0 wraps to 1, the last of the two costumes.
        selectAideCostumeNum -= 1;
        if (selectAideCostumeNum < 0)
        {
            selectAideCostumeNum = (2 - 1);
        }

        SetCommandCharacObj(commanderBasicId + selectAideCostumeNum, () =>
        {
            PlayCommandCharacAnim(COMMANDER_LOGIN);
        });
        comCharacTouched = true;

        CostumeAideSlotPage();
    }

    private void CostumeAideSlotPage()
    {
        // Marker at x -20 for costume 0 and x 20 for costume 1.
        if (selectAideCostumeNum == 0)
        {
            aideCostumeSlotObj.transform.localPosition = new Vector3(-20f, -266f, 0f);
        }
        else if (selectAideCostumeNum == 1)
        {
            aideCostumeSlotObj.transform.localPosition = new Vector3(20f, -266f, 0f);
        }
    }

    public void OnChangeCostumeOk()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Below level 5, a closed-content popup is shown instead of sending anything.
        if (MonoSingleton<NetServiceMgr>.instance.userData.gLv < 5)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CLOSED_CONTENTS2, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "CONTENTS_PATROL");
            return;
        }

        int tmpNum = 0;
        // Choosing the outfit already worn just closes the costume page through BackSubMenu1_4.
        if ((commanderBasicId + selectAideCostumeNum) == MonoSingleton<NetServiceMgr>.instance.currAvataID)
        {
            MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 2;
            BackSubMenu1_4();
            return;
        }

        // Looks up the owned costume whose idx matches the chosen id and sends its slot. If none
        // matches, slot 0 is sent. LateUpdate applies the change on C_AVATA_COSTUME_SET with
        // showPopupNum 10.
        for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.avataCostume.Length; i++)
        {
            if (MonoSingleton<NetServiceMgr>.instance.avataCostume[i].idx == (commanderBasicId + selectAideCostumeNum))
            {
                tmpNum = MonoSingleton<NetServiceMgr>.instance.avataCostume[i].slot;
                break;
            }
        }
        MonoSingleton<NetServiceMgr>.instance.SendAvataCostumeSet(tmpNum);
    }

    private void SetOriginComm()
    {
        // Reloads the currently worn avatar with the login animation and its music, undoing a
        // preview.
        SetCommandCharacObj(MonoSingleton<NetServiceMgr>.instance.currAvataID, () =>
        {
            PlayCommandCharacAnim(COMMANDER_LOGIN);
        });
        SetCommandBgm(MonoSingleton<NetServiceMgr>.instance.currAvataID);
        comCharacTouched = true;
    }

    public void BackSubMenu1_4()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Steps back one level using subMenuPageNum[0]. 0 leaves personnel for the command center,
        // 1 closes the aide page and 2 closes the costume page. Either sub-page first undoes a
        // differing preview.
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
        {
            menuState = 0;
            characTouchBox[0].SetActive(true);
            topMenuRoot.SetActive(true);
            for (int i = 0; i < rightSubMenuRoot.Length; i++)
            {
                if (i == 0)
                {
                    rightSubMenuRoot[0].SetActive(true);
                }
                else
                {
                    rightSubMenuRoot[i].SetActive(false);
                }
            }
            prevSubMenu1 = -1;
            menuPageObj[3].SetActive(false);
            MonoSingleton<MainMenuManager>.instance.currMessageTicker = true;

            CheckNewInfo();
        }
        else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
        {
            if (MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx != MonoSingleton<NetServiceMgr>.instance.currAvataID)
            {
                // The costume offset is recomputed from the current avatar before SetOriginComm,
                // because the reload builds its bundle name from it.
                selectAideCostumeNum = Mathf.Abs(MonoSingleton<NetServiceMgr>.instance.currAvataID - commanderBasicId);
                SetOriginComm();
            }
            selectAideCharacNum = 0;
            MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] -= 1;
            menuPageObj[3].SetActive(true);
            menuPageObj[4].SetActive(false);
        }
        else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
        {
            if ((commanderBasicId + selectAideCostumeNum) != MonoSingleton<NetServiceMgr>.instance.currAvataID)
            {
                selectAideCostumeNum = Mathf.Abs(MonoSingleton<NetServiceMgr>.instance.currAvataID - commanderBasicId);
                SetOriginComm();
            }
            // Reset to 0 only after SetOriginComm has already used the recomputed offset.
            selectAideCostumeNum = 0;
            MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
            menuPageObj[3].SetActive(true);
            menuPageObj[5].SetActive(false);
        }
    }

    public void OnChangeAideOk()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Picking the aide already in use just closes the aide page. Otherwise the slot is sent,
        // and LateUpdate finishes the change on C_AVATA_SET with showPopupNum 10.
        if (MonoSingleton<NetServiceMgr>.instance.currAvataID == MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx)
        {
            MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 1;
            BackSubMenu1_4();
            return;
        }

        MonoSingleton<NetServiceMgr>.instance.SendAvataSet(MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].slot);
    }

    public void OnAideOk()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Forces subMenuPageNum[0] to 0, so BackSubMenu1_4 leaves personnel entirely.
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;

        BackSubMenu1_4();
    }

    /*******************************************************
     * I) 임무 지원
     * *****************************************************/

    public void OnSubMenu1_5_Click()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // With the guild locked, only the closed-content popup shows. Otherwise the guild opens
        // with sub-page and tab reset to 0.
        if (!MonoSingleton<MainMenuManager>.instance.isGuildOpen())
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CLOSED_CONTENTS1, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CONTENTS_GUILD");
            return;
        }

        MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
        prevSubMenu1 = 26;
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
        MonoSingleton<MainMenuManager>.instance.subPageTapNum = 0;
        MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.COMMAND_CENTER, MAIN_MENU.GUILD, false, false);

        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.TIP1_5] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.TIP1_5, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
        }

        MonoSingleton<SysDataMgr>.instance.CommVoice("051", false);
    }

    public void OnClickCommunity()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Only shows the DEVELOP popup.
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DEVELOP, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "DEVELOP");
    }

    /******************************************************
     * 옵션
     * ***************************************************/

    public void OnSubMenu1_6_Click()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Marks options (27) and switches state. The tip popup, when shown, does not stop the
        // switch.
        prevSubMenu1 = 27;

        if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[(int)FIRST_IN_TIPS.OPTION] == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, (int)FIRST_IN_TIPS.OPTION, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
        }

        // OPTION
        MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.COMMAND_CENTER, MAIN_MENU.OPTION, false, false);
    }

    public void OnInitRetrun_Menu1()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Each OnInitRetrun_MenuN is tied to one bottom tab. Menu1 routes by menu state. Menu2, 3
        // and 5 forward to that screen only when it is current and on a sub-page. Menu4 only has
        // the popup check.
        OnInitReturn();
    }

    public void OnInitRetrun_Menu2()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 0 || MonoSingleton<MainMenuManager>.instance.currMenuState != MAIN_MENU.COMBAT_PLACE)
            return;

        GameObject.Find("UI_CombatPlace").GetComponent<UI_CombatPlace>().OnInitReturn();
    }

    public void OnInitRetrun_Menu3()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 0 || MonoSingleton<MainMenuManager>.instance.currMenuState != MAIN_MENU.CHARACTER_INFO)
            return;

        GameObject.Find("UI_CharacInfo").GetComponent<UI_CharacterInfo>().OnInitReturn();
    }

    public void OnInitRetrun_Menu4()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;
    }

    public void OnInitRetrun_Menu5()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[4] == 0 || MonoSingleton<MainMenuManager>.instance.currMenuState != MAIN_MENU.EVENT)
            return;

        GameObject.Find("UI_Event").GetComponent<UI_Event>().OnInitReturn();
    }

    private void OnInitReturn()
    {
        // Dispatches a "return to top" to whichever screen is open. The default case handles the
        // command center's own pages, chosen by prevSubMenu1.
        switch (MonoSingleton<MainMenuManager>.instance.currMenuState)
        {
            case MAIN_MENU.SHOP:
                GameObject.Find("UI_Shop").GetComponent<UI_Shop>().OnClickBackSubMenu();
                break;

            case MAIN_MENU.OPTION:
                GameObject.Find("UI_Option").GetComponent<UI_Option>().OnClickBackBtn();
                break;

            case MAIN_MENU.MAIL:
                GameObject.Find("UI_Mail").GetComponent<UI_Mail>().OnClickBackSubMenu();
                break;

            case MAIN_MENU.GIFT:
                GameObject.Find("UI_Gift").GetComponent<UI_Gift>().OnClickBackSubMenu();
                break;

            case MAIN_MENU.SUB_MENU_1_2:
                GameObject.Find("UI_Sub1_2").GetComponent<UI_SubMenu1_2>().OnClickBackSubMenu();
                break;

            case MAIN_MENU.SUB_MENU_1_3:
                GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnClickBackSubMenu();
                break;

            case MAIN_MENU.GUILD:
                GameObject.Find("UI_Guild").GetComponent<UI_Guild>().OnInitReturn();
                break;

            default:
                if (prevSubMenu1 == 5) //정찰힘무
                {
                    ClrMissionPage();
                }
                else if (prevSubMenu1 == 8) //인사재편
                {
                    if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
                    {
                        BackSubMenu1_4();
                    }
                
                    else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
                    {
                        // From the aide page, the level is stepped down to 0 before
                        // BackSubMenu1_4, which then leaves personnel as well, so one press goes
                        // all the way back.
                        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] -= 1;
                        menuPageObj[4].SetActive(false);
                        if (MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx != MonoSingleton<NetServiceMgr>.instance.currAvataID)
                        {
                            selectAideCostumeNum = Mathf.Abs(MonoSingleton<NetServiceMgr>.instance.currAvataID - commanderBasicId);
                            SetOriginComm();
                        }
                        selectAideCharacNum = 0;
                        BackSubMenu1_4();
                    }
                    else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
                    {
                        // From the costume page, the level is set straight to 0, so BackSubMenu1_4
                        // likewise leaves personnel in one step.
                        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
                        menuPageObj[5].SetActive(false);
                        if ((commanderBasicId + selectAideCostumeNum) != MonoSingleton<NetServiceMgr>.instance.currAvataID)
                        {
                            selectAideCostumeNum = Mathf.Abs(MonoSingleton<NetServiceMgr>.instance.currAvataID - commanderBasicId);
                            SetOriginComm();
                        }
                        selectAideCostumeNum = 0;
                        BackSubMenu1_4();
                    }
                }
                break;
        }
    }

    /***************************************************
     * 모두 보상 받기
     * *************************************************/
    public void OnClickAllRecv()
    {
        // Starts claim-all for the open tab. It queues every finished, unclaimed mission into
        // DMissionList without clearing it first. The first claim is sent and showPopupNum is set
        // to 1001; each reply handled in LateUpdate sends the next. Nothing is sent when the queue
        // stays empty.
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
        {
            for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.dayMisson.Length; i++)
            {
                // today == 1 marks a daily mission already claimed. A mission qualifies when count
                // is at least its collect target.
                if (MonoSingleton<NetServiceMgr>.instance.dayMisson[i].today == 1)
                    continue;
                int missionCnt = MonoSingleton<SysDataMgr>.instance.SearchDailyMissionIndex(MonoSingleton<NetServiceMgr>.instance.dayMisson[i].id);
                int Colt = MonoSingleton<SysDataMgr>.instance.SearchDailyMissionCollect(MonoSingleton<NetServiceMgr>.instance.dayMisson[i].id);
                int Cnt = MonoSingleton<NetServiceMgr>.instance.dayMisson[i].count;
                if (Cnt >= Colt)
                {
                    DMissionList.Add(missionCnt);
                }
            }
            if (DMissionList.Count == 0)
                return;
            // DMissionList holds dayMisson indices, so the first entry is mapped back to its
            // mission id for the request.
            MonoSingleton<NetServiceMgr>.instance.SendGetDay_QuestClear(MonoSingleton<NetServiceMgr>.instance.dayMisson[DMissionList[0]].id);
            MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1001;
            // The level before claiming. LateUpdate compares it with gLv after the chain to decide
            // whether to show the level-up popup.
            beforeLevel = MonoSingleton<NetServiceMgr>.instance.userData.gLv;
        }
        else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
        {
            for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.basicMission.Length; i++)
            {
                // curid -1 marks a finished line. Missions with seq 5 and 7 read progress from
                // collect, while the rest ask SysDataMgr to count it.
                if (MonoSingleton<NetServiceMgr>.instance.basicMission[i].curid == -1)
                    continue;
                int Cnt = 0;
                if (MonoSingleton<NetServiceMgr>.instance.basicMission[i].seq == 5 || MonoSingleton<NetServiceMgr>.instance.basicMission[i].seq == 7)
                {
                    Cnt = MonoSingleton<NetServiceMgr>.instance.basicMission[i].collect;
                }
                else
                {
                    Cnt = MonoSingleton<SysDataMgr>.instance.CheckCurrSpecialMission_Count(MonoSingleton<NetServiceMgr>.instance.basicMission[i].curid,
                        MonoSingleton<NetServiceMgr>.instance.basicMission[i].seq, MonoSingleton<SysDataMgr>.instance.GetBasicMission_Collect(
                        MonoSingleton<NetServiceMgr>.instance.basicMission[i].curid), true);
                }
                int Colt = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Collect(MonoSingleton<NetServiceMgr>.instance.basicMission[i].curid);
                if (Cnt >= Colt)
                {
                    DMissionList.Add(MonoSingleton<NetServiceMgr>.instance.basicMission[i].seq);
                    BMissionIDs.Add(MonoSingleton<NetServiceMgr>.instance.basicMission[i].curid);
                }
            }
            if (DMissionList.Count == 0)
                return;
            // The basic chain walks DMissionList from BMissionCnt 0, sending by seq.
            BMissionCnt = 0;
            MonoSingleton<NetServiceMgr>.instance.SendReward_QuestClear(DMissionList[0]);
            MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1001;
            beforeLevel = MonoSingleton<NetServiceMgr>.instance.userData.gLv;
        }
    }

    private bool CheckAgainBasicMisson()
    {
        // After a round of claims, re-checks each queued seq through basicMission[seq - 1], with
        // seq taken as 1-based. Any entry still complete is appended again. If nothing was
        // appended it returns false. Otherwise it drops the original Count entries from the front
        // of both lists and returns true. For example, [2, 5] where only 5 is still done becomes
        // [2, 5, 5] and then [5].
        int Count = DMissionList.Count;
        if (Count == 0)
            return false;
        for (int i = 0; i < Count; i++)
        {
            int MissionSeq = DMissionList[i];
            if (MissionSeq == -1)
                continue;
            int Cnt = 0;
            if (MissionSeq == (int)BASIC_MISSION_SEQ.BUILD_COUNT || MissionSeq == (int)BASIC_MISSION_SEQ.COST_USE_COUNT)
            {
                Cnt = MonoSingleton<NetServiceMgr>.instance.basicMission[MissionSeq - 1].collect;
            }
            else
            {
                Cnt = MonoSingleton<SysDataMgr>.instance.CheckCurrSpecialMission_Count(
                    MonoSingleton<NetServiceMgr>.instance.basicMission[MissionSeq - 1].curid, MissionSeq, MonoSingleton<SysDataMgr>.instance.GetBasicMission_Collect(
                    MonoSingleton<NetServiceMgr>.instance.basicMission[MissionSeq - 1].curid), true);
            }
            int Colt = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Collect(MonoSingleton<NetServiceMgr>.instance.basicMission[MissionSeq - 1].curid);
            if (Cnt >= Colt)
            {
                DMissionList.Add(MissionSeq);
                BMissionIDs.Add(MonoSingleton<NetServiceMgr>.instance.basicMission[MissionSeq - 1].curid);
            }
        }
        BMissionCnt = 0;
        if (Count == DMissionList.Count)
            return false;
        for (int i = 0; i < Count; i++)
        {
            DMissionList.RemoveAt(0);
            BMissionIDs.RemoveAt(0);
        }
        return true;
    }

    /**
     * 임무 모두 보상 받으면 레벨업
     */
    private bool IsLevelUpAfterRecvAll()
    {
        // Uses basicMission[1] as the level-up mission line. It is claimable when its counted
        // progress reaches its collect target.
        int Colt = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Collect(MonoSingleton<NetServiceMgr>.instance.basicMission[1].curid);
        int Cnt = MonoSingleton<SysDataMgr>.instance.CheckCurrSpecialMission_Count(MonoSingleton<NetServiceMgr>.instance.basicMission[1].curid, (int)BASIC_MISSION_SEQ.LEVEL_UP_COUNT, Colt, false);
        if (Cnt >= Colt)
            return true;
        return false;
    }

    private void CheckOpenContents()
    {
        // Unlock thresholds: level 7 raid (IsContentsOpen[2]), 5 patrol ([0]), 3 guild ([1]). A
        // higher threshold also opens lower locked ones, and each popup's first string equals how
        // many flags that branch opens. For example, a level 7 player with nothing open gets all
        // three flags set and the strings "3" and "7".
        if (MonoSingleton<NetServiceMgr>.instance.userData.gLv >= 7 && !MonoSingleton<MainMenuManager>.instance.isRaidOpen())
        {
            MonoSingleton<MainMenuManager>.instance.IsContentsOpen[2] = 1;
            if (!MonoSingleton<MainMenuManager>.instance.isPatrolOpen())
            {
                if (!MonoSingleton<MainMenuManager>.instance.isGuildOpen())
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "3", "7");
                    MonoSingleton<MainMenuManager>.instance.IsContentsOpen[1] = 1;
                    MonoSingleton<MainMenuManager>.instance.IsContentsOpen[0] = 1;
                }
                else
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "2", "7");
                    MonoSingleton<MainMenuManager>.instance.IsContentsOpen[0] = 1;
                }
            }
            else
            {
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "1", "7");
            }
            // The flags are saved right after they change, so Awake's LoadContentsState sees them
            // next time.
            MonoSingleton<MainMenuManager>.instance.SaveContentsState();
        }
        else if (MonoSingleton<NetServiceMgr>.instance.userData.gLv >= 5 && !MonoSingleton<MainMenuManager>.instance.isPatrolOpen())
        {
            MonoSingleton<MainMenuManager>.instance.IsContentsOpen[0] = 1;
            MonoSingleton<MainMenuManager>.instance.SaveContentsState();
            if (!MonoSingleton<MainMenuManager>.instance.isGuildOpen())
            {
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "2", "5");
                MonoSingleton<MainMenuManager>.instance.IsContentsOpen[1] = 1;
            }
            else
            {
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "1", "5");
            }
            MonoSingleton<MainMenuManager>.instance.SaveContentsState();
        }
        else if (MonoSingleton<NetServiceMgr>.instance.userData.gLv >= 3 && !MonoSingleton<MainMenuManager>.instance.isGuildOpen())
        {
            MonoSingleton<MainMenuManager>.instance.IsContentsOpen[1] = 1;
            MonoSingleton<MainMenuManager>.instance.SaveContentsState();
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "1", "3");
        }

    }
    
	/// <summary>
	/// Per-frame dispatcher, in priority order. A pending card-tab restart comes first, then server
	/// shutdown, account interlock, a music reset, and one of the bonus, level-up, tutorial-bonus
	/// or guild-expel popups. Content unlocks follow, then replies keyed by currProtocol and
	/// showPopupNum, and finally the back key. Most branches return, so one event is handled per
	/// frame.
	/// </summary>
	private void LateUpdate()
    {
        if (isRestartMenu3)
        {
            setUI_CardCorou = StartCoroutine(StartSetMainCard());
            isRestartMenu3 = false;
        }

        GameObject mTmpObj = null;

        // Shutdown returns every frame, skipping everything below, the back key included.
        // SERVER_END_ACTIVE 2 keeps the flag set, so the update popup stays the only path. Any
        // other value shows its popup once and clears the flag.
        if (MonoSingleton<NetServiceMgr>.instance.SERVER_END)
        {
            if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.NONE)
            {
                if (MonoSingleton<NetServiceMgr>.instance.SERVER_END_ACTIVE == 2)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SERVER_UPDATE1, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "SERVER_UPDATE1");
                }
                else
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SERVER_NOT_BATTLE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "SERVER_NOT_BATTLE");
                    MonoSingleton<NetServiceMgr>.instance.SERVER_END = false;
                }
            }
            return;
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_NOTI_GET_MSG_RET" && MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1100)
        {
            MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ACCOUNT_INTERLOCK_END, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ACCOUNT_INTERLOCK_END");
            return;
        }

        if (MonoSingleton<MainMenuManager>.instance.resetCommBgm)
        {
            SetCommandBgm();
            MonoSingleton<MainMenuManager>.instance.resetCommBgm = false;
        }

        if (MonoSingleton<NetServiceMgr>.instance.inAppBonusActive)
        {
            // Waits for the command center with no popup open. The flag is cleared only once the
            // DX bonus popup is actually requested.
            if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
                return;
            if (MonoSingleton<MainMenuManager>.instance.currMenuState != MAIN_MENU.COMMAND_CENTER)
                return;

            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.LOGIN_BONUS_DX, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
            MonoSingleton<NetServiceMgr>.instance.inAppBonusActive = false;
            return;
        }
        else if (MonoSingleton<NetServiceMgr>.instance.bBonus == 1 && MonoSingleton<NetServiceMgr>.instance.loginBonus != null && !MonoSingleton<SysDataMgr>.instance.CheckTutorial() && !MonoSingleton<PopupWinManager>.instance.saveLoginBonus)
        {
            if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
                return;
            if (MonoSingleton<MainMenuManager>.instance.currMenuState != MAIN_MENU.COMMAND_CENTER)
                return;

            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.LOGIN_BONUS, POPUP_TYPE.OK, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
            MonoSingleton<SysDataMgr>.instance.CommVoice("031", false);
            return;
        }
        else if (MonoSingleton<NetServiceMgr>.instance.userLevelUp)
        {            
            if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
                return;

            // Raises maxLimit by the levels gained since the claim started. For example,
            // beforeLevel 4 and gLv 6 add 2. beforeLevel 0 means no level was recorded, so 1 is
            // added. The open popup stops this from running twice.
            if (beforeLevel == 0)
            {
                MonoSingleton<NetServiceMgr>.instance.userData.maxLimit++;
            }
            else
            {
                MonoSingleton<NetServiceMgr>.instance.userData.maxLimit += (MonoSingleton<NetServiceMgr>.instance.userData.gLv - beforeLevel);
            }
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.USER_LEVELUP, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "USER_LEVELUP");
            MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
            return;
        }
        else if (MonoSingleton<SysDataMgr>.instance.tutoLoginBonus)
        {
            // The tutorial login bonus stops the music and sets resetCommBgm, so the next frame
            // restarts the commander's music. It sends the bonus when bBonus is 1; otherwise it
            // sets the net state to RECVE_SUCCESS.
            MonoSingleton<VoiceHandler>.instance.StopMusic();
            MonoSingleton<MainMenuManager>.instance.resetCommBgm = true;
            if (MonoSingleton<NetServiceMgr>.instance.bBonus == 1)
            {
                MonoSingleton<NetServiceMgr>.instance.SendLoginBonus();
                MonoSingleton<SysDataMgr>.instance.tutoLoginBonus = false;
                return;
            }
            else
            {
                MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.RECVE_SUCCESS;
                MonoSingleton<SysDataMgr>.instance.tutoLoginBonus = false;
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.myGuildState == (int)G_STATE.BEEXPELLED && MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.COMMAND_CENTER)
        {
            // Guild expulsion is announced only in the command center, and myGuildState is reset
            // to 0 so it shows once.
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.G_EXIT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "G_EXIT");
            MonoSingleton<NetServiceMgr>.instance.myGuildState = 0;
            return;
        }

        if (MonoSingleton<MainMenuManager>.instance.isUpdateContents)
        {
            if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
                return;
            // Content unlocks wait until no popup is open and the claim-all totals and
            // showPopupNum are back to zero, so the unlock popup never overlaps the reward popups.
            if (DMissionItems.Count == 0 && AllGold == 0 && AllPoint == 0 && MonoSingleton<NetServiceMgr>.instance.showPopupNum == 0)
            {
                MonoSingleton<MainMenuManager>.instance.isUpdateContents = false;
                CheckOpenContents();
                return;
            }
        }


        // From here each server reply is matched by currProtocol and a showPopupNum code. The
        // handler resets the code, or moves it to the next step, so each reply is acted on once.
        if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_MAIL_NEW_CHECK_RET")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1000)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                CheckNewInfo();
            }
        }
        // 카드 강화 관련
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_CARD_OPT")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 13)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                // Adds the reward at sendTotalCount, then moves on. For example, with
                // mRwCardOpt_MakeCnt 2, the first reply adds entry 0, requests the second item
                // from inAppBonusGet and returns. The next reply adds entry 1 and shows the reward
                // popup.
                MonoSingleton<NetServiceMgr>.instance.PushMyCharacInven(MonoSingleton<NetServiceMgr>.instance.getRewardItemID[MonoSingleton<NetServiceMgr>.instance.sendTotalCount],
                    MonoSingleton<NetServiceMgr>.instance.getRewardSlots[MonoSingleton<NetServiceMgr>.instance.sendTotalCount],
                    MonoSingleton<NetServiceMgr>.instance.getRewardCnts[MonoSingleton<NetServiceMgr>.instance.sendTotalCount], 1, 0,
                    MonoSingleton<NetServiceMgr>.instance.retCardOpt1, MonoSingleton<NetServiceMgr>.instance.retCardOpt2, MonoSingleton<NetServiceMgr>.instance.retCardOpt3);
                MonoSingleton<NetServiceMgr>.instance.sendTotalCount++;
                if (MonoSingleton<NetServiceMgr>.instance.sendTotalCount < MonoSingleton<NetServiceMgr>.instance.mRwCardOpt_MakeCnt)
                {
                    MonoSingleton<NetServiceMgr>.instance.getRewardItemID[1] = MonoSingleton<NetServiceMgr>.instance.inAppBonusGet.i2;
                    MonoSingleton<NetServiceMgr>.instance.getRewardSlots[1] = MonoSingleton<NetServiceMgr>.instance.inAppBonusGet.slot2;
                    MonoSingleton<NetServiceMgr>.instance.getRewardCnts[1] = MonoSingleton<NetServiceMgr>.instance.inAppBonusGet.cnt2;
                    MonoSingleton<NetServiceMgr>.instance.SendCardOpt(MonoSingleton<NetServiceMgr>.instance.inAppBonusGet.slot2, (int)MONEY_STACK_ARM_TYPE.STACK_TYPE, MonoSingleton<NetServiceMgr>.instance.inAppBonusGet.cnt2);
                    return;
                }
                else
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.COMMON_ITEM_REWARD, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                }
            }
            else if (MonoSingleton<NetServiceMgr>.instance.getCha != null && MonoSingleton<NetServiceMgr>.instance.getCha.ret == (int)GACHA_RET.GACHA_SUCCESS)
            {
                // ret is set to 100 so this success is not handled again on the next frame. In the
                // tutorial the result is reported instead of opening the gacha screen.
                MonoSingleton<NetServiceMgr>.instance.getCha.ret = 100;
                if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
                {
                    MonoSingleton<NetServiceMgr>.instance.SendTute_Result((int)TutoCheckType.TUTO_GACHA);
                }
                else
                {
                    mTmpObj = GameObject.Find("UI_GetCha");
                    // Creates the gacha result screen if it is not in the scene; otherwise
                    // restarts its single pull.
                    if (mTmpObj == null)
                    {
                        MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_GetCha").name = "UI_GetCha";
                    }
                    else
                    {
                        mTmpObj.GetComponent<UI_GetCha>().ReStartSingleGacha();
                    }
                }
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_PREMIUM_GET_TODAY_RET")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.RECIEVE_DX_BONUS, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "RECIEVE_DX_BONUS");
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GACHA_MULTI_RET")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 101)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
                mTmpObj = GameObject.Find("UI_GetCha");
                if (mTmpObj == null)
                {
                    MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_GetCha").name = "UI_GetCha";
                }
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_AVATA_SET")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                // The server accepted the aide, so currAvataID becomes the selected aide.
                // BackSubMenu1_4 at level 1 then finds no difference and only closes the aide
                // page.
                MonoSingleton<NetServiceMgr>.instance.currAvataID = MonoSingleton<NetServiceMgr>.instance.avataInven[selectAideCharacNum].idx;
                MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 1;
                BackSubMenu1_4();
                SetCommandBgm();
                MonoSingleton<SysDataMgr>.instance.CommVoice("034", false);
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CHANGE_OK, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CHANGE_OK");
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_AVATA_COSTUME_SET")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                // Same as the aide case, with the new avatar id being the base plus the chosen
                // costume offset.
                MonoSingleton<NetServiceMgr>.instance.currAvataID = commanderBasicId + selectAideCostumeNum;
                MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 2;
                BackSubMenu1_4();
                SetCommandBgm();
                MonoSingleton<SysDataMgr>.instance.CommVoice("075", false);
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CHANGE_OK, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CHANGE_OK");
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_MAIL_GET_LATEST_LIST_RET")
        {
            // Mail and gift lists open only from the command center. Code 10 is mail and 11 is
            // gift, and an empty list shows a notice instead.
            if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.COMMAND_CENTER)
            {
                if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
                {
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                    if (MonoSingleton<NetServiceMgr>.instance.mailListCount == 0)
                    {
                        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_MAIL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_MAIL");
                        return;
                    }
                    MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
                    prevSubMenu1 = 24;
                    MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;

                    MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.COMMAND_CENTER, MAIN_MENU.MAIL, false, false);
                }
                else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
                {
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                    if (MonoSingleton<NetServiceMgr>.instance.giftListCount == 0)
                    {
                        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_REWARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_REWARD");
                        return;
                    }
                    MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
                    prevSubMenu1 = 25;
                    MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;

                    MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.COMMAND_CENTER, MAIN_MENU.GIFT, false, false);
                }
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GET_DAY_QUEST_STATE_RET")
        {
            // Daily quest state: code 10 opens the mission page. Code 501 lights the badge and
            // checks mail when a new daily mission exists; otherwise it moves on to the basic
            // quests. Code 601 always moves on to the basic quests.
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                commCharacRoot.SetActive(false);
                commCharacEff.SetActive(false);
                SetMission_Page();
                return;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 501)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                if (MonoSingleton<MainMenuManager>.instance.CheckNewDailyMission())
                {
                    ExMark[0].SetActive(true);
                    MonoSingleton<NetServiceMgr>.instance.SendMail_NewCheck(1);
                }
                else
                {
                    MonoSingleton<NetServiceMgr>.instance.SendBasicQuest_State((byte)DAY_MISSION_BASIC_TYPE.BASIC_TYPE);
                }
                return;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 601)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                MonoSingleton<NetServiceMgr>.instance.SendBasicQuest_State((byte)DAY_MISSION_BASIC_TYPE.BASIC_TYPE);
                return;
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_BASIC_QUEST_STATE_RET")
        {
            // Basic quest state: code 10 draws the list, code 502 sets the badge from
            // CheckNewBasicMission and then checks mail, and code 602 clears the badge.
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                SetInvenList();
                return;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 502)
            {
                if (MonoSingleton<MainMenuManager>.instance.CheckNewBasicMission())
                {
                    ExMark[0].SetActive(true);
                }
                else
                {
                    ExMark[0].SetActive(false);
                }
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                MonoSingleton<NetServiceMgr>.instance.SendMail_NewCheck(1);
                return;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 602)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                ExMark[0].SetActive(false);
                return;
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_REWARD_DAY_QUEST_CLEAR_RET")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                // Single daily claim: the selected row is marked claimed and its list slot is
                // flagged for redraw.
                MonoSingleton<NetServiceMgr>.instance.dayMisson[MonoSingleton<NetServiceMgr>.instance.listItemSelecIdx].today = 1;
                MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[MonoSingleton<NetServiceMgr>.instance.listItemSelecIdx] = true;
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.COMMON_ITEM_REWARD, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1002)
            {
                // Claim-all step: marks the front mission claimed, adds its points, gold and
                // non-zero rewards, then dequeues it. For example, queue [3, 7] becomes [7] and
                // mission 7 is sent next with code 1001. When the queue empties, the chain either
                // hands off to the level-up popup (1003) or shows the collected rewards.
                MonoSingleton<NetServiceMgr>.instance.dayMisson[DMissionList[0]].today = 1;
                AllPoint += MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].pt;
                AllGold += MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].gold;
                if (MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].rwd1 != 0)
                {
                    DMissionItems.Add(MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].rwd1);
                    MissionCnt.Add((int)MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].cnt1);
                }
                if (MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].rwd2 != 0)
                {
                    DMissionItems.Add(MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].rwd2);
                    MissionCnt.Add((int)MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].cnt2);
                }
                if (MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].rwd3 != 0)
                {
                    DMissionItems.Add(MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].rwd3);
                    MissionCnt.Add((int)MonoSingleton<SysDataMgr>.instance.DailyMission[DMissionList[0]].cnt3);
                }
                MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[DMissionList[0]] = true;
                DMissionList.RemoveAt(0);
                if (DMissionList.Count == 0)
                {
                    if (beforeLevel < MonoSingleton<NetServiceMgr>.instance.userData.gLv)
                    {
                        MonoSingleton<NetServiceMgr>.instance.userLevelUp = true;
                        MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1003;
                    }
                    else
                    {
                        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                        MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
                    }
                }
                else
                {
                    MonoSingleton<NetServiceMgr>.instance.SendGetDay_QuestClear(MonoSingleton<NetServiceMgr>.instance.dayMisson[DMissionList[0]].id);
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1001;
                }
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1003)
            {
                // Waits until the level-up popup has cleared userLevelUp before showing the
                // collected rewards.
                if (MonoSingleton<NetServiceMgr>.instance.userLevelUp)
                    return;
                MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[MonoSingleton<NetServiceMgr>.instance.listItemSelecIdx] = true;
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1004)
            {
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 2000)
            {
                // Ends the daily chain early. Without a level-up and with nothing collected,
                // beforeLevel and the code are reset before the popup.
                DMissionList.Clear();
                if (beforeLevel < MonoSingleton<NetServiceMgr>.instance.userData.gLv)
                {
                    MonoSingleton<NetServiceMgr>.instance.userLevelUp = true;
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1003;
                }
                else
                {
                    if (DMissionItems.Count == 0)
                    {
                        beforeLevel = 0;
                        MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                    }
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                    MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
                    beforeLevel = 0;
                }
            }
        }
        else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_REWARD_BASIC_QUEST_CLEAR_RET")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                int mBaiscMissionIndex = MonoSingleton<NetServiceMgr>.instance.basicMission[MonoSingleton<NetServiceMgr>.instance.listItemSelecIdx].seq;
                // Single basic claim. Missions whose seq lies outside BUILD_COUNT to
                // COST_USE_COUNT restart their progress at 0. Every claimed line advances to its
                // next curid.
                if (mBaiscMissionIndex < (int)BASIC_MISSION_SEQ.BUILD_COUNT || mBaiscMissionIndex > (int)BASIC_MISSION_SEQ.COST_USE_COUNT)
                {
                    MonoSingleton<NetServiceMgr>.instance.basicMission[MonoSingleton<NetServiceMgr>.instance.listItemSelecIdx].collect = 0;
                }
                int tmpCurID = MonoSingleton<NetServiceMgr>.instance.basicMission[MonoSingleton<NetServiceMgr>.instance.listItemSelecIdx].curid;
                int NextCurID = MonoSingleton<SysDataMgr>.instance.GetBasicMission_NextID(mBaiscMissionIndex, tmpCurID);
                MonoSingleton<NetServiceMgr>.instance.basicMission[MonoSingleton<NetServiceMgr>.instance.listItemSelecIdx].curid = MonoSingleton<SysDataMgr>.instance.GetBasicMission_NextID(mBaiscMissionIndex, tmpCurID);
                MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[MonoSingleton<NetServiceMgr>.instance.listItemSelecIdx] = true;
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.COMMON_ITEM_REWARD, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1002)
            {
                // Claim-all step for basic missions: adds the rewards of BMissionIDs[BMissionCnt]
                // and advances that line's curid. After the last entry, code 1010 is set and the
                // queues are cleared; otherwise the next seq is sent with code 1001.
                AllPoint += MonoSingleton<SysDataMgr>.instance.GetBasicMission_Point(BMissionIDs[BMissionCnt]);
                AllGold += MonoSingleton<SysDataMgr>.instance.GetBasicMission_Gold(BMissionIDs[BMissionCnt]);
                int Cnt01 = MonoSingleton<SysDataMgr>.instance.GetBasicMission_rwd1(BMissionIDs[BMissionCnt]);
                int Cnt02 = MonoSingleton<SysDataMgr>.instance.GetBasicMission_rwd2(BMissionIDs[BMissionCnt]);
                int Cnt03 = MonoSingleton<SysDataMgr>.instance.GetBasicMission_rwd3(BMissionIDs[BMissionCnt]);
                if (Cnt01 != 0)
                {
                    DMissionItems.Add(Cnt01);
                    MissionCnt.Add(MonoSingleton<SysDataMgr>.instance.GetBasicMission_cnt1(BMissionIDs[BMissionCnt]));
                }
                if (Cnt02 != 0)
                {
                    DMissionItems.Add(Cnt02);
                    MissionCnt.Add(MonoSingleton<SysDataMgr>.instance.GetBasicMission_cnt2(BMissionIDs[BMissionCnt]));
                }
                if (Cnt03 != 0)
                {
                    DMissionItems.Add(Cnt03);
                    MissionCnt.Add(MonoSingleton<SysDataMgr>.instance.GetBasicMission_cnt3(BMissionIDs[BMissionCnt]));
                }
                int NextCurID = MonoSingleton<SysDataMgr>.instance.GetBasicMission_NextID(MonoSingleton<NetServiceMgr>.instance.basicMission[DMissionList[BMissionCnt] - 1].seq,
                    MonoSingleton<NetServiceMgr>.instance.basicMission[DMissionList[BMissionCnt] - 1].curid);
                MonoSingleton<NetServiceMgr>.instance.basicMission[DMissionList[BMissionCnt] - 1].curid = NextCurID;
                BMissionCnt++;
                if (DMissionList.Count == BMissionCnt)
                {
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1010;
                    BMissionIDs.Clear();
                    DMissionList.Clear();
                }
                else
                {
                    MonoSingleton<NetServiceMgr>.instance.SendReward_QuestClear(DMissionList[BMissionCnt]);
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1001;
                }
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1003)
            {
                if (MonoSingleton<NetServiceMgr>.instance.userLevelUp)
                    return;
                // Redraws every basic row and shows the collected rewards, but only after the
                // level-up popup has finished.
                for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.basicMission.Length; i++)
                {
                    MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[i] = true;
                }
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1004)
            {
                for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.basicMission.Length; i++)
                {
                    MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[i] = true;
                }
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1010)
            {
                // After the basic chain, a higher gLv routes to the level-up popup (1003);
                // otherwise straight to the reward popup (1004).
                if (beforeLevel < MonoSingleton<NetServiceMgr>.instance.userData.gLv)
                {
                    MonoSingleton<NetServiceMgr>.instance.userLevelUp = true;
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1003;
                }
                else
                {
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1004;
                }
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1005)
            {
                // Re-checks for missions completed by the claims just made. If any exist, the next
                // round is sent. If not, the level-up mission (basicMission[1]) is queued and
                // claimed when complete and its line is not finished (curid -1). Failing that, the
                // level-up popup or the reward popup follows.
                bool GetNewMission = CheckAgainBasicMisson();
                if (GetNewMission)
                {
                    MonoSingleton<NetServiceMgr>.instance.SendReward_QuestClear(DMissionList[BMissionCnt]);
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1001;
                }
                else
                {
                    DMissionList.Clear();
                    BMissionIDs.Clear();
                    bool IsLevelUp = IsLevelUpAfterRecvAll();
                    if (IsLevelUp)
                    {
                        if (MonoSingleton<NetServiceMgr>.instance.basicMission[1].curid == -1)
                        {
                            for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.basicMission.Length; i++)
                            {
                                MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[i] = true;
                            }
                            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                            MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
                            return;
                        }
                        MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1001;
                        DMissionList.Add((int)BASIC_MISSION_SEQ.LEVEL_UP_COUNT);
                        BMissionIDs.Add(MonoSingleton<NetServiceMgr>.instance.basicMission[1].curid);
                        MonoSingleton<NetServiceMgr>.instance.SendReward_QuestClear((int)BASIC_MISSION_SEQ.LEVEL_UP_COUNT);
                    }
                    else if (beforeLevel < MonoSingleton<NetServiceMgr>.instance.userData.gLv)
                    {
                        MonoSingleton<NetServiceMgr>.instance.userLevelUp = true;
                        MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1003;
                    }
                    else
                    {
                        for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.basicMission.Length; i++)
                        {
                            MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[i] = true;
                        }
                        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                        MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
                    }

                }
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 2000)
            {
                // Ends the basic chain early. The current entry's line is advanced and the queues
                // are cleared; the reward popup shows only if something was collected.
                MonoSingleton<NetServiceMgr>.instance.basicMission[DMissionList[BMissionCnt] - 1].curid = MonoSingleton<SysDataMgr>.instance.GetBasicMission_NextID(
                    MonoSingleton<NetServiceMgr>.instance.basicMission[DMissionList[BMissionCnt] - 1].seq, MonoSingleton<NetServiceMgr>.instance.basicMission[DMissionList[BMissionCnt] - 1].curid);
                for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.basicMission.Length; i++)
                {
                    MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[i] = true;
                }
                BMissionCnt = 0;
                BMissionIDs.Clear();
                DMissionList.Clear();
                if (DMissionItems.Count != 0)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                }
                else
                {
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                }
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
            }
            else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 2010)
            {
                // Ends the chain with nothing collected as a full-inventory notice, or shows what
                // was collected.
                BMissionCnt = 0;
                BMissionIDs.Clear();
                DMissionList.Clear();
                if (DMissionItems.Count == 0)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ITEM_FULL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ITEM_FULL");
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                }
                else
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_MISSION_ALL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
                    MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
                }
            }
        }

        //뒤로가기
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Clear))
        {
            // Back key, outside the tutorial only. Scenario or effect playback swallows it. An
            // open popup is closed, except the voice-check popup, and the recon popups also send
            // patrol back to page 3. Otherwise the open screen steps back one page, and if nothing
            // is left to close, the exit confirmation shows.
            if (!MonoSingleton<SysDataMgr>.instance.CheckTutorial())
            {
                if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
                    return;

                if (GameObject.Find("UI_ScenarioMod"))
                    return;

                if (MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying)
                    return;

                if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
                {
                    // 보이스 처리중 인 팝업은 창을 닫지 못한다.
                    if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CHECK_BUNDLE_VOICE)
                        return;

                    if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.SELECT_RECON_AREA)
                    {
                        MonoSingleton<NetServiceMgr>.instance.discoverRewarItemID = null;
                        GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnClickPage3();
                    }
                    else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.SELECT_RECON_CHARACTER)
                    {
                        GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnClickPage3();
                    }

                    // Closing a popup here just sets popupNum to NONE and ends the frame's back
                    // handling.
                    MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
                    return;
                }

                if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.COMMAND_CENTER)
                {
                    // In the command center, only the mission page (5) and personnel (8) have
                    // their own back step. Anything else falls through to the exit popup.
                    switch (prevSubMenu1)
                    {
                        case 5: //정찰임무
                            ClrMissionPage();
                            return;
                        case 8: //인사재편
                            BackSubMenu1_4();
                            return;
                    }
                }
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.SUB_MENU_1_2)
                {
                    // E) 사령부 - 육성 9도 메인 화면에서 Button 이 제거
                    GameObject.Find("UI_Sub1_2").GetComponent<UI_SubMenu1_2>().OnClickBackSubMenu();
                    return;
                }
                // E) 사령부 - 정찰 9도 메인 화면에서 Button 이 제거
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.SUB_MENU_1_3)
                {
                    GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnClickBackSubMenu();
                    return;
                }
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.GUILD)
                {
                    GameObject.Find("UI_Guild").GetComponent<UI_Guild>().OnClickBackSubMenu();
                    return;
                }
                // 옵션
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.OPTION)
                {
                    GameObject.Find("UI_Option").GetComponent<UI_Option>().OnClickBackBtn();
                    return;
                }
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.SHOP)
                {
                    GameObject.Find("UI_Shop").GetComponent<UI_Shop>().OnClickBackSubMenu();
                    return;
                }
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.MAIL)
                {
                    GameObject.Find("UI_Mail").GetComponent<UI_Mail>().OnClickBackSubMenu();
                    return;
                }
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.GIFT)
                {
                    GameObject.Find("UI_Gift").GetComponent<UI_Gift>().OnClickBackSubMenu();
                    return;
                }
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.COMBAT_PLACE)
                {
                    // Combat sub-pages 1 to 10 each map to one back method. For pages 4 and 5, the
                    // target depends on battle mode. In other modes page 4 does nothing, and page
                    // 5 picks by whether the friend panel is open.
                    if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum != 0)
                    {
                        UI_CombatPlace mUI_CombatPlace = GameObject.Find("UI_CombatPlace").GetComponent<UI_CombatPlace>();
                        switch (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum)
                        {
                            // B) 전장스테이지-SubPage1
                            case 1:
                                mUI_CombatPlace.OnClickBackPage2();
                                break;
                            // C) 전장스테이지-GameInfo
                            case 2:
                                mUI_CombatPlace.OnClickBackPage3();
                                break;
                            // D) 편성
                            case 3:
                                mUI_CombatPlace.OnClickBackPage4();
                                break;
                            // E) Main: 일반작전
                            case 4:
                                if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.GENERAL)
                                {
                                    mUI_CombatPlace.OnClickBackPage5();
                                }
                                else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
                                {
                                    mUI_CombatPlace.OnClickBackPage4();
                                }
                                break;
                            // F) 지원
                            case 5:
                                if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.GENERAL)
                                {
                                    mUI_CombatPlace.OnClickBackPage6();
                                }
                                else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
                                {
                                    if (mUI_CombatPlace.friendPanelObj.activeSelf)
                                    {
                                        mUI_CombatPlace.OnClickBackPage6();
                                    }
                                    else
                                    {
                                        mUI_CombatPlace.OnClickBackPage5();
                                    }
                                }
                                break;
                            case 6:
                                mUI_CombatPlace.ClrTrainPage1();
                                break;
                            case 7:
                                mUI_CombatPlace.ClrTrainPage2();
                                break;
                            case 8:
                                mUI_CombatPlace.ClrTrainPage3();
                                break;
                            case 9:
                                mUI_CombatPlace.ClrControlPage1();
                                break;
                            case 10:
                                mUI_CombatPlace.ClrControlPage2();
                                break;
                        }
                        return;
                    }
                }
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.CHARACTER_INFO)
                {
                    // Character sub-pages map to their close methods. Page 2 closes evolution if
                    // pageNumObj[9] is active, otherwise the material list. Page 3 has no case and
                    // does nothing.
                    if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum != 0)
                    {
                        UI_CharacterInfo mUI_CharacterInfo = GameObject.Find("UI_CharacInfo").GetComponent<UI_CharacterInfo>();
                        switch (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum)
                        {
                            case 1:
                                mUI_CharacterInfo.ClrCharacLevelup();
                                break;
                            case 2:
                                if (mUI_CharacterInfo.pageNumObj[9].activeSelf)
                                {
                                    mUI_CharacterInfo.ClrEvolu();
                                }
                                else
                                {
                                    mUI_CharacterInfo.ClrMaterialCardList();
                                }
                                break;

                            case 4:
                                mUI_CharacterInfo.ClrChGoHome();
                                break;
                            case 5:
                                mUI_CharacterInfo.pageNumObj[5].GetComponent<UI_EqAndEhMain>().OnClickedClrBtn();
                                break;
                            case 6:
                                mUI_CharacterInfo.ClrCharacPhoto();
                                break;
                            case 7:
                                mUI_CharacterInfo.ClrCharacPhotoInfo();
                                break;
                        }
                        return;
                    }
                }
                // F) 이벤트 9도 메인 화면에서 Button 을 제거
                else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.EVENT)
                {
                    // The event screen steps back only from a sub-page. On its top page the key
                    // falls through to the exit popup.
                    if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[4] != 0)
                    {
                        GameObject.Find("UI_Event").GetComponent<UI_Event>().OnClickBackSubMenu();
                        return;
                    }
                }

                // Reached only when no popup, sub-page or secondary screen was left to close, so
                // the back key asks to quit the game.
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GAME_EXIT, POPUP_TYPE.YES_NO, 0, 1, POPUP_REQ_LOCALE.TITLE, string.Empty, "GAME_EXIT");

                return;
            }
        }
    }

    private void OnDestroy()
    {

    }
}
