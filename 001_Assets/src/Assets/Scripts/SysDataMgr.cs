using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using QualaNor;

//========================================================
//
// 시스템 데이터 관리 : the game's state that lives across scenes.
//  - server target and version
//  - scene loading (through 4.Loading) and what the scenes leave for each other
//  - user settings (sound, downloaded bundles, new stage mark) kept in PlayerPrefs
//  - master tables read on first use (Masters / NetTables bundles) and the look-ups on them
//  - UI locks, tutorial and talk (scenario) state, voices, stamina timer, in-app purchase state
//
//========================================================
public class SysDataMgr : MonoSingleton<SysDataMgr>
{
	// 接続先 : the value that means the live server; no debug logs are written there.
	public static class ServerTarget
	{
		public const SERVER_TARGET Normal = SERVER_TARGET.IP_MAIN;
	}

	public const string MasterBundleName = "Masters.assetBundle";
	public const string NetTableBundleName = "NetTables.assetBundle";

	public const string InitSceneName = "1.InitScene";
	public const string LoadingSceneName = "4.Loading";

	// 行動力 회복 : one stamina point comes back every 5 minutes.
	public const int STAMINA_RECOVER_TIME = 300;
	public readonly int STAMINA_RECOVER_MIN = STAMINA_RECOVER_TIME / 60;

	private const int DefaultCardMaxLevel = 100;

	private const string PrefMusic = "SysData.enableMusic";
	private const string PrefFx = "SysData.enableFx";
	private const string PrefVoice = "SysData.enableVoice";
	private const string PrefCheckCard = "SysData.checkCard";
	private const string PrefCheckCharacPrefab = "SysData.checkCharacPrefab";
	private const string PrefCheckResource = "SysData.checkResourceAssetBundle";
	private const string PrefCheckVoice = "SysData.checkVoice";
	private const string PrefCompleteVoice = "SysData.completeVoice";
	private const string PrefNewStage = "SysData.newStageNum";

	// 전투 기록(업적) 설명 : GetScene_AchvDesc(1..11)
	private readonly string[] sceneAchvDesc = new string[]
	{
		"兵科Ⅰの戦姫だけで勝利する",
		"兵科Ⅱの戦姫だけで勝利する",
		"兵科Ⅲの戦姫だけで勝利する",
		"60秒以内に勝利する",
		"全員生存で勝利する",
		"全員がスキルを使って勝利する",
		"配置交代を使って勝利する",
		"サポートを使って勝利する",
		"全員の体力が30%以下で勝利する",
		"全員のスキルゲージが満タンで勝利する",
		"全ての戦果を達成する",
	};

	//========================================
	// server, version, debug switches
	//========================================
	[SerializeField]
	private SERVER_TARGET serverTarget = SERVER_TARGET.IP_LOCAL;

	public SERVER_TARGET Get_Server_target
	{
		get { return serverTarget; }
	}

	public string version
	{
		get { return Application.version; }
	}

	public bool BOT_MAKE = false;
	public bool ACCOUNT_MAKE = false;
	public string BOT_NAME = "_bot";
	public bool STAGE_OPEN = false;
	public bool activePatch = false;

	private bool isInspectionCheckDone = false;

	public bool IsInspectionCheckDone
	{
		get { return isInspectionCheckDone; }
	}

	//========================================
	// scenes
	//========================================
	public string preLoadedSceneName = null;
	public string nextSceneName = null;
	public bool startTitleScene = false;
	public DateTime combackMenuTime;
	public DateTime loadingTimer;
	public int restoreMenuIndex = 0;

	public string loadedLevelName
	{
		get { return Application.loadedLevelName; }
	}

	//========================================
	// user settings (PlayerPrefs) : 1 = on / done, 0 = off / not yet
	//========================================
	public int enableMusic = 1;
	public int enableFx = 1;
	public int enableVoice = 1;
	public int checkCard = 0;
	public int checkCharacPrefab = 0;
	public int checkResourceAssetBundle = 0;
	public int checkVoice = 0;
	public int completeVoice = 0;

	//========================================
	// UI locks
	//========================================
	public bool uiAllButtonLock = false;
	public bool nextTouchLock = false;
	public bool nextTouchLock2 = false;
	public bool onClickCheck = false;
	public bool checkTouchDelay = false;
	public bool checkTouchDelay2 = false;
	public bool fxAnimScenePlaying = false;
	public bool initListReset = false;
	public bool initListPanelSet = false;
	public string eventTrigCickObjName = null;
	public string currEnableClickObjName = null;

	//========================================
	// battle
	//========================================
	public BATTLE_MODE battleMode = BATTLE_MODE.NONE;
	public BATTLE_MODE preMode = BATTLE_MODE.SCENARIO;
	public bool cardBattleMode = false;
	public int commSelectIndex = 0;
	public string lastBossID = null;
	public string curStageFullName = null;
	public string currLoadedCardAssetName = null;
	public float userExpGageAmount = 0f;

	// 시나리오 진행 : the furthest open chapter / stage (1..10) / area (1..5)
	public int openSceneChapter = 0;
	public int openSceneStage = 0;
	public int openSceneArea = 0;
	public int newStageNum = 0;
	public bool newStageOpen = false;
	public int newChapterNum = 0;
	public bool newChapterOpen = false;

	// stamina timer
	public bool startStaminaTimer = false;
	public int staminaRemainTimer = STAMINA_RECOVER_TIME;
	public int staminaMin = 0;
	public int staminaSec = 0;
	private float staminaTick = 0f;

	//========================================
	// tutorial, talk (scenario mode)
	//========================================
	public bool phaseEnd = false;
	public bool IsTutorialSkip = false;
	public bool tutoLoginBonus = false;

	public TALK_MODE talkMode;
	public int talkReturnType = 0;
	public string talkCardID2 = null;
	public int talkCardGrade2 = 0;
	public GameObject[] commTalkCharac = null;
	private int loadingTalkCharacCount = 0;

	public bool IsLoadingTutorialTalkChara
	{
		get { return loadingTalkCharacCount > 0; }
	}

	public int smCurrTalkPlayer = 0;
	public SM_EMOTICON emoticonNum;
	public bool smEmoticon = false;
	public bool smStopEmoticon = false;
	public bool smCharacScale = false;
	public bool smCommandAnim = false;
	public bool smCharacJump = false;
	public bool smCharacDown = false;
	public bool smCharacLR_Shake = false;
	public bool smCharacUD_Shake = false;
	public bool smBackLR_Shake = false;
	public bool smBackUD_Shake = false;
	public bool smAllLR_Shake = false;
	public bool smAllUD_Shake = false;
	public bool smInitCharacPos = false;

	//========================================
	// in-app purchase
	//========================================
	public GoogleIAPListener GoogleIAPListenerObj;
	public GoogleIAPStocker GoogleIAPStockerObj;

	//========================================
	// master tables (read on first use)
	//========================================
	private CSCharacterInf[] m_characterInf;
	private CSCardPosData[] m_cardPosData;
	private CSCardPosData[] m_cardPosData2;
	private CSCardPosData[] m_cardPosData3;
	private CSLocalLang[] m_localLang;
	private CSCardOptDesc[] m_cardOptDesc;
	private CSBanWord[] m_banWords;
	private CSInformationTuto[] m_informTuto;
	private CSShopInfo[] m_shopInfo;
	private CSItemPrice[] m_itemPrice;
	private CSLoginBonusTable[] m_LBTable;
	private CSDailyMissionTable[] m_dailyMission;
	private CSBasicMissionTable[] m_basicMission;
	private CSInAppGoods[] m_IAPGoods;
	private int m_cardMaxLevel;

	private readonly System.Random random = new System.Random();

	// 카드 정보 : Masters/CharacInfo.txt
	public CSCharacterInf[] characterInf
	{
		get
		{
			if (m_characterInf == null)
				m_characterInf = LoadTable<CSCharacterInf>(MasterBundleName, "CharacInfo.txt");
			return m_characterInf;
		}
	}

	// 카드 일러스트 위치 : grade 1-3, 4-6, 7-
	public CSCardPosData[] cardPosData
	{
		get
		{
			if (m_cardPosData == null)
				m_cardPosData = LoadTable<CSCardPosData>(MasterBundleName, "cardMakePos1.txt");
			return m_cardPosData;
		}
	}

	public CSCardPosData[] cardPosData2
	{
		get
		{
			if (m_cardPosData2 == null)
				m_cardPosData2 = LoadTable<CSCardPosData>(MasterBundleName, "cardMakePos2.txt");
			return m_cardPosData2;
		}
	}

	public CSCardPosData[] cardPosData3
	{
		get
		{
			if (m_cardPosData3 == null)
				m_cardPosData3 = LoadTable<CSCardPosData>(MasterBundleName, "cardMakePos3.txt");
			return m_cardPosData3;
		}
	}

	// 금지어
	public CSBanWord[] BanWords
	{
		get
		{
			if (m_banWords == null)
				m_banWords = LoadTable<CSBanWord>(MasterBundleName, "BanWord.txt");
			return m_banWords;
		}
	}

	// 정보 튜토리얼 : the same file the talk scene reads in INFORMATION mode
	public CSInformationTuto[] informTuto
	{
		get
		{
			if (m_informTuto == null)
			{
				TextAsset text = Resources.Load("TutoData/inform", typeof(TextAsset)) as TextAsset;
				m_informTuto = ReadTable<CSInformationTuto>(text, "TutoData/inform");
			}
			return m_informTuto;
		}
	}

	// 아이템 정보
	public CSShopInfo[] shopInfo
	{
		get
		{
			if (m_shopInfo == null)
				m_shopInfo = LoadTable<CSShopInfo>(NetTableBundleName, "sv_item.txt");
			return m_shopInfo;
		}
	}

	// 상점 가격
	public CSItemPrice[] itemPrice
	{
		get
		{
			if (m_itemPrice == null)
				m_itemPrice = LoadTable<CSItemPrice>(NetTableBundleName, "sv_item_price.txt");
			return m_itemPrice;
		}
	}

	// 출석 보상 : three weekly sets of 7 rows, then the 30 rows of the premium (DX) bonus
	public CSLoginBonusTable[] LBTable
	{
		get
		{
			if (m_LBTable == null)
				m_LBTable = LoadTable<CSLoginBonusTable>(NetTableBundleName, "sv_login_bonus.txt");
			return m_LBTable;
		}
	}

	// 일일 임무
	public CSDailyMissionTable[] DailyMission
	{
		get
		{
			if (m_dailyMission == null)
				m_dailyMission = LoadTable<CSDailyMissionTable>(NetTableBundleName, "sv_day_quest.txt");
			return m_dailyMission;
		}
	}

	// 기본 임무 : ten rows for each seq, in seq order
	public CSBasicMissionTable[] BasicMission
	{
		get
		{
			if (m_basicMission == null)
				m_basicMission = LoadTable<CSBasicMissionTable>(NetTableBundleName, "sv_basic_quest.txt");
			return m_basicMission;
		}
	}

	// 과금 상품
	public CSInAppGoods[] IAPGoods
	{
		get
		{
			if (m_IAPGoods == null)
				m_IAPGoods = LoadTable<CSInAppGoods>(NetTableBundleName, "sv_inapp_goods.txt");
			return m_IAPGoods;
		}
	}

	private CSLocalLang[] LocalLang
	{
		get
		{
			if (m_localLang == null)
				m_localLang = LoadTable<CSLocalLang>(MasterBundleName, "LocalLang.txt");
			return m_localLang;
		}
	}

	private CSCardOptDesc[] CardOptDesc
	{
		get
		{
			if (m_cardOptDesc == null)
				m_cardOptDesc = LoadTable<CSCardOptDesc>(MasterBundleName, "CardOptDesc.txt");
			return m_cardOptDesc;
		}
	}

	// 카드 최고 레벨 : the last level of the card level table
	private int CardMaxLevel
	{
		get
		{
			if (m_cardMaxLevel == 0)
			{
				m_cardMaxLevel = DefaultCardMaxLevel;
				foreach (CSCardLevel row in LoadTable<CSCardLevel>(NetTableBundleName, "sv_cardlv.txt"))
				{
					if (row.lv > 1)
						m_cardMaxLevel = row.lv;
				}
			}
			return m_cardMaxLevel;
		}
	}

	// the touched object's name, as the event trigger reports it to the handlers
	void OnTouchPress(GameObject go, bool pressed)
	{
		if (pressed) eventTrigCickObjName = go.name;
	}

	void OnDestroy()
	{
		UICamera.onPress -= OnTouchPress;
	}

	//========================================
	// 초기화
	//========================================
	public override void Init()
	{
		enableMusic = PlayerPrefs.GetInt(PrefMusic, 1);
		enableFx = PlayerPrefs.GetInt(PrefFx, 1);
		enableVoice = PlayerPrefs.GetInt(PrefVoice, 1);
		checkCard = PlayerPrefs.GetInt(PrefCheckCard, 0);
		checkCharacPrefab = PlayerPrefs.GetInt(PrefCheckCharacPrefab, 0);
		checkResourceAssetBundle = PlayerPrefs.GetInt(PrefCheckResource, 0);
		checkVoice = PlayerPrefs.GetInt(PrefCheckVoice, 0);
		completeVoice = PlayerPrefs.GetInt(PrefCompleteVoice, 0);
		newStageNum = PlayerPrefs.GetInt(PrefNewStage, 0);
		UICamera.onPress += OnTouchPress;

		// 인앱 결제 : the listener waits inactive until the title turns it on
		if (GoogleIAPListenerObj == null)
		{
			GameObject listenerObj = new GameObject("GoogleIAPListener");
			listenerObj.transform.parent = transform;
			GoogleIAPListenerObj = listenerObj.AddComponent<GoogleIAPListener>();
			listenerObj.SetActive(false);
		}

		if (GoogleIAPStockerObj == null)
		{
			GameObject stockerObj = new GameObject("GoogleIAPStocker");
			stockerObj.transform.parent = transform;
			GoogleIAPStockerObj = stockerObj.AddComponent<GoogleIAPStocker>();
		}
	}

	void Update()
	{
		if (startStaminaTimer)
			UpdateStaminaTimer();
	}

	//========================================
	// server
	//========================================
	public void SetIsInspectionCheckDone(bool mDone)
	{
		isInspectionCheckDone = mDone;
	}

	//========================================
	// scenes
	//========================================
	// 4.Loading 을 거쳐 nextSceneName 으로 간다. 그 외의 씬은 바로 읽는다.
	public void LoadLevel(string mSceneName)
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		loadingTimer = net.GetCurrUtcNow();

		if (mSceneName == LoadingSceneName && !string.IsNullOrEmpty(nextSceneName))
		{
			StartCoroutine(LoadThroughLoadingScene(nextSceneName));
			return;
		}

		Application.LoadLevel(mSceneName);
	}

	IEnumerator LoadThroughLoadingScene(string mNextScene)
	{
		Application.LoadLevel(LoadingSceneName);
		yield return null;
		yield return null;

		// A popup of the scene left (FIND_PVPUSER) goes with it, as each scene's own PopupWinManager started with none.
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		nextSceneName = null;
		yield return Application.LoadLevelAsync(mNextScene);
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	// 처음부터 다시 : back to the first scene as on a new start, the state of this run forgotten: the socket is closed
	// and the managers that live across scenes (this one too) go, so the first scene's own and new ones take their place.
	public void ApplicationResume()
	{
		MonoSingleton<NetServiceMgr>.instance.SocketEnd();
		foreach (GameObject go in FindObjectsOfType<GameObject>())
			if (go.transform.parent == null)
				Destroy(go);
		Application.LoadLevel(InitSceneName);
	}

	//========================================
	// user settings
	//========================================
	public void SaveAudioOpt()
	{
		PlayerPrefs.SetInt(PrefMusic, enableMusic);
		PlayerPrefs.SetInt(PrefFx, enableFx);
		PlayerPrefs.SetInt(PrefVoice, enableVoice);
		PlayerPrefs.Save();
	}

	public void SaveCardCheck()
	{
		checkCard = 1;
		PlayerPrefs.SetInt(PrefCheckCard, checkCard);
		PlayerPrefs.Save();
	}

	public void SaveCharacPrefabCheck()
	{
		checkCharacPrefab = 1;
		PlayerPrefs.SetInt(PrefCheckCharacPrefab, checkCharacPrefab);
		PlayerPrefs.Save();
	}

	public void SaveResourceAssetBundleCheck()
	{
		checkResourceAssetBundle = 1;
		PlayerPrefs.SetInt(PrefCheckResource, checkResourceAssetBundle);
		PlayerPrefs.Save();
	}

	// 음성 다운로드 여부를 물었다 (받았든 안 받았든)
	public void SaveVoiceCheck()
	{
		checkVoice = 1;
		PlayerPrefs.SetInt(PrefCheckVoice, checkVoice);
		PlayerPrefs.Save();
	}

	// 음성 번들을 다 받았다
	public void SaveVoiceComplete()
	{
		completeVoice = 1;
		PlayerPrefs.SetInt(PrefCompleteVoice, completeVoice);
		PlayerPrefs.Save();
	}

	public void SaveNewStage()
	{
		PlayerPrefs.SetInt(PrefNewStage, newStageNum);
		PlayerPrefs.Save();
	}

	//========================================
	// scenario progress
	// openStg / openHardStg : 1CCSSAA (chapter, stage, area)
	//========================================
	public void SetScenarioOpenIdx()
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		if (net.userData == null)
			return;

		int openStg = net.userData.openStg;
		if (net.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
			openStg = net.userData.openHardStg;

		openSceneChapter = Mathf.Max(1, (openStg / 10000) % 100);
		openSceneStage = Mathf.Clamp((openStg / 100) % 100, 1, 10);
		openSceneArea = Mathf.Clamp(openStg % 100, 1, 5);
	}

	// 일반/하드 전환 : the open position of the level now chosen
	public void SwitchScenarioOpenIdx()
	{
		SetScenarioOpenIdx();
	}

	// 열린 지역을 깼다 : the next area opens; past the fifth the next stage, past the tenth the next chapter
	public void SetUpdateScenarioOpenIdx()
	{
		openSceneArea++;
		if (openSceneArea > 5)
		{
			openSceneArea = 1;
			openSceneStage++;

			if (openSceneStage > 10)
			{
				openSceneStage = 1;
				openSceneChapter++;
				newChapterNum = openSceneChapter;
				newChapterOpen = true;
			}

			newStageNum = openSceneStage;
			newStageOpen = true;
			SaveNewStage();
		}
	}

	//========================================
	// tutorial
	//========================================
	// Still in the tutorial: TutorialMgr.StartTutorial ends it (phaseEnd) for a user whose tute is past it; at the
	// title, before it, the log-on's tute says so.
	public bool CheckTutorial()
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		if (net.userData == null || (Application.loadedLevelName == "2.Title" && net.userData.tute >= 6))
			return false;
		return !phaseEnd;
	}

	// 대화 캐릭터(사령관) : 0 = the tutorial's four, 1 = the three of the information talks
	public void LoadCommonTalkCharac(int mType)
	{
		int count = (mType == 0) ? 4 : 3;

		commTalkCharac = new GameObject[count];
		loadingTalkCharacCount = count;

		for (int i = 0; i < count; i++)
		{
			int index = i;
			string bundleName = string.Format("Commander{0}_Low.assetBundle", index + 1);
			string prefabName = string.Format("COM{0}_1.prefab", index + 1);

			DownloadManager.Instance.WaitDownload(bundleName, (data) => {
				GameObject[] loaded = commTalkCharac;
				if (loaded != null && index < loaded.Length)
					loaded[index] = ResourceManager.Get.LoadFromBundle<GameObject>(bundleName, prefabName);
				if (loadingTalkCharacCount > 0)
					loadingTalkCharacCount--;
			});
		}
	}

	// 에디터에서 번들의 셰이더가 분홍색으로 보이는 문제 : the shaders are found again by name
	public void ApplyShaderToUnityEditor(SkeletonAnimation mAnim)
	{
#if UNITY_EDITOR
		if (mAnim == null)
			return;
		Renderer renderer = mAnim.GetComponent<Renderer>();
		if (renderer == null)
			return;
		foreach (Material mat in renderer.sharedMaterials)
		{
			if (mat != null)
				mat.shader = Shader.Find(mat.shader.name);
		}
#endif
	}

	//========================================
	// voices
	//========================================
	private bool CanPlayVoice()
	{
		return enableVoice == 1 && completeVoice == 1;
	}

	private void PlayVoiceClip(string mBundleName, string mClipName)
	{
		if (!CanPlayVoice())
			return;

		AudioClip clip = ResourceManager.Get.LoadFromBundle<AudioClip>(mBundleName, mClipName, false);
		if (clip == null)
			return;

		MonoSingleton<VoiceHandler>.instance.PlayVoice(clip);
	}

	// 카드 음성 : Voice<id>.assetBundle / <id>_<code>.ogg
	public void PlayVoice(string mCardID, string mCode)
	{
		if (string.IsNullOrEmpty(mCardID) || mCardID == "0")
			return;
		PlayVoiceClip("Voice" + mCardID + ".assetBundle", mCardID + "_" + mCode + ".ogg");
	}

	// 몬스터(적 카드) 음성 : event cards speak with the voice of their card
	public void PlayVoiceMons(string mMonsID, string mCode)
	{
		int id;
		if (!int.TryParse(mMonsID, out id))
			return;
		PlayVoice(GetEventCard_ConvertDataID(id).ToString(), mCode);
	}

	// 사령관(부관) 음성 : the commander now chosen; mStop only stops what the commander is saying
	public void CommVoice(string mCode, bool mStop)
	{
		if (mStop)
		{
			MonoSingleton<VoiceHandler>.instance.StopVoice();
			return;
		}

		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		int avataID = net.currAvataID;
		if (avataID <= 0 && net.userData != null)
			avataID = net.userData.avataid;
		if (avataID <= 0)
			return;
		CommVoice(avataID, mCode);
	}

	public void CommVoice(int mAvataID, string mCode)
	{
		PlayVoice(mAvataID.ToString(), mCode);
	}

	// 튜토리얼 음성
	public void PlayVoiceTuto(string mCode)
	{
		if (string.IsNullOrEmpty(mCode) || mCode == "0")
			return;
		PlayVoiceClip("TutoVoice.assetBundle", mCode + ".ogg");
	}

	// 대화 캐릭터 음성 : talk characters 100-109 are the commanders 1-10 (avatars 701001, 702001, ...), the rest cards
	public void PlayVoiceTuto2(int mCharacID, string mCode)
	{
		if (string.IsNullOrEmpty(mCode) || mCode == "0")
			return;
		if (mCharacID >= 100 && mCharacID < 110)
			CommVoice(700000 + (mCharacID - 99) * 1000 + 1, mCode);
		else
			PlayVoice(mCharacID.ToString(), mCode);
	}

	//========================================
	// stamina
	//========================================
	// 서버가 준 다음 회복 시각부터 남은 초를 센다.
	public void SYS_SetGameTimer()
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		int remain = (int)(net.stamina_FillTime - net.GetCurrUtcNow()).TotalSeconds;

		remain %= STAMINA_RECOVER_TIME;
		if (remain <= 0)
			remain += STAMINA_RECOVER_TIME;

		staminaRemainTimer = remain;
		staminaTick = 0f;
		startStaminaTimer = true;
		UpdateStaminaLabel();
	}

	private void UpdateStaminaTimer()
	{
		staminaTick += Time.deltaTime;
		while (staminaTick >= 1f)
		{
			staminaTick -= 1f;
			staminaRemainTimer--;
		}

		while (staminaRemainTimer <= 0)
		{
			staminaRemainTimer += STAMINA_RECOVER_TIME;

			NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
			if (net.userData != null && net.userData.curStm < net.userData.maxLimit)
				net.userData.curStm++;
		}

		UpdateStaminaLabel();
	}

	private void UpdateStaminaLabel()
	{
		staminaMin = staminaRemainTimer / 60;
		staminaSec = staminaRemainTimer % 60;
	}

	//========================================
	// local text
	//========================================
	public string GetLocalText(int mIndex)
	{
		CSLocalLang[] texts = LocalLang;
		if (mIndex < 0 || mIndex >= texts.Length || texts[mIndex] == null)
			return string.Empty;

		if (!string.IsNullOrEmpty(texts[mIndex].JP))
			return texts[mIndex].JP;
		return texts[mIndex].EN ?? string.Empty;
	}

	public string GetScene_AchvDesc(int mAchvID)
	{
		if (mAchvID < 1 || mAchvID > sceneAchvDesc.Length)
			return string.Empty;
		return sceneAchvDesc[mAchvID - 1];
	}

	//========================================
	// cards
	//========================================
	private CSCharacterInf FindCharacter(int mID)
	{
		CSCharacterInf[] table = characterInf;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i].id == mID)
				return table[i];
		}
		return null;
	}

	private CSCharacterInf FindCharacter(string mID)
	{
		int id;
		if (!int.TryParse(mID, out id))
			return null;
		return FindCharacter(id);
	}

	public string GetCharacName(string mID)
	{
		CSCharacterInf inf = FindCharacter(mID);
		return inf != null ? inf.S_name : string.Empty;
	}

	public int GetCharacCorp(string mID)
	{
		CSCharacterInf inf = FindCharacter(mID);
		return inf != null ? inf.corp : 0;
	}

	public int GetCharacSubset(string mID)
	{
		CSCharacterInf inf = FindCharacter(mID);
		return inf != null ? inf.subset : 0;
	}

	// 출연 작품명 : the profile of a card of that subset
	public string GetCardSubsetName(int mSubset)
	{
		CSCharacterInf[] table = characterInf;
		CSCardProfile[] profiles = MonoSingleton<MasterManager>.instance.CardProfiles;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i].subset != mSubset)
				continue;
			for (int j = 0; j < profiles.Length; j++)
			{
				if (profiles[j].id == table[i].id)
					return profiles[j].subset;
			}
		}
		return string.Empty;
	}

	// 성장 곡선 : 1 = even, 2 = early, 3 = late; the whole gap is reached at the highest level
	public float CalcLevelUp_Data(int mType, int mGap, int mLevel)
	{
		if (mLevel <= 1 || mGap == 0)
			return 0f;

		double rate = (double)(mLevel - 1) / (CardMaxLevel - 1);
		switch (mType)
		{
		case 2:
			rate = Math.Sqrt(rate);
			break;
		case 3:
			rate = rate * rate;
			break;
		}
		return (float)(mGap * rate);
	}

	private int GrowType(string mGrow)
	{
		int type;
		return int.TryParse(mGrow, out type) ? type : 1;
	}

	private int GrowStatus(int mBase, int mMax, string mGrow, int mLevel)
	{
		return (int)Math.Round(mBase + CalcLevelUp_Data(GrowType(mGrow), mMax - mBase, mLevel));
	}

	public int GetCharacAtk(string mID, int mLevel)
	{
		CSCharacterInf inf = FindCharacter(mID);
		return inf != null ? GrowStatus(inf.atk, inf.maxatk, inf.atkGrow, mLevel) : 0;
	}

	public int GetCharacDef(string mID, int mLevel)
	{
		CSCharacterInf inf = FindCharacter(mID);
		return inf != null ? GrowStatus(inf.def, inf.maxdef, inf.defGrow, mLevel) : 0;
	}

	public int GetCharacHp(string mID, int mLevel)
	{
		CSCharacterInf inf = FindCharacter(mID);
		return inf != null ? GrowStatus(inf.hp, inf.maxhp, inf.hpGrow, mLevel) : 0;
	}

	public int GetCharacCritical(string mID, int mLevel)
	{
		CSCharacterInf inf = FindCharacter(mID);
		return inf != null ? GrowStatus((int)inf.crt, inf.maxcrt, inf.crtGrow, mLevel) : 0;
	}

	public float GetCharacAvoid(string mID, int mLevel)
	{
		CSCharacterInf inf = FindCharacter(mID);
		return inf != null ? GrowStatus((int)inf.avd, inf.maxavd, inf.avdGrow, mLevel) : 0f;
	}

	// 이벤트 카드(1010xx)는 원래 카드(1000xx)의 데이터를 쓴다.
	public int GetEventCard_ConvertDataID(int mCardID)
	{
		if (mCardID > 101000 && mCardID < 102000)
			return mCardID - 1000;
		return mCardID;
	}

	// 일러스트 번들 아이디 : every card's art ships under its own id
	public int TmpChangeID(int mCardID)
	{
		return mCardID;
	}

	public int GetCardMakeDataIndex(string mCardID)
	{
		CSCardPosData[] table = cardPosData;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i].id == mCardID)
				return i;
		}
		return 0;
	}

	public void GetNameTex(string mCardID, Action<Texture2D> mCallback)
	{
		Texture2D tex = Resources.Load("C.NameTex/" + mCardID, typeof(Texture2D)) as Texture2D;
		if (mCallback != null)
			mCallback(tex);
	}

	// 스킬 컷인 : the card's art of that grade step
	public Texture GetSkillTex(string mCardID, int mStep)
	{
		string id = TmpChangeID(Convert.ToInt32(mCardID)).ToString();
		return ResourceManager.Get.LoadFromBundle<Texture2D>(id + ".assetBundle", id + "_" + mStep + ".png", false);
	}

	// 카드 옵션 : ids 1001.. to 5xxx, the thousands are the option's rank
	public string GetCardOptIconName(int mOpt)
	{
		return "option_0" + (mOpt / 1000);
	}

	public string GetCardOptText(int mOpt)
	{
		CSCardOptDesc[] table = CardOptDesc;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i].id == mOpt)
				return table[i].text;
		}
		return string.Empty;
	}

	// 카드 등급 마크 : the highest rank among the card's options
	public Texture SetCardGradeBackGr(int mOpt1, int mOpt2, int mOpt3)
	{
		int rank = Mathf.Max(mOpt1 / 1000, Mathf.Max(mOpt2 / 1000, mOpt3 / 1000));
		if (rank <= 0)
			return null;
		return Resources.Load("CardTex/cardMark_0" + rank, typeof(Texture)) as Texture;
	}

	// 출격 가능한 카드 : not in a deck, not searching, not supporting, not building
	public bool CheckCanDoJobCharacter()
	{
		CSMyCardDeck[] cards = MonoSingleton<NetServiceMgr>.instance.myCardDeck;
		if (cards == null)
			return false;
		for (int i = 0; i < cards.Length; i++)
		{
			if (cards[i] != null && !cards[i].deckSet && !cards[i].discover && !cards[i].support && !cards[i].buidler)
				return true;
		}
		return false;
	}

	//========================================
	// stages
	//========================================
	// 맵 배경 : nine kinds of background, in turn by stage
	public int GetBattleStageBackgrondSpriteType(int mStage)
	{
		if (mStage < 1)
			return 1;
		return (mStage - 1) % 9 + 1;
	}

	// PVP, 방어, 침공의 맵 : a stage of an opened chapter
	public CSBattleStage GetRandomBattleStageData(bool mHard)
	{
		MasterManager master = MonoSingleton<MasterManager>.instance;
		CSBattleStage[] stages;
		if (mHard)
		{
			stages = master.GetChapterHardDataList(MasterManager.ChapterHardNum + 1);
		}
		else
		{
			int chapter = random.Next(1, Mathf.Clamp(openSceneChapter, 1, 10) + 1);
			stages = master.GetChapterDataList(chapter);
		}

		if (stages == null || stages.Length == 0)
			return new CSBattleStage();
		return stages[random.Next(stages.Length)];
	}

	//========================================
	// items
	//========================================
	private CSShopInfo FindItem(int mItemID)
	{
		CSShopInfo[] table = shopInfo;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i].itemcode == mItemID)
				return table[i];
		}
		return null;
	}

	// 1 = card; else the item's type (2, 3, 5 arms, 4 consumable, 10- material)
	public int GetItemType(int mItemID)
	{
		if (mItemID / 100000 == 1 || FindCharacter(mItemID) != null)
			return 1;
		CSShopInfo item = FindItem(mItemID);
		if (item != null)
			return item.itemType;
		return mItemID / 100000;
	}

	public string GetItemName(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		if (item != null)
			return item.itemName;
		return GetCharacName(mItemID.ToString());
	}

	public string GetItemDescInfo(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.itemDesc : string.Empty;
	}

	public int GetItemGrade(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.grade : 0;
	}

	public int GetItemCorpsType(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.corpsType : 0;
	}

	public int GetItemSellPrice(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.sellPrice : 0;
	}

	public bool EnableSellItem(int mItemID)
	{
		return GetItemSellPrice(mItemID) > 0;
	}

	public int GetItemAtk(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.itemATK : 0;
	}

	public int GetItemDef(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.itemDEF : 0;
	}

	public int GetItemHp(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.itemHP : 0;
	}

	public int GetItemAcc(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.itemACC : 0;
	}

	public int GetItemAvd(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.itemAVD : 0;
	}

	public int GetItemCri(int mItemID)
	{
		CSShopInfo item = FindItem(mItemID);
		return item != null ? item.itemCRT : 0;
	}

	// 아이콘 : cards from the card icon atlas, arms from the weapon atlas, the rest from the shop atlas;
	// the sprite is named after the id.
	public void SetItemIconSprite(UISprite mSprite, int mType, int mItemID)
	{
		if (mSprite == null)
			return;

		string atlasPath;
		if (mType == 1)
			atlasPath = "Altas/CharacIconAtlas";
		else if (mType == 2 || mType == 3 || mType == 5)
			atlasPath = "Altas/WeaponAtlas";
		else
			atlasPath = "Altas/UI_Shop_Atlas";

		UIAtlas atlas = Resources.Load(atlasPath, typeof(UIAtlas)) as UIAtlas;
		if (atlas != null)
			mSprite.atlas = atlas;
		mSprite.spriteName = mItemID.ToString();
	}

	//========================================
	// login bonus
	//========================================
	public int GetStartIndexOfDXLoginB()
	{
		CSLoginBonusTable[] table = LBTable;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i].type == 4)
				return i;
		}
		return 0;
	}

	//========================================
	// daily missions
	//========================================
	// index in the table
	public int SearchDailyMissionDBIndex(int mID)
	{
		CSDailyMissionTable[] table = DailyMission;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i].id == mID)
				return i;
		}
		return 0;
	}

	// index in the server's list of today's missions
	public int SearchDailyMissionIndex(int mID)
	{
		NetServiceMgr.CSDayMisson[] list = MonoSingleton<NetServiceMgr>.instance.dayMisson;
		if (list != null)
		{
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i].id == mID)
					return i;
			}
		}
		return SearchDailyMissionDBIndex(mID);
	}

	public int SearchDailyMissionCollect(int mID)
	{
		CSDailyMissionTable[] table = DailyMission;
		if (table.Length == 0)
			return 0;
		return table[SearchDailyMissionDBIndex(mID)].collect;
	}

	//========================================
	// basic missions
	//========================================
	private CSBasicMissionTable FindBasicMission(int mID)
	{
		CSBasicMissionTable[] table = BasicMission;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i].id == mID)
				return table[i];
		}
		return null;
	}

	public bool IsThereBasicMissionID(int mID)
	{
		return FindBasicMission(mID) != null;
	}

	public string GetBasicMission_Desc(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.desc : string.Empty;
	}

	public int GetBasicMission_Collect(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.collect : 0;
	}

	public int GetBasicMission_Exp(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.exp : 0;
	}

	public int GetBasicMission_Point(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.pt : 0;
	}

	public int GetBasicMission_Gold(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.gold : 0;
	}

	public int GetBasicMission_rwd1(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.rwd1 : 0;
	}

	public int GetBasicMission_rwd2(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.rwd2 : 0;
	}

	public int GetBasicMission_rwd3(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.rwd3 : 0;
	}

	public int GetBasicMission_cnt1(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.cnt1 : 0;
	}

	public int GetBasicMission_cnt2(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.cnt2 : 0;
	}

	public int GetBasicMission_cnt3(int mID)
	{
		CSBasicMissionTable row = FindBasicMission(mID);
		return row != null ? row.cnt3 : 0;
	}

	// 같은 seq 의 다음 임무, 마지막이면 -1
	public int GetBasicMission_NextID(int mSeq, int mCurID)
	{
		CSBasicMissionTable[] table = BasicMission;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i].id != mCurID)
				continue;
			if (i + 1 < table.Length && table[i + 1].seq == mSeq)
				return table[i + 1].id;
			return -1;
		}
		return -1;
	}

	// 그 seq 에 실제로 있는 임무면 그 아이디, 아니면 -1
	public int GetBasicMissionRelisticID(int mSeq, int mCurID)
	{
		CSBasicMissionTable row = FindBasicMission(mCurID);
		if (row == null || row.seq != mSeq)
			return -1;
		return row.id;
	}

	// 클라이언트가 세는 임무의 현재 값 : the commander's level, or what the server counted for that seq.
	// When the rewards are being taken (mIsRecv) the count stops at what the mission asks.
	public int CheckCurrSpecialMission_Count(int mCurID, int mSeq, int mCollect, bool mIsRecv)
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		int count = 0;

		if (mSeq == (int)BASIC_MISSION_SEQ.LEVEL_UP_COUNT)
		{
			if (net.userData != null)
				count = net.userData.gLv;
		}
		else if (net.basicMission != null)
		{
			for (int i = 0; i < net.basicMission.Length; i++)
			{
				if (net.basicMission[i].seq == mSeq)
				{
					count = net.basicMission[i].collect;
					break;
				}
			}
		}

		if (mIsRecv && count > mCollect)
			count = mCollect;
		return count;
	}

	//========================================
	// tables
	//========================================
	private T[] LoadTable<T>(string mBundleName, string mFileName)
	{
		TextAsset text = ResourceManager.Get.LoadFromBundle<TextAsset>(mBundleName, mFileName, false);
		return ReadTable<T>(text, mBundleName + "/" + mFileName);
	}

	private T[] ReadTable<T>(TextAsset mText, string mName)
	{
		if (mText == null)
		{
			Debug.LogWarning("SysDataMgr: no table " + mName);
			return new T[0];
		}
		T[] table = JsonReader.Deserialize<T[]>(mText.text);
		return table ?? new T[0];
	}

	//========================================
	// table rows
	//========================================
	public class CSLoginBonusTable
	{
		public int type;		// 1-3 weekly sets, 4 premium (DX)
		public int inType1;
		public int rw1;
		public int rw1c;
		public int inType2;
		public int rw2;
		public int rw2c;
		public int inType3;
		public int rw3;
		public int rw3c;
	}

	public class CSDailyMissionTable
	{
		public int id;
		public string desc;
		public int collect;
		public int exp;
		public int pt;
		public int gold;
		public int type1;
		public int rwd1;
		public int cnt1;
		public int type2;
		public int rwd2;
		public int cnt2;
		public int type3;
		public int rwd3;
		public int cnt3;
	}

	public class CSBasicMissionTable
	{
		public int id;
		public int seq;
		public string desc;
		public int collect;
		public int exp;
		public int pt;
		public int gold;
		public int rwd1;
		public int cnt1;
		public int rwd2;
		public int cnt2;
		public int rwd3;
		public int cnt3;
	}

	public class CSCardOptDesc
	{
		public int id;
		public string text;
	}

	private class CSCardLevel
	{
		public int lv;
	}

	//========================================
	// in-app purchase (the store is not reached: nothing is bought, nothing is left to restore)
	//========================================
	public class GooglePurchase
	{
		public string orderId;
		public string productId;
		public string developerPayload;
		public string purchaseToken;

		public override string ToString()
		{
			return "GooglePurchase " + productId + " order:" + orderId + " payload:" + developerPayload;
		}
	}

	// 결제 상태 : IAPState 0 = idle; the other values are set by NetServiceMgr and PopupWinManager.
	// The store's side: once the payload is published (IAPState 10) the store is asked for selectedProductID. It answers
	// unpaid (the purchase fails, nothing is bought) unless storePaid is set; a paid purchase goes to the server's billing,
	// and once billed (IAPState 2) it is consumed at the store (IAPState 100).
	public class GoogleIAPListener : MonoBehaviour
	{
		public int IAPState = 0;
		public GooglePurchase BuyingGood = null;
		public string selectedProductID = string.Empty;
		public string DebugStr = string.Empty;
		public static bool storePaid = false;

		void Update()
		{
			if (IAPState == 2)
				IAPState = 100;
			if (IAPState != 10)
				return;

			if (!storePaid)
			{
				DebugStr += "\npurchaseFailed: " + selectedProductID;
				selectedProductID = string.Empty;
				IAPState = 0;
				return;
			}

			BuyingGood = new GooglePurchase();
			BuyingGood.orderId = "GPA." + Time.frameCount;
			BuyingGood.productId = selectedProductID;
			BuyingGood.developerPayload = NetServiceMgr.instance.szPayload;
			NetServiceMgr.instance.SetPayload_Verify(BuyingGood.orderId, BuyingGood.developerPayload);
			foreach (CSInAppGoods goods in SysDataMgr.instance.IAPGoods)
			{
				if (goods.productId == selectedProductID)
					NetServiceMgr.instance.SendBillingReq(goods.priceIdx, BuyingGood.ToString(), string.Empty, BuyingGood.orderId);
			}
			selectedProductID = string.Empty;
		}
	}

	// 미처리 구매 복구 : with no store purchases waiting, the restore is over at once.
	public class GoogleIAPStocker : MonoBehaviour
	{
		public bool isRestoreComplete = false;

		void Start()
		{
			isRestoreComplete = true;
		}
	}
}
