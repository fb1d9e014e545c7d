/*
 * Runs a paged dialogue screen. Start picks a JSON script by talk mode (prologue, mission,
 * tutorial phase or information), deserializes it into an array of pages and starts loading the
 * speakers. Speaker IDs 100 to 109 are Spine skeleton objects kept in a four-slot array; other IDs
 * are card textures loaded from asset bundles and placed from a position table.
 * SetCharacterCurrTalker waits on isLoadedCommanderBundle, lays out one page, lights the speaker
 * and dims the partner. While startScenario is set, LateUpdate polls flags on the shared
 * SysDataMgr singleton to run emoticons, scaling, shakes and animations, taps move scenarioPageNum
 * forward through WaitNextTalk, and OnClickSkip ends the scene in a way chosen by talk mode and
 * tutorial phase.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using QualaNor;
using QualaNor.TemplatePattern;
using System.Collections.Generic;	// List<T> 사용.

public class UI_ScenarioMod : MonoBehaviour
{
	/// <summary>
	/// One dialogue page as deserialized by JsonFx from the script text, so field names must match
	/// the JSON keys. charac1 is laid out on the left (negative x) and charac2 on the right; a 0 in
	/// either switches SetCharacterCurrTalker to the single, centred layout. talkCharacID picks
	/// which of the two is lit as the speaker.
	/// </summary>
	private class CSScenario
	{
		public int talkCharacID;
		public int charac1;
		public int charac2;
		public string text;
		public int originScale;
		public float maxScale;
		public int posX;
		public int posY;
		public int BackgrID;
		public int ChSec;
		public string Name;
		public string voiceCode;	// 튜토리얼 음성 코드
	}

	public Camera updateCam;
	public GameObject backGroundTex;
	public GameObject talkPanel;

	/// <summary>
	/// Skeleton speakers instantiated for this scene. Each object is named with its ID string
	/// ("100", "102", ...), and that name is the key that SetFind_SkeletonCharac1/2 and
	/// CheckLoadedCommSkeleObj search for, so renaming an object breaks the lookup.
	/// </summary>
	GameObject[] commSkeleObj;
	SkeletonAnimation[] commSkeleAnim;

	public UITexture chTexture;
	public UITexture chTexture2;
	public UITexture fadeTexture;
	public GameObject scenarioPanel;

	[HideInInspector] public bool startScenario = false;
	/// <summary>
	/// Index into scenarioScript of the page on screen. WaitNextTalk increments it and uses its
	/// parity to choose smCurrTalkPlayer.
	/// </summary>
	[HideInInspector] public int scenarioPageNum = 0;

	Vector3 v3BackGrPos;
	/// <summary>
	/// Rest positions that the shakes jitter around: entry 0 is the speaker's skeleton and entry 1
	/// the card texture on the speaker's side. SetCharacterCurrTalker fills them after each pair
	/// layout.
	/// </summary>
	Vector3[] v3OriginPos;

	public TypewriterEffect talkLblObj;
	public GameObject nextIconObj;
	public UILabel nameLbl;
	public UILabel talkLbl;
	public AudioClip[] audioClip;

	[Range(0, 1)]
	public float volume = 1;

	[Range(0, 2)]
	public float pitch = 1;

	public UISprite[] emoticonSpr;

	private CSScenario[] scenarioScript;
	private TweenPosition[] tweenCharacPos = new TweenPosition[2];

	public GameObject skipBtnObj;
	CSCardPosData[] cardPosData;

	/// <summary>
	/// Gate that SetCharacterCurrTalker polls each frame before it touches commSkeleObj; set by the
	/// load callbacks in setLoadCharacData.
	/// </summary>
	bool isLoadedCommanderBundle;

	/// <summary>
	/// Set in Start: 2 for prologue and mission, 3 for tutorial, 4 for information. Decides how the
	/// first speaker and page are read.
	/// </summary>
	int mode;
	int talkCharac;
	TextAsset txtData;
	/// <summary>
	/// False while the typewriter is still revealing the line, so the first tap completes the text
	/// and only a later tap moves to the next page.
	/// </summary>
	bool typeWriteLineFinished;

	public BoxCollider talkCheckTri;

	void Awake()
	{
		CameraMgr.UpdateResolution(updateCam);

		// Four slots: the tutorial path fills at most four, and the mission path fills one slot
		// per distinct commander ID it downloads.
		commSkeleObj = new GameObject[4];
		commSkeleAnim = new SkeletonAnimation[ 4 ];
	}

	/// <summary>
	/// Fills commSkeleObj for the loaded script. Tutorial, information and prologue instantiate
	/// shared prefabs held by SysDataMgr. Every other mode scans all pages for skeleton IDs and
	/// downloads one commander bundle per distinct ID. Both paths end by setting
	/// isLoadedCommanderBundle, and SetCharacterCurrTalker waits for that. Needs scenarioScript to
	/// be deserialized first, because it reads the script's length and pages.
	/// </summary>
	void setLoadCharacData() {

		int mCount = 4;

		// Holds the first half as every page's charac1 and the second half as every page's
		// charac2; for example 3 pages give 6 entries.
		int[] dataList = new int[scenarioScript.Length * 2];
		if((MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.TUTORIAL) || 
			(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.INFORMATION) || 
			(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.PROLOGUE)) {

			// Slot 0 already filled means the prefabs exist, so a second call does not instantiate
			// duplicates.
			if(commSkeleObj[ 0 ] != null) return;

			if( 
				(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.INFORMATION) ||
				(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.PROLOGUE)
				) {
				// Information and prologue use the first three prefabs and tutorial uses four.
				mCount = 3;
			}

			StartCoroutine(waitLoadTutorialTalkChara(
				() => {
					int loadedCount = 0;

					for(int i = 0; i < mCount; i++) {
						// Named 100 + i, so the prefabs answer to IDs 100 to 103 in the name
						// lookups.
						commSkeleObj[ i ] = NGUITools.AddChild(talkPanel, MonoSingleton<SysDataMgr>.instance.commTalkCharac[i]);
						commSkeleObj[ i ].name = (100 + i).ToString();
						commSkeleAnim[ i ] = commSkeleObj[ i ].GetComponent<SkeletonAnimation>();

						SetRenderQueue setRenderQueue = commSkeleObj[ i ].GetComponent<SetRenderQueue>() ?? commSkeleObj[ i ].AddComponent<SetRenderQueue>();
						// 3009 sits between the back (3003) and front (3011) queues that
						// SetCommandRenderQueue assigns later.
						setRenderQueue.m_RenderQueue = 3009;
						setRenderQueue.SetQueue();
						loadedCount++;
					}

					// Created hidden; SetCharacterCurrTalker activates only the slots a page uses.
					for(int i = 0; i < loadedCount; i++) {
						commSkeleObj[ i ].SetActive(false);
					}

					// Set inside the callback, after instantiation, so the layout coroutine cannot
					// run ahead of the objects it needs.
					isLoadedCommanderBundle = true;
				}
			));
		}

		else
		{
			int index = 0;
			foreach(var scenario in scenarioScript) {
				dataList[ index ] = scenario.charac1;
				index++;
			}
			foreach(var scenario in scenarioScript) {
				dataList[ index ] = scenario.charac2;
				index++;
			}

			int totalCommanders = 0;
			int preValue = 0;

			List<int> exceptionCmdrsOnlyIdx = new List<int>();

			// Counts distinct IDs from 100 to 109. preValue skips immediate repeats and the list
			// catches later ones; for example {100, 100, 0, 101, 100, 0} counts 100 and 101,
			// giving totalCommanders = 2.
			foreach(int characId in dataList) {
				if(characId >= 100 && characId < 110) {
					if(characId != preValue && !exceptionCmdrsOnlyIdx.Contains(characId)) {
						exceptionCmdrsOnlyIdx.Add(characId);

						preValue = characId;
						totalCommanders++;
					}
				}
			}

			// Emptied so the download pass below can reuse the list to avoid queuing the same ID
			// twice.
			exceptionCmdrsOnlyIdx.Clear();

			// With no commanders there is nothing to wait for and the gate opens at once;
			// otherwise it stays closed until every download callback has run.
			isLoadedCommanderBundle = ( totalCommanders == 0 );

			index = 0;
			preValue = 0;
			int commanderLoadedCount = 0;

			foreach(int characId in dataList) {
				if(characId >= 100 && characId < 110) {
					if(characId != preValue) {
						// Skips IDs that already have an object and IDs queued earlier in this
						// pass.
						if(!CheckLoadedCommSkeleObj(characId) && !exceptionCmdrsOnlyIdx.Contains(characId)) {
							exceptionCmdrsOnlyIdx.Add(characId);
							preValue = characId;
							// Maps an ID to its bundle number: ID 102 gives 3, so
							// "Commander3_Low.assetBundle" and "COM3_1.prefab".
							int realCommanderIdx = ( characId - 99 );
							// Copies taken for the lambda, because index keeps counting after this
							// loop step; objIndex pins the slot that this download writes when it
							// completes.
							int objIndex = index;
							int commanderObjIdx = characId;

							string bundleName = string.Format("Commander{0}_Low.assetBundle",
											realCommanderIdx);

							string prefabName = string.Format("COM{0}_1.prefab",
											realCommanderIdx);

							// Instantiates the commander when its bundle is ready, names it with
							// its ID and hides it until a page needs it.
							DownloadManager.Instance.WaitDownload(bundleName,
								(parameter) => {

									GameObject commanderPrefab = ResourceManager.Get.LoadFromBundle<GameObject>(bundleName, prefabName);
									commSkeleObj[ objIndex ] = NGUITools.AddChild(talkPanel, commanderPrefab);
									commSkeleObj[ objIndex ].name = (commanderObjIdx).ToString();
									commSkeleAnim[ objIndex ] = commSkeleObj[ objIndex ].GetComponent<SkeletonAnimation>();
									MonoSingleton<SysDataMgr>.instance.ApplyShaderToUnityEditor(commSkeleAnim[ objIndex ]);
									commSkeleObj[ objIndex ].SetActive(false);

									commanderLoadedCount++;

									// Callbacks may arrive in any order; the gate opens only when
									// the count reaches the number of distinct commanders found
									// above.
									isLoadedCommanderBundle = ( commanderLoadedCount == totalCommanders );
								}
							);

							index++;
						}
					}
				}
			}

		}

	}



	/// <summary>
	/// Polls once per frame until SysDataMgr stops loading its tutorial talk characters, then runs
	/// the callback.
	/// </summary>
	private IEnumerator waitLoadTutorialTalkChara(System.Action callback)
	{
		while(MonoSingleton<SysDataMgr>.instance.IsLoadingTutorialTalkChara)
		{
			yield return null;
		}

		if(callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Chooses the script text and mode from talkMode (and tutorial phase), deserializes the pages,
	/// starts loading speakers, fills the labels for the first page and starts the layout,
	/// tap-delay and music coroutines. The deserialize must come before setLoadCharacData, which
	/// reads scenarioScript.
	/// </summary>
	public void Start()
	{
		int tBook_Num = 0;

		scenarioPageNum = 0;

		Debug.LogWarning(":SysDataMgr.instance.talkMode:" + MonoSingleton<SysDataMgr>.instance.talkMode);

		if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.PROLOGUE) {
			skipBtnObj.SetActive(true);
			mode = 2;
			txtData = ResourceManager.Get.LoadFromBundle<TextAsset>("Masters.assetBundle", "Prologue2.txt");
		}

		else if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.MISSION) {
			backGroundTex.SetActive(false);
			txtData = ResourceManager.Get.LoadFromBundle<TextAsset>("Masters.assetBundle", "TalkPos.txt");
			// Card layout table read by SetCardTexture; this mission branch is the only one shown
			// that fills it.
			cardPosData = JsonReader.Deserialize<CSCardPosData[]>(txtData.text);

			skipBtnObj.SetActive(true);

			mode = 2;

			tBook_Num = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter;
			// Hard chapters are numbered 90 above their normal ones, so chapter 93 in Hard reads
			// the Scene3 files.
			if(MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
				tBook_Num -= 90;
			// talkReturnType 0 reads Scene{book}_{stage}.txt; any other value adds it as a suffix,
			// e.g. book 2, stage 5, type 1 gives Scene2_5_1.txt.
			if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 0) {
				string assetName = string.Format("Scene{0}_{1}.txt", tBook_Num, MonoSingleton<NetServiceMgr>.instance.stageSelect.stage);
				txtData = ResourceManager.Get.LoadFromBundle<TextAsset>("Masters.assetBundle", assetName);
			}
			else {
				string assetName = string.Format("Scene{0}_{1}_{2}.txt", tBook_Num, MonoSingleton<NetServiceMgr>.instance.stageSelect.stage,
								MonoSingleton<SysDataMgr>.instance.talkReturnType);
				txtData = ResourceManager.Get.LoadFromBundle<TextAsset>("Masters.assetBundle", assetName);
			}
		}

		else if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.TUTORIAL) {
			skipBtnObj.SetActive(false);
			mode = 3;

			// Each tutorial phase maps to one script file. Some branches also advance phaseNum
			// here (21 to 22, 23 to 24, 61 to 62), and OnClickSkip later handles the advanced
			// phase, e.g. PHASE_22 starts the battle.
			if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_2) {
				SetScenarioBackGr(1);
				txtData = (TextAsset)Resources.Load("TutoData/phase2");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_4) {
				SetScenarioBackGr(1);
				txtData = (TextAsset)Resources.Load("TutoData/phase3");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_8) {
				SetScenarioBackGr(1);
				MonoSingleton<TutorialMgr>.instance.OffCursor();
				txtData = (TextAsset)Resources.Load("TutoData/phase4");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_21) {
				SetScenarioBackGr(3);
				txtData = (TextAsset)Resources.Load("TutoData/phase5");
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_22;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_23) {
				txtData = (TextAsset)Resources.Load("TutoData/phase6");
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_24;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_27) {
				txtData = (TextAsset)Resources.Load("TutoData/phase7");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_30) {
				txtData = (TextAsset)Resources.Load("TutoData/phaseSkillUse");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32_1) {
				txtData = (TextAsset)Resources.Load("TutoData/skillBall");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_35) {
				SetScenarioBackGr(2);
				txtData = (TextAsset)Resources.Load("TutoData/phaseBattle1End");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_37) {
				SetScenarioBackGr(2);
				txtData = (TextAsset)Resources.Load("TutoData/phaseSuperGacha");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_42) {
				SetScenarioBackGr(2);
				txtData = (TextAsset)Resources.Load("TutoData/phaseDeckSet2");
			}
            else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_52) {
				SetScenarioBackGr(2);
				// Reuses the PHASE_42 script from page 3 on. PHASE_42 stops at page 3 in
				// WaitNextTalk, so the two phases split one file.
				scenarioPageNum = 3;
				txtData = (TextAsset)Resources.Load("TutoData/phaseDeckSet2");
			}

			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_61) {
				txtData = (TextAsset)Resources.Load("TutoData/phaseSpeed2");
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_62;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_65) {
				txtData = (TextAsset)Resources.Load("TutoData/phaseCtr1");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_66) {
				txtData = (TextAsset)Resources.Load("TutoData/phaseCtr2");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_67) {
				txtData = (TextAsset)Resources.Load("TutoData/phaseCtr3");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_81) {
				SetScenarioBackGr(1);
				txtData = (TextAsset)Resources.Load("TutoData/phaseBig1");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_86) {
				txtData = (TextAsset)Resources.Load("TutoData/phaseBig2");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_90) {
				SetScenarioBackGr(2);
				txtData = (TextAsset)Resources.Load("TutoData/phaseComm1");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_96) {
				// The completion message is sent as soon as the last tutorial talk opens, before
				// any page is read.
				MonoSingleton<FoxMsgSender>.instance.SendMsg_CompleteTuto();
				txtData = (TextAsset)Resources.Load("TutoData/phaseComm2");
			}
		}

		else if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.INFORMATION) {
			skipBtnObj.SetActive(false);
			txtData = (TextAsset)Resources.Load("TutoData/inform");
			mode = 4;
		}

		scenarioScript = JsonReader.Deserialize<CSScenario[]>(txtData.text);
		setLoadCharacData();


		v3OriginPos = new Vector3[2];


		// NGUI tween of the fade overlay to alpha 0 over one second.
		TweenAlpha.Begin(fadeTexture.gameObject, 1, 0);

		if(mode == 2) {
			talkCharac = scenarioScript[scenarioPageNum].talkCharacID;
		}
		else if(mode == 1) {
		}
		else if(mode == 3) {
			talkCharac = scenarioScript[scenarioPageNum].talkCharacID;
		}
		else if(mode == 4) {
			// Information mode takes its page index from PopupWinManager.addInfNumber and its
			// speaker from SysDataMgr.informTuto. Speaker 100 picks background 1, 101 picks 2, and
			// any other picks 3.
			scenarioPageNum = MonoSingleton<PopupWinManager>.instance.addInfNumber;
			talkCharac = MonoSingleton<SysDataMgr>.instance.informTuto[ MonoSingleton<PopupWinManager>.instance.addInfNumber ].talkCharacID;
			if(talkCharac == 100)
				SetScenarioBackGr(1);
			else if(talkCharac == 101)
				SetScenarioBackGr(2);
			else
				SetScenarioBackGr(3);

			chTexture.mainTexture = null;
			chTexture2.mainTexture = null;
		}

		v3BackGrPos = backGroundTex.transform.localPosition;

		// Mode 2 starts with talker 0 and the other modes with 1; from the second page on,
		// WaitNextTalk sets it from page parity.
		if(mode != 2) {
			MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer = 1;
		}
		else {
			MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer = 0;
		}
		nameLbl.text = scenarioScript[scenarioPageNum].Name;
		talkLbl.text = scenarioScript[scenarioPageNum].text;
		talkLblObj.ResetToBeginning();
		typeWriteLineFinished = false;
		// Starts the 0.6 s tap block together with the layout for the first page.
		StartCoroutine(ReadyNextTalkDat());
		StartCoroutine(SetCharacterCurrTalker(30, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer));
		startScenario = true;

		StartCoroutine(StartBackMusic());
	}

	/// <summary>
	/// Shows the background with the numbered lobby texture; for example 2 loads
	/// "Texture/Menu/Lobby2".
	/// </summary>
	void SetScenarioBackGr(int mBackNum)
	{
		backGroundTex.SetActive(true);
		backGroundTex.GetComponent<UITexture>().mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Texture/Menu/Lobby" + mBackNum);
	}

	/// <summary>
	/// After 0.5 s, and only in mission mode, picks a music clip from chapter group and
	/// talkReturnType. Chapters 1/4/7, 2/5/8 and 3/6/9 give scene1, scene2 and scene3 for type 0,
	/// and other chapters give scene1. Type 1 always gives scene4. Higher types give scene1,
	/// scene2, scene1 and scene3 for the same groups, so chapter 6 with type 2 plays scene1.
	/// </summary>
	IEnumerator StartBackMusic()
	{
		yield return new WaitForSeconds(0.5f);

		if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.MISSION) {
			string tClipName;
			if(MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 1 ||
				MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 4 ||
				MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 7) {

				if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 0) {
					tClipName = "scene1";
				}
				else if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 1) {
					tClipName = "scene4";
				}
				else {
					tClipName = "scene1";

				}
			}
			else if(MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 2 ||
				MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 5 ||
				MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 8) {

				if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 0) {
					tClipName = "scene2";
				}
				else if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 1) {
					tClipName = "scene4";
				}
				else {
					tClipName = "scene2";
				}
			}
			else if(MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 3 ||
				MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 6 ||
				MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 9) {

				if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 0) {
					tClipName = "scene3";
				}
				else if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 1) {
					tClipName = "scene4";
				}
				else {
					tClipName = "scene1";
				}
			}
			else {

				if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 0) {
					tClipName = "scene1";
				}
				else if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 1) {
					tClipName = "scene4";
				}
				else {
					tClipName = "scene3";
				}
			}

			MonoSingleton<VoiceHandler>.instance.StopMusic();
			StartCoroutine(MonoSingleton<VoiceHandler>.instance.playMusic(tClipName, audioClip[ 0 ]));
		}
	}


	/// <summary>
	/// Linear search of cardPosData by id; returns -1 when no entry matches.
	/// </summary>
	int GetCardMakeDataIndex(string mID)
	{
		for(int i = 0; i < cardPosData.Length; i++) {
			if(mID == cardPosData[ i ].id) {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Places a card texture. IDs shorter than six characters are ignored. The ID is passed through
	/// TmpChangeID, and the result names both the "&lt;id&gt;_1.png" asset and the layout entry,
	/// while the bundle is the one the caller downloaded. Size and offset come from the table, and
	/// the left side negates x, so X = 120 puts the card at -120.
	/// </summary>
	void SetCardTexture(UITexture mTexture, string mBundleName, string mCardID, bool left) {
		if(mCardID.Length < 6) return;
		mCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID(System.Convert.ToInt32(mCardID)).ToString();

		int mDataIndex = GetCardMakeDataIndex(mCardID);

		string tCardName = null;
		float w, h;
		int xPos, yPos;

		tCardName = mCardID + "_1.png";
		w = cardPosData[ mDataIndex ].W;
		h = cardPosData[ mDataIndex ].H;
		xPos = cardPosData[ mDataIndex ].X;
		yPos = cardPosData[ mDataIndex ].Y;
		mTexture.mainTexture = ResourceManager.Get.LoadFromBundle<UnityEngine.Texture2D>(mBundleName, tCardName);

		mTexture.width = (int)w;
		mTexture.height = (int)h;

		if(left) {
			mTexture.transform.localPosition = new Vector3(-xPos, yPos, 0);
		}
		else {
			mTexture.transform.localPosition = new Vector3(xPos, yPos, 0);
		}
	}

	/// <summary>
	/// IDs 100 to 109 are skeleton speakers; anything else is handled as a card texture.
	/// </summary>
	bool CheckSkeletonCharac(int mID) {
		if(mID >= 100 && mID < 110) return true;
		else return false;
	}

	/// <summary>
	/// Slots in commSkeleObj of the current page's charac1 and charac2 skeletons. The effect
	/// methods act on these, and the values carry over from the previous page when a page sets no
	/// skeleton.
	/// </summary>
	int currCharacDataIndex1;
	int currCharacDataIndex2;

	/// <summary>
	/// Finds the slot whose object name equals the ID, stores it in currCharacDataIndex1 and
	/// activates that object. The second loop ends up activating just that one slot when it is
	/// filled.
	/// </summary>
	void SetFind_SkeletonCharac1(int mID) {
		for(int i = 0; i < commSkeleObj.Length; i++) {
			if(mID.ToString() == commSkeleObj[ i ].name) {
				currCharacDataIndex1 = i;
				break;
			}
		}

		for(int i = 0; i < commSkeleObj.Length; i++) {
			if(commSkeleObj[ i ] == null) continue;
			if(i == currCharacDataIndex1) {
				commSkeleObj[ i ].SetActive(true);
				break;
			}
		}
	}

	void SetFind_SkeletonCharac2(int mID) {
		for(int i = 0; i < commSkeleObj.Length; i++) {
			if(mID.ToString() == commSkeleObj[ i ].name) {
				currCharacDataIndex2 = i;
				break;
			}
		}

		for(int i = 0; i < commSkeleObj.Length; i++) {
			if(commSkeleObj[ i ] == null) continue;
			if(i == currCharacDataIndex2) {
				commSkeleObj[ i ].SetActive(true);
				break;
			}
		}
	}

	private bool readyLoaded = false;

	/// <summary>
	/// True when any filled slot is already named with this ID, which lets the mission loader skip
	/// commanders it has.
	/// </summary>
	bool CheckLoadedCommSkeleObj(int mID) {
		bool result = false;
		
		for(int i = 0; i < commSkeleObj.Length; i++) {
			if(commSkeleObj[ i ] == null) continue;
			if(commSkeleObj[ i ].name == mID.ToString()) {
				result = true;
				break;
			}
		}
		
		return result;
	}



	/// <summary>
	/// Lays out the current page. It waits for the skeleton gate, hides every skeleton and clears
	/// both card textures, then places one speaker centred or two side by side. The speaker is lit
	/// and put in front, and the partner is dimmed. mDecrease is a percentage of dimming for cards:
	/// 30 gives tBright 0.7. Ends by setting the labels, unloading tutorial bundles and starting
	/// the voice line.
	/// </summary>
	IEnumerator SetCharacterCurrTalker(float mDecrease, int mWhoNum)
	{
		float tBright = 1 - (mDecrease / 100);
		string mBundleName = null;

		readyLoaded = false;

		talkCharac = scenarioScript[scenarioPageNum].talkCharacID;

		// The right-hand ID is kept as a string on SysDataMgr; the pair layout below loads
		// charac2's card from it.
		MonoSingleton<SysDataMgr>.instance.talkCardID2 = scenarioScript[scenarioPageNum].charac2.ToString();

		while(isLoadedCommanderBundle == false)
		{
			yield return null;
		}



		int i = 0;

		for(i = 0; i < commSkeleObj.Length; i++) {
			if(commSkeleObj[ i ] == null) continue;
			commSkeleObj[ i ].SetActive(false);
		}

		// Clears both cards so a card from the previous page does not stay on screen.
		chTexture.mainTexture = chTexture2.mainTexture = null;

		// Single layout when either ID is 0: charac1 is centred at x = 0.
		if((scenarioScript[ scenarioPageNum ].charac1 == 0) || (scenarioScript[ scenarioPageNum ].charac2 == 0)) {
			if(CheckSkeletonCharac(scenarioScript[scenarioPageNum].charac1)) {
				SetFind_SkeletonCharac1(scenarioScript[scenarioPageNum].charac1);

				// Placement per skeleton: 100 and 101 at y -261 with scale 80, 103 at y -720 with
				// scale 18, and others at y -870 with scale 30. The pair layout below uses the
				// same y and scale with x offsets.
				if(scenarioScript[ scenarioPageNum ].charac1 == 100 || scenarioScript[ scenarioPageNum ].charac1 == 101) {
					commSkeleObj[currCharacDataIndex1].transform.localPosition = new Vector3(0, -261, 0);
					commSkeleObj[currCharacDataIndex1].transform.localScale = new Vector3(80, 80, 0);
				}
				else if(scenarioScript[ scenarioPageNum ].charac1 == 103) {
					commSkeleObj[currCharacDataIndex1].transform.localPosition = new Vector3(0, -720, 0);
					commSkeleObj[currCharacDataIndex1].transform.localScale = new Vector3(18, 18, 0);
				}
				else {
					commSkeleObj[currCharacDataIndex1].transform.localPosition = new Vector3(0, -870, 0);
					commSkeleObj[currCharacDataIndex1].transform.localScale = new Vector3(30, 30, 0);
				}
				
				commSkeleAnim[currCharacDataIndex1].skeleton.SetColor( Color.white );
			}
			else {
				if(chTexture.mainTexture == null || chTexture.mainTexture.name != scenarioScript[scenarioPageNum].charac1.ToString()) {
					mBundleName = scenarioScript[ scenarioPageNum ].charac1 + ".assetBundle";
					// Waits for the bundle download to finish before SetCardTexture reads the
					// texture from it.
					yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
					SetCardTexture(chTexture, mBundleName, scenarioScript[ scenarioPageNum ].charac1.ToString(), true);
					chTexture.transform.SetLocalPositionX(0);
				}
			}
		}
		else {

			// Pair layout: charac1 goes to the left (skeleton at negative x, card in chTexture2)
			// and charac2 to the right (skeleton at positive x, card in chTexture).
			if(CheckSkeletonCharac(scenarioScript[scenarioPageNum].charac1)) {
				SetFind_SkeletonCharac1(scenarioScript[scenarioPageNum].charac1);

				if(scenarioScript[ scenarioPageNum ].charac1 == 100 || scenarioScript[ scenarioPageNum ].charac1 == 101) {
					commSkeleObj[currCharacDataIndex1].transform.localPosition = new Vector3(-111, -261, 0);
					commSkeleObj[currCharacDataIndex1].transform.localScale = new Vector3(80, 80, 0);
				}
				else if(scenarioScript[ scenarioPageNum ].charac1 == 103) {
					commSkeleObj[currCharacDataIndex1].transform.localPosition = new Vector3(-131, -720, 0);
					commSkeleObj[currCharacDataIndex1].transform.localScale = new Vector3(18, 18, 0);
				}
				else {
					commSkeleObj[currCharacDataIndex1].transform.localPosition = new Vector3(-111, -870, 0);
					commSkeleObj[currCharacDataIndex1].transform.localScale = new Vector3(30, 30, 0);
				}
			}
			else {
				if(chTexture2.mainTexture == null || chTexture2.mainTexture.name != scenarioScript[scenarioPageNum].charac1.ToString()) {
					mBundleName = scenarioScript[ scenarioPageNum ].charac1 + ".assetBundle";
					yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
					SetCardTexture(chTexture2, mBundleName, scenarioScript[ scenarioPageNum ].charac1.ToString(), true);
				}
			}

			if(CheckSkeletonCharac(scenarioScript[scenarioPageNum].charac2)) {
				SetFind_SkeletonCharac2(scenarioScript[scenarioPageNum].charac2);

				if(scenarioScript[ scenarioPageNum ].charac2 == 100 || scenarioScript[ scenarioPageNum ].charac2 == 101) {
					commSkeleObj[currCharacDataIndex2].transform.localPosition = new Vector3(111, -261, 0);
					commSkeleObj[currCharacDataIndex2].transform.localScale = new Vector3(80, 80, 0);
				}
				else if(scenarioScript[ scenarioPageNum ].charac2 == 103) {
					commSkeleObj[currCharacDataIndex2].transform.localPosition = new Vector3(131, -720, 0);
					commSkeleObj[currCharacDataIndex2].transform.localScale = new Vector3(18, 18, 0);
				}
				else {
					commSkeleObj[currCharacDataIndex2].transform.localPosition = new Vector3(163, -870, 0);
					commSkeleObj[currCharacDataIndex2].transform.localScale = new Vector3(30, 30, 0);
				}
			}
			else {
				if(chTexture.mainTexture == null || chTexture.mainTexture.name != MonoSingleton<SysDataMgr>.instance.talkCardID2) {
					mBundleName = MonoSingleton<SysDataMgr>.instance.talkCardID2 + ".assetBundle";
					yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
					SetCardTexture(chTexture, mBundleName, MonoSingleton<SysDataMgr>.instance.talkCardID2, false);
				}
			}

			// Lights the speaker: white and front queue 3011 for a skeleton, or white with depth 2
			// for a card. The partner gets 0.7 grey and back queue 3003, or tBright with depth 1.
			if(talkCharac == scenarioScript[scenarioPageNum].charac2) {
				if(CheckSkeletonCharac(scenarioScript[scenarioPageNum].charac2)) {
					SetCommandRenderQueue(true, currCharacDataIndex2);
					commSkeleAnim[currCharacDataIndex2].skeleton.SetColor(Color.white);
					if(CheckSkeletonCharac(scenarioScript[scenarioPageNum].charac1)) {
						SetCommandRenderQueue(false, currCharacDataIndex1);
						commSkeleAnim[currCharacDataIndex1].skeleton.SetColor(new Color(0.7f, 0.7f, 0.7f, 1.0f));
					}
					else {
						chTexture2.color = new Color(tBright, tBright, tBright, 1);
						chTexture2.depth = 1;
					}
				}
				else {
					chTexture.color = Color.white;
					chTexture.depth = 2;
					if(CheckSkeletonCharac(scenarioScript[scenarioPageNum].charac1)) {
						SetCommandRenderQueue(false, currCharacDataIndex1);
						commSkeleAnim[currCharacDataIndex1].skeleton.SetColor(new Color(0.7f, 0.7f, 0.7f, 1.0f));
					}
					else {
						chTexture2.color = new Color(tBright, tBright, tBright, 1);
						chTexture2.depth = 1;
					}
				}

				// Records the speaker side's skeleton and card positions as the centres for
				// SetCharacterShake.
				v3OriginPos[0] = commSkeleAnim[currCharacDataIndex2].transform.localPosition;
				v3OriginPos[1] = chTexture.transform.localPosition;
			}
			else {
				if(CheckSkeletonCharac(scenarioScript[scenarioPageNum].charac1)) {
					SetCommandRenderQueue(true, currCharacDataIndex1);
					commSkeleAnim[currCharacDataIndex1].skeleton.SetColor(Color.white);
					if(CheckSkeletonCharac(scenarioScript[scenarioPageNum].charac2)) {
						SetCommandRenderQueue(false, currCharacDataIndex2);
						commSkeleAnim[currCharacDataIndex2].skeleton.SetColor(new Color(0.7f, 0.7f, 0.7f, 1.0f));
					}
					else {
						chTexture.color = new Color(tBright, tBright, tBright, 1);
						chTexture.depth = 1;
					}
				}
				else {
					chTexture2.color = Color.white;
					chTexture2.depth = 2;
					if(CheckSkeletonCharac(scenarioScript[scenarioPageNum].charac2)) {
						SetCommandRenderQueue(false, currCharacDataIndex2);
						commSkeleAnim[currCharacDataIndex2].skeleton.SetColor(new Color(0.7f, 0.7f, 0.7f, 1.0f));
					}
					else {
						chTexture.color = new Color(tBright, tBright, tBright, 1);
						chTexture.depth = 1;
					}
				}

				v3OriginPos[0] = commSkeleAnim[currCharacDataIndex1].transform.localPosition;
				v3OriginPos[1] = chTexture2.transform.localPosition;
			}
		}

		// Information pages take their text from SysDataMgr.informTuto at the popup's index, not
		// from the script.
		if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.INFORMATION) {
            nameLbl.text = MonoSingleton<SysDataMgr>.instance.informTuto[ MonoSingleton<PopupWinManager>.instance.addInfNumber ].Name;
			talkLbl.text = MonoSingleton<SysDataMgr>.instance.informTuto[ MonoSingleton<PopupWinManager>.instance.addInfNumber ].text;
		} else {
			nameLbl.text = scenarioScript[ scenarioPageNum ].Name;
			talkLbl.text = scenarioScript[ scenarioPageNum ].text;
		}

		ResourceManager.Get.UnloadTutoAssetBundles();

		// Tutorial and prologue play by voice code alone, information adds charac1, and mission
		// plays with talkCharacID only when the code is not "0".
		if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.TUTORIAL || MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.PROLOGUE) {
			MonoSingleton<SysDataMgr>.instance.PlayVoiceTuto(scenarioScript[ scenarioPageNum ].voiceCode);
		}
		else if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.INFORMATION) {
			MonoSingleton<SysDataMgr>.instance.PlayVoiceTuto2(scenarioScript[ scenarioPageNum ].charac1, scenarioScript[ scenarioPageNum ].voiceCode);
		}
		else if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.MISSION && !scenarioScript[ scenarioPageNum ].voiceCode.Equals("0")) {
			MonoSingleton<SysDataMgr>.instance.PlayVoiceTuto2(scenarioScript[scenarioPageNum].talkCharacID, scenarioScript[scenarioPageNum].voiceCode);
		}

		// Marks the page layout as complete.
		readyLoaded = true;
	}

	/// <summary>
	/// Moves a skeleton in front of (3011) or behind (3003) the other speaker. It sets renderQueue
	/// on the sharedMaterial of every MeshRenderer under the object, so the change reaches every
	/// renderer that uses the same material.
	/// </summary>
	void SetCommandRenderQueue(bool mFront, int mIndex) {
		int m_RenderQueue = 3011;
		Transform[] _listRenderer = commSkeleObj[mIndex].transform.GetComponentsInChildren<Transform>();

		if(!mFront) {
			m_RenderQueue = 3003;
		}

		foreach(var child in _listRenderer) {
			MeshRenderer _renderer = child.gameObject.GetComponent<MeshRenderer>();
			if(_renderer != null && _renderer.sharedMaterial != null) {
				_renderer.sharedMaterial.renderQueue = m_RenderQueue;
			}
		}
	}


	/// <summary>
	/// Animates the emoticon sprite over the current talker in an endless loop; only the
	/// StopCoroutine in CheckScenarionModeProc ends it. The sprite name is mNameDat[(int)mEmo] plus
	/// a frame number from 1 to mTotal, so the array order must match the enum order. With mTotal =
	/// 3 the frames run 1, 2, 3, 1 and so on.
	/// </summary>
	IEnumerator SetEmotion(SM_EMOTICON mEmo)
	{
		int mCount = 1;
		int mTotal = 0;
		string[] mNameDat = { "ag", "an", "ex", "ha", "lo", "qu", "se0", "si", "sw", "dum", "ex0", "lov", "sww", "wi" };
		float mTimeFrm = 0.1f;

		switch(mEmo) {
			case SM_EMOTICON.AGHAST: mTotal = 2; break;
			case SM_EMOTICON.ANGRY: mTotal = 3; break;
			case SM_EMOTICON.EXCLAMATION1: mTotal = 3; break;
			case SM_EMOTICON.HAPPY: mTotal = 3; break;
			case SM_EMOTICON.LOL: mTotal = 2; break;
			case SM_EMOTICON.QUESTION: mTotal = 3; break;
			case SM_EMOTICON.SED: mTotal = 2; break;
			case SM_EMOTICON.SIGH: mTotal = 4; break;
			case SM_EMOTICON.SWEAT1: mTotal = 4; break;
			case SM_EMOTICON.DUMBFOUND: mTotal = 4; break;
			case SM_EMOTICON.EXCLAMATION2: mTotal = 3; break;
			case SM_EMOTICON.LOVELY: mTotal = 4; break;
			case SM_EMOTICON.SWEAT2: mTotal = 4; break;
			case SM_EMOTICON.WICKED: mTotal = 2; break;
		}

		emoticonSpr[MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer].gameObject.SetActive(true);

		// On a single-speaker page the emoticon is centred along with the speaker.
		if( (scenarioScript[ scenarioPageNum ].charac1 == 0) || (scenarioScript[ scenarioPageNum ].charac2 == 0)) {
			emoticonSpr[MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer].transform.SetLocalPositionX(0);
		}

		do
		{
			emoticonSpr[MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer].spriteName = mNameDat[(int)mEmo] + mCount;

			// DUMBFOUND frames last 0.4 s and all others 0.1 s.
			if(mEmo == SM_EMOTICON.DUMBFOUND)
				mTimeFrm = 0.4f;
			else
				mTimeFrm = 0.1f;

			// These emoticons hold their last frame for 0.5 s before the loop restarts.
			if( 
				(mEmo == SM_EMOTICON.QUESTION) ||
				(mEmo == SM_EMOTICON.EXCLAMATION1) || 
				(mEmo == SM_EMOTICON.EXCLAMATION2) ||
				(mEmo == SM_EMOTICON.SWEAT1) || 
				(mEmo == SM_EMOTICON.SWEAT2) || 
				(mEmo == SM_EMOTICON.SIGH)) {
				if(mCount == mTotal) {
					mTimeFrm = 0.5f;
				}
			}

			yield return new WaitForSeconds(mTimeFrm);
			mCount++;

			if(mCount > mTotal) mCount = 1;
		}
		while(true);
        
	}

	/// <summary>
	/// Enlarges the speaker. A skeleton's base scale is 30 for ID 102, 20 for 103 and 80 for the
	/// other IDs from 100 to 109, times mScale, so 1.2 on ID 100 gives 96. A card gets mScale
	/// directly. Talker 0 uses the charac1 slot and talker 1 the charac2 slot. It runs every frame
	/// while smCharacScale stays set.
	/// </summary>
	void SetCharacterScale(float mScale, int mWhoNum)
	{
		if(mWhoNum == 0) {
			if(CheckSkeletonCharac(talkCharac)) {
				if(talkCharac == 102) {
					commSkeleObj[ currCharacDataIndex1 ].transform.localScale = new Vector3(30 * mScale, 30 * mScale, 1);
				}
				else if(talkCharac == 103) {
					commSkeleObj[ currCharacDataIndex1 ].transform.localScale = new Vector3(20 * mScale, 20 * mScale, 1);
				}
				else if(talkCharac >= 100) {
					commSkeleObj[ currCharacDataIndex1 ].transform.localScale = new Vector3(80 * mScale, 80 * mScale, 1);
				}
			}
			else {
				chTexture.transform.localScale = new Vector3(mScale, mScale, 1);
			}
		}
		else {
			if(CheckSkeletonCharac(talkCharac)) {
				if(talkCharac == 102) {
					commSkeleObj[ currCharacDataIndex2 ].transform.localScale = new Vector3(30 * mScale, 30 * mScale, 1);
				}
				else if(talkCharac == 103) {
					commSkeleObj[ currCharacDataIndex2 ].transform.localScale = new Vector3(20 * mScale, 20 * mScale, 1);
				}
				else if(talkCharac >= 100) {
					commSkeleObj[ currCharacDataIndex2 ].transform.localScale = new Vector3(80 * mScale, 80 * mScale, 1);
				}
			}
			else {
				chTexture.transform.localScale = new Vector3(mScale, mScale, 1);
			}
		}
	}

	/// <summary>
	/// Runs every frame while smCharacJump is set. Each call adds sin(time * 12) * 0.01 world units
	/// to the position, and because the offsets accumulate the object bobs with a period of about
	/// 0.52 s (2π / 12).
	/// </summary>
	void SetCharacterJump(int mWhoNum)
	{
		if(mWhoNum == 0) {
			if(CheckSkeletonCharac(talkCharac)) {
				commSkeleObj[ currCharacDataIndex1 ].transform.position += Vector3.up * Mathf.Sin(Time.time * 12) * 0.01f;
			}
			else {
				chTexture.transform.position += Vector3.up * Mathf.Sin(Time.time * 12) * 0.01f;
			}
		}
		else {
			if(CheckSkeletonCharac(talkCharac)) {
				commSkeleObj[ currCharacDataIndex2 ].transform.position += Vector3.up * Mathf.Sin(Time.time * 12) * 0.01f;
			}
			else {
				chTexture.transform.position += Vector3.up * Mathf.Sin(Time.time * 12) * 0.01f;
			}
		}
	}

	/// <summary>
	/// Starts a 0.5 s tween 30 units below the current local position. It runs every frame while
	/// smCharacDown is set, so each frame restarts the tween from wherever the object has got to.
	/// </summary>
	void SetCharacterDown(int mWhoNum)
	{
		if(mWhoNum == 0) {
			if(CheckSkeletonCharac(talkCharac)) {
				TweenPosition.Begin(commSkeleObj[ currCharacDataIndex1 ].gameObject, 0.5f,
					new Vector3(commSkeleObj[ currCharacDataIndex1 ].transform.localPosition.x, (commSkeleObj[ currCharacDataIndex1 ].transform.localPosition.y - 30), commSkeleObj[ currCharacDataIndex1 ].transform.localPosition.z));
			}
			else {
				TweenPosition.Begin(chTexture.gameObject, 0.5f,
					new Vector3(chTexture.transform.localPosition.x, (chTexture.transform.localPosition.y - 30), chTexture.transform.localPosition.z));
			}
		}
		else {
			if(CheckSkeletonCharac(talkCharac)) {
				TweenPosition.Begin(commSkeleObj[ currCharacDataIndex2 ].gameObject, 0.5f,
					new Vector3(commSkeleObj[ currCharacDataIndex2 ].transform.localPosition.x, (commSkeleObj[ currCharacDataIndex2 ].transform.localPosition.y - 30), commSkeleObj[ currCharacDataIndex2 ].transform.localPosition.z));
			}
			else {
				TweenPosition.Begin(chTexture.gameObject, 0.5f,
					new Vector3(chTexture.transform.localPosition.x, (chTexture.transform.localPosition.y - 30), chTexture.transform.localPosition.z));
			}
		}
	}

	/// <summary>
	/// shake is a budget shared by character and background shakes: each call that moves something
	/// subtracts deltaTime * 4.5, and nothing moves once it reaches 0. shakeAmount is the jitter
	/// radius.
	/// </summary>
	float shake = 100.0f;
	float shakeAmount = 4.5f;
	float decreaseFactor = 4.5f;

	/// <summary>
	/// Jitters the speaker within a radius of 4.5 around v3OriginPos[mWhoNum]. Up/down keeps the
	/// origin x and offsets y; left/right keeps y and offsets x. z is pinned to -1.
	/// </summary>
	void SetCharacterShake(bool mUpDown, int mWhoNum)
	{
		Vector3 tPos = Random.insideUnitSphere * shakeAmount;

		if(mUpDown == true) {
			if(mWhoNum == 0) {
				if(shake > 0) {
					tPos.x = v3OriginPos[ 0 ].x;
					tPos.y += v3OriginPos[ 0 ].y;
					tPos.z = -1;
					if(CheckSkeletonCharac(talkCharac)) {
						commSkeleObj[ currCharacDataIndex1 ].transform.localPosition = tPos;
					}
					else {
						chTexture.transform.localPosition = tPos;
					}
					shake -= Time.deltaTime * decreaseFactor;
				}
				else {
					shake = 0.0f;
				}
			}
			else {
				if(shake > 0) {
					tPos.x = v3OriginPos[ 1 ].x;
					tPos.y += v3OriginPos[ 1 ].y;
					tPos.z = -1;
					if(CheckSkeletonCharac(talkCharac)) {
						commSkeleObj[ currCharacDataIndex2 ].transform.localPosition = tPos;
					}
					else {
						chTexture.transform.localPosition = tPos;
					}
					shake -= Time.deltaTime * decreaseFactor;
				}
				else {
					shake = 0.0f;
				}
			}
		}
		else {
			if(mWhoNum == 0) {
				if(shake > 0) {
					tPos.x += v3OriginPos[ 0 ].x;
					tPos.y = v3OriginPos[ 0 ].y;
					tPos.z = -1;
					if(CheckSkeletonCharac(talkCharac)) {
						commSkeleObj[ currCharacDataIndex1 ].transform.localPosition = tPos;
					}
					else {
						chTexture.transform.localPosition = tPos;
					}
					shake -= Time.deltaTime * decreaseFactor;
				}
				else {
					shake = 0.0f;
				}
			}
			else {
				if(shake > 0) {
					tPos.x += v3OriginPos[ 1 ].x;
					tPos.y = v3OriginPos[ 1 ].y;
					tPos.z = -1;
					if(CheckSkeletonCharac(talkCharac)) {
						commSkeleObj[ currCharacDataIndex2 ].transform.localPosition = tPos;
					}
					else {
						chTexture.transform.localPosition = tPos;
					}
					shake -= Time.deltaTime * decreaseFactor;
				}
				else {
					shake = 0.0f;
				}
			}
		}
	}

	/// <summary>
	/// Same jitter as SetCharacterShake but for the background, around the position saved in Start,
	/// with z pinned to 0.
	/// </summary>
	void SetBackGroundShake(bool mUpDown)
	{
		Vector3 tPos = Random.insideUnitSphere * shakeAmount;

		if(mUpDown == true) {
			if(shake > 0) {
				tPos.x = v3BackGrPos.x;
				tPos.y += v3BackGrPos.y;
				tPos.z = 0;
				backGroundTex.transform.localPosition = tPos;
				shake -= Time.deltaTime * decreaseFactor;
			}
			else {
				shake = 0.0f;
			}
		}
		else {
			if(shake > 0) {
				tPos.x += v3BackGrPos.x;
				tPos.y = v3BackGrPos.y;
				tPos.z = 0;
				backGroundTex.transform.localPosition = tPos;
				shake -= Time.deltaTime * decreaseFactor;
			}
			else {
				shake = 0.0f;
			}
		}
	}

	/// <summary>
	/// Plays "touch" once and queues a looping "idle" after it. The method returns early if "touch"
	/// is already playing, so repeated triggers do not restart it. A skeleton speaker uses the
	/// charac1 slot and any other speaker the charac2 slot.
	/// </summary>
	void SetCommanderAnim()
	{
		if(CheckSkeletonCharac(talkCharac)) {
			if(commSkeleAnim[ currCharacDataIndex1 ].state.GetCurrent(0).animation.name == "touch") {
				return;
			}

			commSkeleAnim[currCharacDataIndex1].state.SetAnimation(0, "touch", false);
			commSkeleAnim[currCharacDataIndex1].state.AddAnimation(0, "idle", true, 0);
		}
		else {
			if(commSkeleAnim[ currCharacDataIndex2 ].state.GetCurrent(0).animation.name == "touch") {
				return;
			}

			commSkeleAnim[currCharacDataIndex2].state.SetAnimation(0, "touch", false);
			commSkeleAnim[currCharacDataIndex2].state.AddAnimation(0, "idle", true, 0);
		}
	}

	/// <summary>
	/// Reached when the typewriter has shown the whole line: it shows the next icon and lets the
	/// next tap advance the page.
	/// </summary>
	public void OnTypeLabelTextEnd()
	{
		nextIconObj.SetActive(true);
		typeWriteLineFinished = true;
	}

	/// <summary>
	/// Handles effect requests that other code posts as SysDataMgr flags. One-shot flags (emoticon
	/// start/stop, commander anim, up/down character shake, background and all shakes, position
	/// reset) are cleared here after use. Scale, jump, down and left/right character shake stay set
	/// and repeat every frame until InitTalkCharacterPos clears them. Background and all shakes
	/// restart SetCharacterCurrTalker afterwards, which lays the page out again.
	/// </summary>
	private void CheckScenarionModeProc()
	{
		if(MonoSingleton<SysDataMgr>.instance.smEmoticon)
		{
			// Starts a new emoticon only while the sprite is hidden, so a running animation is not
			// doubled.
			if(emoticonSpr[MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer].gameObject.activeSelf == false) {
				emoticonCorou = StartCoroutine(SetEmotion(MonoSingleton<SysDataMgr>.instance.emoticonNum));
			}

			MonoSingleton<SysDataMgr>.instance.smEmoticon = false;
		}
		else if(MonoSingleton<SysDataMgr>.instance.smStopEmoticon)
		{
			if(emoticonCorou != null) {
				StopCoroutine(emoticonCorou);
				emoticonCorou = null;
			}

			// Hides both sprites whichever player was talking.
			emoticonSpr[0].gameObject.SetActive(false);
			emoticonSpr[1].gameObject.SetActive(false);

			MonoSingleton<SysDataMgr>.instance.smStopEmoticon = false;
		}

		if(MonoSingleton<SysDataMgr>.instance.smCharacScale)
		{
			float tScale = 1.3f;
			// Talker 0 is enlarged to 1.2 and talker 1 to 1.3.
			if(MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer == 0) tScale = 1.2f;
			SetCharacterScale(tScale, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer);
		}

		if(MonoSingleton<SysDataMgr>.instance.smCommandAnim)
		{
			SetCommanderAnim();
			MonoSingleton<SysDataMgr>.instance.smCommandAnim = false;
		}

		if(MonoSingleton<SysDataMgr>.instance.smCharacJump)
		{
			SetCharacterJump(MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer);
		}

		if(MonoSingleton<SysDataMgr>.instance.smCharacDown)
		{
			SetCharacterDown(MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer);
		}

		if(MonoSingleton<SysDataMgr>.instance.smCharacLR_Shake)
		{
			SetCharacterShake(false, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer);
		}

		if(MonoSingleton<SysDataMgr>.instance.smCharacUD_Shake)
		{
			SetCharacterShake(true, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer);
			MonoSingleton<SysDataMgr>.instance.smCharacUD_Shake = false;
		}

		if(MonoSingleton<SysDataMgr>.instance.smBackLR_Shake)
		{
			SetBackGroundShake(false);
			MonoSingleton<SysDataMgr>.instance.smBackLR_Shake = false;

			StartCoroutine(SetCharacterCurrTalker(30, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer));
		}
		else if(MonoSingleton<SysDataMgr>.instance.smBackUD_Shake)
		{
			SetBackGroundShake(true);
			MonoSingleton<SysDataMgr>.instance.smBackUD_Shake = false;

			StartCoroutine(SetCharacterCurrTalker(30, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer));
		}

		if(MonoSingleton<SysDataMgr>.instance.smAllLR_Shake)
		{
			MonoSingleton<SysDataMgr>.instance.smAllLR_Shake = false;
			SetCharacterShake(false, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer);
			SetBackGroundShake(false);

			StartCoroutine(SetCharacterCurrTalker(30, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer));
		}
		else if(MonoSingleton<SysDataMgr>.instance.smAllUD_Shake)
		{
			MonoSingleton<SysDataMgr>.instance.smAllUD_Shake = false;
			SetCharacterShake(true, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer);
			SetBackGroundShake(true);

			StartCoroutine(SetCharacterCurrTalker(30, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer));
		}

		if(MonoSingleton<SysDataMgr>.instance.smInitCharacPos)
		{
			InitTalkCharacterPos();
			MonoSingleton<SysDataMgr>.instance.smInitCharacPos = false;
		}
	}

	/// <summary>
	/// Asks for the emoticon to stop (handled on the next LateUpdate) and clears every effect flag.
	/// Positions are not restored here; the next SetCharacterCurrTalker lays them out again.
	/// </summary>
	private void InitTalkCharacterPos()
	{
		MonoSingleton<SysDataMgr>.instance.smStopEmoticon = true;

		if(MonoSingleton<SysDataMgr>.instance.smInitCharacPos) MonoSingleton<SysDataMgr>.instance.smInitCharacPos = false;
		if(MonoSingleton<SysDataMgr>.instance.smCharacScale) MonoSingleton<SysDataMgr>.instance.smCharacScale = false;
		if(MonoSingleton<SysDataMgr>.instance.smCharacJump) MonoSingleton<SysDataMgr>.instance.smCharacJump = false;
		if(MonoSingleton<SysDataMgr>.instance.smCharacDown) MonoSingleton<SysDataMgr>.instance.smCharacDown = false;
		if(MonoSingleton<SysDataMgr>.instance.smCharacLR_Shake) MonoSingleton<SysDataMgr>.instance.smCharacLR_Shake = false;
		if(MonoSingleton<SysDataMgr>.instance.smCharacUD_Shake) MonoSingleton<SysDataMgr>.instance.smCharacUD_Shake = false;
		if(MonoSingleton<SysDataMgr>.instance.smBackLR_Shake) MonoSingleton<SysDataMgr>.instance.smBackLR_Shake = false;
		if(MonoSingleton<SysDataMgr>.instance.smBackUD_Shake) MonoSingleton<SysDataMgr>.instance.smBackUD_Shake = false;
		if(MonoSingleton<SysDataMgr>.instance.smAllLR_Shake) MonoSingleton<SysDataMgr>.instance.smAllLR_Shake = false;
		if(MonoSingleton<SysDataMgr>.instance.smAllUD_Shake) MonoSingleton<SysDataMgr>.instance.smAllUD_Shake = false;
		if(MonoSingleton<SysDataMgr>.instance.smCommandAnim) MonoSingleton<SysDataMgr>.instance.smCommandAnim = false;
	}

	Coroutine emoticonCorou;

	/// <summary>
	/// Set while WaitNextTalk runs, so a quick second tap cannot start another page change.
	/// </summary>
	bool talkProcessing = false;

	/// <summary>
	/// Advances one page. After the end of the frame it increments the page and sets the talker by
	/// parity (even gives 0, odd gives 1), then asks for an effect reset. Information mode ends
	/// after its single page. Some tutorial phases stop at set pages and hand control to other UI.
	/// Otherwise the new page is shown, and going past the last page ends the talk through
	/// OnClickSkip.
	/// </summary>
	IEnumerator WaitNextTalk()
	{
		bool mReturn = false;

		talkProcessing = true;
		yield return new WaitForEndOfFrame();

		scenarioPageNum++;

		if(scenarioPageNum % 2 == 0) {
			MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer = 0;
		}
		else {
			MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer = 1;
		}

		MonoSingleton<SysDataMgr>.instance.smInitCharacPos = true;

		if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.INFORMATION) {
			OnClickSkip();
		}
		else if(scenarioPageNum < scenarioScript.Length) {
			if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.TUTORIAL) {
				if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_2) {
					// At page 3 the talk is hidden and control goes to the main menu and gacha
					// panel. mReturn stops the page from being shown, and scenarioPageNum stays at
					// 3, so ReActiveTalkMode can resume on that page.
					if(scenarioPageNum == 3) {
						MonoSingleton<TutorialMgr>.instance.sceneTalkObj.SetActive(false);
						MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
						MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;

						GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>().SetBottomMenu(3);
						GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>().GoGetcha();
						GameObject.Find("GachaPanel").GetComponent<UI_GachaMain>().OnSetTutoTab1();
						MonoSingleton<TutorialMgr>.instance.SetActiveTalkMode();


						mReturn = true;
					}
				}
				else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_8) {
					// Pages 1 and 2 pause for a cursor step; page 5 pauses, returns to the team
					// page and moves the tutorial to PHASE_9.
					if(scenarioPageNum == 1 || scenarioPageNum == 2) {
						MonoSingleton<TutorialMgr>.instance.SetCursor();
						MonoSingleton<TutorialMgr>.instance.sceneTalkObj.SetActive(false);
						MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
						MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;
						mReturn = true;
					}
					else if(scenarioPageNum == 5) {
						MonoSingleton<TutorialMgr>.instance.sceneTalkObj.SetActive(false);
						MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
						MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;

						GameObject.Find("UI_CombatPlace").GetComponent<UI_CombatPlace>().ReturnTeamSetPage();

						MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
						MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_9;
						MonoSingleton<TutorialMgr>.instance.SetCursor();

						mReturn = true;
					}
				}
				else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32_1) {
					// At page 4 the talk pauses and the tutorial moves to PHASE_32_2, which
					// OnClickSkip later turns into PHASE_32_3.
					if(scenarioPageNum == 4) {
						MonoSingleton<TutorialMgr>.instance.SetCursor();
						MonoSingleton<TutorialMgr>.instance.sceneTalkObj.SetActive(false);
						MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
						MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;
						MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_32_2;
						mReturn = true;
					}
				}
				else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_42) {
					// At page 3 the talk pauses and the tutorial moves to PHASE_43; PHASE_52 later
					// reads this script from page 3.
					if(scenarioPageNum == 3) {
						MonoSingleton<TutorialMgr>.instance.OffCursor();
						MonoSingleton<TutorialMgr>.instance.sceneTalkObj.SetActive(false);
						MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
						MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;
						MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_43;
						mReturn = true;
					}
				}
			}

			if(!mReturn) {
				nameLbl.text = scenarioScript[ scenarioPageNum ].Name;
				talkLbl.text = scenarioScript[ scenarioPageNum ].text;
				talkLblObj.ResetToBeginning();
				typeWriteLineFinished = false;
				StartCoroutine(ReadyNextTalkDat());
				StartCoroutine(SetCharacterCurrTalker(30, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer));
				nextIconObj.SetActive(false);
			}

		}
		else {
			OnClickSkip();
		}

		talkProcessing = false;
	}

	/// <summary>
	/// Taps are ignored during a network-error popup and while a request is sent or a reply is
	/// being received. A tap before the line finishes completes the text and clears effects; a tap
	/// after it starts WaitNextTalk unless one is already running.
	/// </summary>
	public void OnClickNextTalk()
	{
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.NET_ERROR) return;
		if(MonoSingleton<NetServiceMgr>.instance.state == NET_STATE.SENDED || MonoSingleton<NetServiceMgr>.instance.state == NET_STATE.RECVED) return;

		if(!typeWriteLineFinished) {
			InitTalkCharacterPos();
			talkLblObj.Finish();
		}
		else
		{
			if(!talkProcessing)
			{
				talkLbl.text = null;

				StartCoroutine(WaitNextTalk());
			}
		}
	}

	/// <summary>
	/// Turns the tap collider off for 0.6 s after a page starts, so a tap meant for the previous
	/// page does not skip this one.
	/// </summary>
	IEnumerator ReadyNextTalkDat()
	{
		talkCheckTri.enabled = false;
		yield return new WaitForSeconds(0.6f);
		talkCheckTri.enabled = true;
	}

	/// <summary>
	/// LateUpdate runs after every Update, so flags that other scripts set during this frame are
	/// handled in the same frame.
	/// </summary>
	private void LateUpdate()
	{
		if(startScenario)
		{
			CheckScenarionModeProc();
		}
	}

	/// <summary>
	/// Shows the current page again after a tutorial pause: it resets the typewriter, the tap block
	/// and the layout for scenarioPageNum.
	/// </summary>
	public void ReActiveTalkMode()
	{
		nameLbl.text = scenarioScript[ scenarioPageNum ].Name;
		talkLbl.text = scenarioScript[ scenarioPageNum ].text;
		talkLblObj.ResetToBeginning();
		typeWriteLineFinished = false;
		StartCoroutine(ReadyNextTalkDat());
		StartCoroutine(SetCharacterCurrTalker(30, MonoSingleton<SysDataMgr>.instance.smCurrTalkPlayer));
		nextIconObj.SetActive(false);
	}

	/// <summary>
	/// Ends the talk by mode. Prologue loads the main menu. In mission mode, types 0 and 1 start
	/// the battle, type 2 sets the win-coroutine flag, and this object is destroyed in every case.
	/// Information destroys the talk when the inform sequence is over and otherwise hides it for
	/// the next entry. Tutorial moves phaseNum on and then hides the talk and resets the popup
	/// state.
	/// </summary>
	public void OnClickSkip()
	{
		startScenario = false;
		MonoSingleton<VoiceHandler>.instance.StopVoice();

		if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.PROLOGUE) {
			Resources.UnloadUnusedAssets();
			MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "2.Title";
			MonoSingleton<SysDataMgr>.instance.LoadLevel("3.MainMenu");
		}
		else if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.MISSION) {
			ResourceManager.Get.UnloadVoiceAssetBundles();
			if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 0) {
				MonoSingleton<BattleMgr>.instance.StartBattle();
				Destroy(gameObject);
			}
			else if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 1) {
				MonoSingleton<BattleMgr>.instance.StartBattle();
				Destroy(gameObject);
			}
			else if(MonoSingleton<SysDataMgr>.instance.talkReturnType == 2) {
				MonoSingleton<BattleMgr>.instance.batteWinCorouRun = true;
			}
			Destroy(gameObject);
		}
		else if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.INFORMATION) {
			if(MonoSingleton<PopupWinManager>.instance.CheckEndInform_Tutorial() == true) {
				// Clears the shared prefab list before the talk objects are destroyed.
				MonoSingleton<SysDataMgr>.instance.commTalkCharac = null;
				Destroy(MonoSingleton<PopupWinManager>.instance.sceneTalkObj);
				Destroy(gameObject);
			}
			else {
				MonoSingleton<PopupWinManager>.instance.sceneTalkObj.SetActive(false);
			}

			if(MonoSingleton<PopupWinManager>.instance.IsNextPopUp == true) {
				MonoSingleton<PopupWinManager>.instance.IsNextPopUp = false;
			}

			MonoSingleton<SysDataMgr>.instance.checkTouchDelay2 = true;
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		}
		else if(MonoSingleton<SysDataMgr>.instance.talkMode == TALK_MODE.TUTORIAL) {
			if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_2) {
				MonoSingleton<TutorialMgr>.instance.SetCursor();
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_3;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_5) {
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_6;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_11) {
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_12;
				MonoSingleton<TutorialMgr>.instance.SetCursor();
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_22) {
				MonoSingleton<BattleMgr>.instance.StartBattle();
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_24) {
				MonoSingleton<TutorialMgr>.instance.SetCursor();
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_25;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_27) {
				MonoSingleton<TutorialMgr>.instance.SetCursor();
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_28;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_30) {
				MonoSingleton<TutorialMgr>.instance.SetCursor();
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_31;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32_2) {
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_32_3;
				// Moves the tutorial on after the skill-ball talk and writes 100 to the battle's
				// eBattlePhase.
				MonoSingleton<BattleMgr>.instance.eBattlePhase = 100;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_36) {
				MonoSingleton<TutorialMgr>.instance.OffCursor();
				MonoSingleton<TutorialMgr>.instance.sceneTalkObj.SetActive(false);
				MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
				MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;
				Resources.UnloadUnusedAssets();
				MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "5.GameScene";
				MonoSingleton<SysDataMgr>.instance.LoadLevel("3.MainMenu");
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_37) {
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_39;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_39) {
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_40;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_52) {
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_53;
				MonoSingleton<TutorialMgr>.instance.SetCursor();
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_62) {
				MonoSingleton<TutorialMgr>.instance.SetCursor();
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_63;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_65) {
				GameObject.Find("UI_CatchMode").GetComponent<UI_CatchMode>().StartReadyMode1();
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_67) {
				GameObject.Find("UI_CatchMode").GetComponent<UI_CatchMode>().SetBossGain_Part2();
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_81) {
				MonoSingleton<TutorialMgr>.instance.SetCursor();
				MonoSingleton<TutorialMgr>.instance.autoTeamSet = false;
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_82;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_86) {
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_87;
				MonoSingleton<BattleMgr>.instance.OnClickReturnMainMenu();
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_90) {
				GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>().SetCommanderView();
				MonoSingleton<TutorialMgr>.instance.SetCursor();
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_91;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_96) {
				MonoSingleton<NetServiceMgr>.instance.SendTute_Result(6);
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_97;
			}

			// Runs after every tutorial branch: hides the talk, clears the popup number and sets
			// checkTouchDelay.
			MonoSingleton<TutorialMgr>.instance.sceneTalkObj.SetActive(false);
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
			MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;
		}
	}

	/// <summary>
	/// Destroys scenarioPanel immediately when this component is destroyed.
	/// </summary>
	void OnDestroy()
	{
		DestroyImmediate(scenarioPanel);
	}
}
