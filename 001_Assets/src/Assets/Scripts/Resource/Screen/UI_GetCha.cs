/*
 * Runs the animated reveal that follows a gacha draw: the player taps a heart through escalating
 * stages, the heart bursts, and the drawn character cards are flipped one at a time with
 * grade-dependent backs, stars, background glows, sounds and rarity text. Start reads the draw
 * results and mode from NetServiceMgr and TutorialMgr. LateUpdate then turns taps into stages
 * through ClickedNum and NowAnimIndex, and at stage 3 starts BackEffectFunc and ExplosionBall,
 * which launches StartCardAnim. StartCardAnim fills the card widgets and
 * PopupWinManager.cardFullInf, then hands off to ResultRareText. In multi mode that coroutine
 * advances getCount and chains ReStartNextGacha until getChaTotal cards are shown. Awake hides
 * parts of the main menu and OnDestroy restores them, so the two must stay paired.
 */
using UnityEngine;
using System;
using System.Collections;

public class UI_GetCha : MonoBehaviour {

	/// <summary>
	/// Plays one clip from AClips chosen by grade tier: index 0 for low grades, 1 for mid grades, 2
	/// for the top tier. ResultRareText and SkipSetCard pick the clip.
	/// </summary>
	public AudioSource As;
	public AudioClip[] AClips;

	public Camera thisCam;

	public GameObject getCardMakeObj;
	public GameObject cardBackObj;
	public GameObject light3;
	public UISprite[] rareTextSpr;
	public UILabel infoTextLbl;

	public GameObject getCharacInfRoot;

	public GameObject cardMakerObj;
	public UITexture cardBgSpr;
	public UITexture characTex;
	public UITexture nameTex;
	public UITexture markSpr;
	public GameObject[] grade;
	public UISprite corpSpr;

	public GameObject skipBtnObj;

	/// <summary>
	/// Index into getChaMulti of the card being revealed in multi mode. ResultRareText increments
	/// it after each reveal, and OnClickSkipBtn forces it to 10.
	/// </summary>
	private int getCount = 0;
	/// <summary>
	/// Holds a GETCHA_TYPE cast to int. NORMAL reads the single result getCha, and MULTI_GETCHA
	/// reads getChaMulti[getCount].
	/// </summary>
	private int getModeType = 0;

	/// <summary>
	/// True while StartCardAnim runs. In multi mode LateUpdate ignores taps while it is set, and
	/// OnClickCharacDetail uses it to decide whether a tap should jump straight to SkipSetCard.
	/// </summary>
	private bool cardNextPlayAnim = false;

	public GameObject GachaHeart;
	private SkeletonAnimation GachaAnim;
	Coroutine ClickingWaitCoroutine;
	/// <summary>
	/// ClickedNum counts post-explode taps from 0 to 3. NowAnimIndex is the last stage LateUpdate
	/// acted on, so each stage change is processed once.
	/// </summary>
	int ClickedNum = 0, NowAnimIndex = 0;

	public GameObject EffPanel;
	public GameObject WindEffectObj;
	UISprite[] WindEffects;

	/// <summary>
	/// Number of multi results to reveal: 5 for a tutorial multi draw and 10 otherwise.
	/// ResultRareText compares getCount against it.
	/// </summary>
	private int getChaTotal;
	public GameObject ResultPanel;
	public Gacha_HavingCharNum CardCountObj;
	public GameObject NoticeObj;
	GachaCharacterList[] ReceiveCharaIconList;
	UI_MainMenu mm;

	GameObject PaymentBtnGrp;

	[SerializeField]
	GameObject stepUpGachaExitButton;
	[SerializeField]
	GameObject gachaExitButton;
	[SerializeField]
	GameObject gachaReTryButton;

	/// <summary>
	/// Hides the main menu's bottom bar, the gacha side buttons and the payment button group while
	/// the reveal is shown. The mm and PaymentBtnGrp references kept here are what OnDestroy uses
	/// to show them again, so both Finds must succeed.
	/// </summary>
	void Awake()
	{

		// For this one menu selection and machine value, only the step-up exit button is shown and
		// the regular exit and retry buttons are hidden.
		if (MainMenuManager.instance.currSelectIndex2 == 5 && NetServiceMgr.instance.GetGachaMachineNum(6) == 16) {
			stepUpGachaExitButton.SetActive(true);
			gachaExitButton.SetActive (false);
			gachaReTryButton.SetActive(false);
		}

		// Rescales the camera only when the menu has no shared UI anchor doing that work.
		if(!MainMenuManager.instance.allUIAnchor){
			CameraMgr.UpdateResolution(thisCam);
		}
		WindEffects = WindEffectObj.GetComponentsInChildren<UISprite> ();
		ReceiveCharaIconList = ResultPanel.GetComponentsInChildren<GachaCharacterList> ();

		mm = GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>();
		mm.bottomMenuRoot.SetActive(false);
		UI_GachaMain P = mm.GetComponentInChildren<UI_GachaMain>();
		foreach (UISprite Tglbtn in P.GachaSideBtns) {
			Tglbtn.gameObject.SetActive(false);
		}
		PaymentBtnGrp = GameObject.Find ("PaymentBtnGroup");
		PaymentBtnGrp.SetActive(false);
	}

	/// <summary>
	/// Besides Unity's first call, Start also runs again from LateUpdate when a new multi result
	/// arrives and from ReStartSingleGacha. For that reason it resets every click counter, flag,
	/// icon and effect, and destroys any leftover explosion effect before it sets up a new reveal.
	/// </summary>
	void Start () {

		// Falls back to the resource prefab when no heart object was assigned in the scene.
		if(GachaHeart == null ){
			GachaHeart = CommonFunction.instance.GetResPrefab ("GachaHeart/Prefab/Gacha_Heart");
		}

		infoTextLbl.gameObject.SetActive (true);

		GachaHeart.transform.parent = EffPanel.transform;
		GachaHeart.transform.localPosition = new Vector3 (0, 0, 0);

		GachaAnim = GachaHeart.GetComponent<SkeletonAnimation> ();
		ClickedNum = 0;
		NowAnimIndex = 0;

		getCount = 0;
		ViewingCard = false;
		GachaAnim.AnimationName = "idle";
		GachaAnim.loop = true;

		IsTenGacha = false;
		test = GachaHeart.GetComponent<TestSlots>();
		ExplodeCommand = false;
		foreach(GachaCharacterList Gc in ReceiveCharaIconList) {
			Gc.ResetIcon();
		}
		BlickingObj.SetActive (false);
		backEffectObj [0].SetActive (false);
		ResetWindEffect ();
		ResultPanel.SetActive(false);
		cardBackObj.SetActive(false);
		foreach (GameObject obj in BlickStarWithText) {
			obj.SetActive(false);
		}
		
		if (NowExpEff) {
			Destroy (NowExpEff);
		}

		// Mode selection. In the tutorial, phase 41 is a single draw and any other phase is a
		// 5-card multi draw. Outside the tutorial, the protocol name C_CARD_OPT means a single
		// draw, anything else means a 10-card multi draw.
		if (SysDataMgr.instance.CheckTutorial ()) {
			if (TutorialMgr.instance.phaseNum == T_PHASE_NUM.PHASE_41) {
				getModeType = (int)GETCHA_TYPE.NORMAL;
			} else {
				getModeType = (int)GETCHA_TYPE.MULTI_GETCHA;
				getChaTotal = 5;
			}
		}else{
			if( NetServiceMgr.instance.currProtocol == "C_CARD_OPT"){
				getModeType = (int)GETCHA_TYPE.NORMAL;
			}else{
				getModeType = (int)GETCHA_TYPE.MULTI_GETCHA;
			}
			getChaTotal = 10;
		}
		SysDataMgr.instance.fxAnimScenePlaying = true;

		// Stops coroutines left over from a previous reveal when Start is rerun, so an old card
		// animation cannot keep writing into the widgets.
		StopAllCoroutines ();
		destroyScript = false;
		cardNextPlayAnim = false;
		BackEffect.SetActive (false);
		WhiteTex.SetActive (false);
		// maxG is the best grade in this draw; for example, multi grades 2, 5, 3 give 5.
		// LateUpdate passes it to test.ConfirmColor, so the heart's colour previews the best
		// result.
		if(getModeType == (int)GETCHA_TYPE.NORMAL){
			maxG = NetServiceMgr.instance.getCha.grade;
		}
		else{
			maxG = 0;
			for(int i=0;i<getChaTotal;i++){
				if (maxG < NetServiceMgr.instance.getChaMulti[i].grade) {
					maxG = NetServiceMgr.instance.getChaMulti[i].grade; 
				}
			}

			if (SysDataMgr.instance.CheckTutorial ()) {
				skipBtnObj.SetActive (false);
			} else {
				skipBtnObj.SetActive (false);
			}
		}
		// Keeps a running maximum across draws. OnDestroyExit checks it against 6 when it decides
		// whether to show the review prompt.
		NetServiceMgr.instance.gachaCardGradeMax = Mathf.Max (NetServiceMgr.instance.gachaCardGradeMax, maxG);
		test.StartSetting ();

		SetCardBackTex ();
	}

	/// <summary>
	/// Chooses the card back by grade: 3 or less gives Cardback_1, 4 to 6 gives Cardback_2, and 7
	/// or more gives Cardback_3. For example, grade 5 gives Cardback_2. In multi mode it reads
	/// getChaMulti[getCount], so getCount must still be a valid index when this runs.
	/// </summary>
	void SetCardBackTex()
	{
		if (getModeType == (int)GETCHA_TYPE.NORMAL) {
			if (NetServiceMgr.instance.getCha.grade <= 3) {
				cardBackObj.GetComponent<UITexture> ().mainTexture = CommonFunction.instance.GetResourcesTexture ("Cardback_1");
			} else if (NetServiceMgr.instance.getCha.grade <= 6) {
				cardBackObj.GetComponent<UITexture> ().mainTexture = CommonFunction.instance.GetResourcesTexture ("Cardback_2");
			} else {
				cardBackObj.GetComponent<UITexture> ().mainTexture = CommonFunction.instance.GetResourcesTexture ("Cardback_3");
			}
		}else{
			if (NetServiceMgr.instance.getChaMulti [getCount].grade <= 3) {
				cardBackObj.GetComponent<UITexture> ().mainTexture = CommonFunction.instance.GetResourcesTexture ("Cardback_1");
			} else if (NetServiceMgr.instance.getChaMulti [getCount].grade <= 6) {
				cardBackObj.GetComponent<UITexture> ().mainTexture = CommonFunction.instance.GetResourcesTexture ("Cardback_2");
			} else {
				cardBackObj.GetComponent<UITexture> ().mainTexture = CommonFunction.instance.GetResourcesTexture ("Cardback_3");
			}
		}
	}

	/// <summary>
	/// Stores the StartCardAnim handle in cardAnim so SkipSetCard can stop it. The skip button
	/// appears only for multi draws outside the tutorial.
	/// </summary>
	IEnumerator ExplosionBall()
	{
		infoTextLbl.gameObject.SetActive (false);
		cardAnim = StartCoroutine (StartCardAnim());

		if (getModeType == (int)GETCHA_TYPE.MULTI_GETCHA) {
			if (SysDataMgr.instance.CheckTutorial ()) {
				skipBtnObj.SetActive (false);
			} else {
				skipBtnObj.SetActive (true);
			}
		}
		yield return null;
	}

	private Coroutine cardAnim;
	/// <summary>
	/// Reveals one card in timed steps. It waits 0.1s, starts AfterFirstBE for the second and later
	/// multi cards (LateUpdate has already started BackEffectFunc for the first), and waits 0.4s.
	/// It then fills the data, waits for the card's asset bundle, and flips the card: the back
	/// turns edge-on over 0.25s, then the face turns from edge-on to flat over 0.25s.
	/// </summary>
	IEnumerator StartCardAnim()
	{
		int mGrade = 0;
		string mCardID = null;
		// Set first so that taps during the reveal are ignored in multi mode, or used to skip
		// through OnClickCharacDetail.
		cardNextPlayAnim = true;
		
		cardBackObj.SetActive (true);
		SetCardBackTex ();
		if (getModeType == (int)GETCHA_TYPE.NORMAL) {
			SysDataMgr.instance.PlayVoice(NetServiceMgr.instance.getCha.item.ToString(), "019");
			n_Grade = NetServiceMgr.instance.getCha.grade;
		}
		if (getModeType == (int)GETCHA_TYPE.MULTI_GETCHA) {
			n_Grade = NetServiceMgr.instance.getChaMulti [getCount].grade;
		}
		TweenScale.Begin(cardBackObj, 0.3f, new Vector3(0.9f, 1f, 1f));

		yield return new WaitForSeconds(0.1f);
		if(getModeType == (int)GETCHA_TYPE.MULTI_GETCHA){
			if(getCount > 0){
				BECoroutine = StartCoroutine ( AfterFirstBE() );
			}
		}
		yield return new WaitForSeconds(0.4f);
		getCardMakeObj.SetActive (true);
		// The face panel starts rotated 90 degrees about Y, edge-on and invisible, until the flip
		// tween turns it to 0.
		getCardPanel.transform.localScale = new Vector3(0.63f, 0.72f, 0.72f);
		getCardPanel.transform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
		PopupWinManager.instance.cardFullInf = new CSCardFull ();
		
		// Blocks OnClickCharacDetail until ResultRareText clears the lock once the text has
		// played.
		SysDataMgr.instance.nextTouchLock = true;
		if (getModeType == (int)GETCHA_TYPE.NORMAL) {
			NetServiceMgr.instance.getChaCardID = NetServiceMgr.instance.getCha.item;
		} else if (getModeType == (int)GETCHA_TYPE.MULTI_GETCHA) {
			NetServiceMgr.instance.getChaCardID = NetServiceMgr.instance.getChaMulti[getCount].item;
			NetServiceMgr.instance.getChaCardGrade = NetServiceMgr.instance.getChaMulti[getCount].grade;
		}
		mCardID = ""+NetServiceMgr.instance.getChaCardID;

		transform.localPosition = new Vector3(-117f, 23f, 0f);
		nameTex.gameObject.SetActive(false);
		SysDataMgr.instance.GetNameTex(mCardID, t => {
			nameTex.mainTexture = t;
			nameTex.gameObject.SetActive(true);
		});
		mGrade = NetServiceMgr.instance.getChaCardGrade;

		// Shows the first mGrade star objects and hides the rest. Indexes 0 to 2 use star_001, 3
		// to 5 use star_002, and 6 and above use star_003. For example, mGrade 5 shows stars 0 to
		// 4: three star_001 and two star_002.
		for (int i = 0; i < grade.Length; ++i) {
			if(i < mGrade){
				grade[i].SetActive(true);
				if(i <  3){
					grade[i].GetComponent<UISprite>().spriteName = "star_001";
				}else if(i < 6){
					grade[i].GetComponent<UISprite>().spriteName = "star_002";
				}else{
					grade[i].GetComponent<UISprite>().spriteName = "star_003";
				}
			}else{
				grade[i].SetActive(false);
			}
		}

		// The background texture name is built from the grade; for example, grade 4 gives
		// "CardTex/cardBG_04".
		cardBgSpr.mainTexture = CommonFunction.instance.GetResourcesTexture("CardTex/cardBG_0" + mGrade);

		// Unloads the previous card's bundle before loading this one. The name recorded below lets
		// the next reveal unload this bundle in turn.
		if(SysDataMgr.instance.currLoadedCardAssetName != null){
			QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.UnloadAssetBundle(SysDataMgr.instance.currLoadedCardAssetName, true);		
		}
		// Waits for the download so that SetCardTextureFromBundle can read the texture from the
		// bundle.
		yield return StartCoroutine(DownloadManager.Instance.WaitDownload((mCardID + ".assetBundle")));
		SysDataMgr.instance.currLoadedCardAssetName = mCardID + ".assetBundle";
		SetCardTextureFromBundle(characTex,mCardID,mGrade);

		corpSpr.spriteName = "class"+SysDataMgr.instance.GetCharacCorp(mCardID);

		// Same shared record that ClickDetailIn10GachaResult fills before it opens CARD_DETAIL, so
		// a detail request shows the current card.
		PopupWinManager.instance.cardFullInf.ID = mCardID;
		PopupWinManager.instance.cardFullInf.slot = 0;
		PopupWinManager.instance.cardFullInf.name = SysDataMgr.instance.GetCharacName(mCardID);
		PopupWinManager.instance.cardFullInf.level = "1";
		PopupWinManager.instance.cardFullInf.grade = mGrade;
		PopupWinManager.instance.cardFullInf.corp = SysDataMgr.instance.GetCharacCorp(mCardID);

		if (getModeType == (int)GETCHA_TYPE.MULTI_GETCHA) {
			PopupWinManager.instance.cardFullInf.opt1 = NetServiceMgr.instance.getChaMulti[getCount].opt1;
			PopupWinManager.instance.cardFullInf.opt2 = NetServiceMgr.instance.getChaMulti[getCount].opt2;
			PopupWinManager.instance.cardFullInf.opt3 = NetServiceMgr.instance.getChaMulti[getCount].opt3;
		} else {
			PopupWinManager.instance.cardFullInf.opt1 = NetServiceMgr.instance.getCha.opt1;
			PopupWinManager.instance.cardFullInf.opt2 = NetServiceMgr.instance.getCha.opt2;
			PopupWinManager.instance.cardFullInf.opt3 = NetServiceMgr.instance.getCha.opt3;
		}
		markSpr.mainTexture = SysDataMgr.instance.SetCardGradeBackGr (PopupWinManager.instance.cardFullInf.opt1, 
		                                                              PopupWinManager.instance.cardFullInf.opt2, 
		                                                              PopupWinManager.instance.cardFullInf.opt3);

		//meet the card effect start
		TweenRotation.Begin(cardBackObj, 0.25f, Quaternion.AngleAxis(90f, Vector3.up));
		yield return new WaitForSeconds(0.25f);
		TweenRotation.Begin(getCardPanel, 0.25f, Quaternion.AngleAxis(0f, Vector3.up));
		yield return new WaitForSeconds(0.25f);
		//meet the card effect end
		TweenScale.Begin(getCardPanel, 0.3f, new Vector3(0.9f, 1f, 1f));

		// Only grades below 3 show backEffectObj[0]. Both effects then scale up over 0.3s, after
		// which backEffectObj[1] fades to transparent.
		if (n_Grade < 3) {
			backEffectObj[0].SetActive (true);
		}
		backEffectObj [1].SetActive (true);
		backEffectObj[1].GetComponent<UITexture>().alpha = 1f;
		backEffectObj [1].transform.localScale = new Vector3 (1f, 1f, 1f);
		TweenScale.Begin(backEffectObj[1], 0.3f, new Vector3(3.0f, 3.0f, 1f));
		TweenScale.Begin(backEffectObj[0], 0.3f, new Vector3(10f, 10f, 10f));

		yield return new WaitForSeconds(0.3f);

		BlickingObj.SetActive (true);
		TweenAlpha.Begin(backEffectObj[1], 0.3f, 0f);

		// light3 is scaled 1.5 for grades up to 4 and 2 for higher grades. The blinking sprites
		// stay hidden for grades 0 to 2.
		switch (n_Grade){
		case 0:
		case 1:
		case 2:
			light3.SetActive (true);
			light3.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
			foreach (GameObject obj in BlickingSprs) {
				obj.SetActive(false);
			}
			break;
		case 3:
		case 4:
			light3.SetActive (true);
			light3.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);

			foreach (GameObject obj in BlickingSprs) {
				obj.SetActive(true);
			}
			break;
		default:
			light3.SetActive (true);
			light3.transform.localScale = new Vector3 (2f, 2f, 1f);
			foreach (GameObject obj in BlickingSprs) {
				obj.SetActive(true);
			}
			break;
		}

		// Not awaited. ResultRareText advances getCount and decides what happens next, so this
		// coroutine ends right after.
		StartCoroutine (ResultRareText ());

		cardBackObj.transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);

		if (NowExpEff) {
			Destroy (NowExpEff);
		}

		// Cleared here, at the end of the reveal, so that taps are counted again.
		cardNextPlayAnim = false;
	}

	/// <summary>
	/// Fades a white flash in over 0.2s and picks the background glow under it. Gacha machine 6 or
	/// 8 and above always gets the rainbow glow; otherwise grades 0 to 2 hide the glow, 3 and 4 use
	/// rare_01, and higher grades use rare_gold_01. The flash then fades out over 1s and is hidden.
	/// </summary>
	IEnumerator BackEffectFunc()
	{
		WhiteTex.SetActive (true);
		WhiteTex.GetComponent<UISprite> ().alpha = 0;
		TweenAlpha.Begin (WhiteTex, 0.2f, 1f);
		yield return new WaitForSeconds (0.2f);
		BackEffect.SetActive (true);
		WhiteTex.GetComponent<UISprite> ().alpha = 1f;

		if(MonoSingleton<NetServiceMgr>.instance.currGachaMgr == 6
		   || MonoSingleton<NetServiceMgr>.instance.currGachaMgr >= 8)
		{
			BackEffect.GetComponent<UISprite>().spriteName = "rare_rainbow_01";
			BackEffect.GetComponent<UISprite>().alpha = 0f;
			TweenAlpha.Begin (BackEffect, 1f, 1f);
		}
		else
		{
			switch (n_Grade) {
			case 0:
			case 1:
			case 2:
				BackEffect.SetActive(false);
				break;
			case 3:
			case 4:
				BackEffect.GetComponent<UISprite>().spriteName = "rare_01";
				BackEffect.GetComponent<UISprite>().alpha = 0f;
				TweenAlpha.Begin (BackEffect, 1f, 1f);
				break;
			default:
				BackEffect.GetComponent<UISprite>().spriteName = "rare_gold_01";
				BackEffect.GetComponent<UISprite>().alpha = 0f;
				TweenAlpha.Begin (BackEffect, 1f, 1f);
				break;
			}			
		}
		TweenAlpha.Begin (WhiteTex, 1f, 0f);
		yield return new WaitForSeconds (1f);
		WhiteTex.SetActive (false);
		yield return null;
	}

	/// <summary>
	/// Same glow choice as BackEffectFunc but without the white flash fade-in. StartCardAnim uses
	/// it for multi cards after the first.
	/// </summary>
	IEnumerator AfterFirstBE()
	{
		BackEffect.SetActive (true);
		WhiteTex.GetComponent<UISprite> ().alpha = 1f;

		if(MonoSingleton<NetServiceMgr>.instance.currGachaMgr == 6
		   || MonoSingleton<NetServiceMgr>.instance.currGachaMgr >= 8)
		{
			BackEffect.GetComponent<UISprite>().spriteName = "rare_rainbow_01";
			BackEffect.GetComponent<UISprite>().alpha = 0f;
			TweenAlpha.Begin (BackEffect, 1f, 1f);
		}
		else
		{
			switch (n_Grade) {
			case 0:
			case 1:
			case 2:
				BackEffect.SetActive(false);
				break;
			case 3:
			case 4:
				BackEffect.GetComponent<UISprite>().spriteName = "rare_01";
				BackEffect.GetComponent<UISprite>().alpha = 0f;
				TweenAlpha.Begin (BackEffect, 1f, 1f);
				break;
			default:
				BackEffect.GetComponent<UISprite>().spriteName = "rare_gold_01";
				BackEffect.GetComponent<UISprite>().alpha = 0f;
				TweenAlpha.Begin (BackEffect, 1f, 1f);
				break;
			}	
		}

		yield return new WaitForSeconds (1f);
	}

	/// <summary>
	/// Holds whichever glow coroutine was started last, BackEffectFunc or AfterFirstBE, so that
	/// SkipSetCard can stop it.
	/// </summary>
	private	 Coroutine BECoroutine;
	/// <summary>
	/// Jumps straight to the finished state of the current multi card. It stops the running card
	/// and glow coroutines, sets the card back and face to their final scale and rotation, and
	/// applies the grade's sound, light, glow and star text directly. ResultRareText still runs at
	/// the end, so getCount still advances.
	/// </summary>
	IEnumerator SkipSetCard()
	{

		int mGrade = 0;
		string mCardID = null;

		if (NowExpEff) {
			Destroy (NowExpEff);
		}
		// Stopping the in-flight reveal keeps it from overwriting the values this method sets.
		StopCoroutine (cardAnim);
		StopCoroutine (BECoroutine);
		WhiteTex.SetActive (false);


		cardBackObj.SetActive (true);
		SetCardBackTex ();
		getCardMakeObj.SetActive (true);
		PopupWinManager.instance.cardFullInf = new CSCardFull ();
		
		SysDataMgr.instance.nextTouchLock = true;
		if (getModeType == (int)GETCHA_TYPE.MULTI_GETCHA) {
			NetServiceMgr.instance.getChaCardID = NetServiceMgr.instance.getChaMulti[getCount].item;
			NetServiceMgr.instance.getChaCardGrade = NetServiceMgr.instance.getChaMulti[getCount].grade;
		}
		mCardID = ""+NetServiceMgr.instance.getChaCardID;
		
		transform.localPosition = new Vector3(-117f, 23f, 0f);
		nameTex.gameObject.SetActive(false);
		SysDataMgr.instance.GetNameTex(mCardID, t => {
			nameTex.mainTexture = t;
			nameTex.gameObject.SetActive(true);
		});
		mGrade = NetServiceMgr.instance.getChaCardGrade;
		
		for (int i = 0; i < grade.Length; ++i) {
			if(i < mGrade){
				grade[i].SetActive(true);
				if(i <  3){
					grade[i].GetComponent<UISprite>().spriteName = "star_001";
				}else if(i < 6){
					grade[i].GetComponent<UISprite>().spriteName = "star_002";
				}else{
					grade[i].GetComponent<UISprite>().spriteName = "star_003";
				}
			}else{
				grade[i].SetActive(false);
			}
		}
		
		cardBgSpr.mainTexture = CommonFunction.instance.GetResourcesTexture("CardTex/cardBG_0" + mGrade);
		
		yield return StartCoroutine(DownloadManager.Instance.WaitDownload((mCardID + ".assetBundle")));
		SetCardTextureFromBundle(characTex,mCardID,mGrade);
		
		corpSpr.spriteName = "class"+SysDataMgr.instance.GetCharacCorp(mCardID);

		PopupWinManager.instance.cardFullInf.ID = mCardID;
		PopupWinManager.instance.cardFullInf.slot = 0;
		PopupWinManager.instance.cardFullInf.name = SysDataMgr.instance.GetCharacName(mCardID);
		PopupWinManager.instance.cardFullInf.level = "1";
		PopupWinManager.instance.cardFullInf.grade = mGrade;
		PopupWinManager.instance.cardFullInf.corp = SysDataMgr.instance.GetCharacCorp(mCardID);
		if (getModeType == (int)GETCHA_TYPE.MULTI_GETCHA) {
			PopupWinManager.instance.cardFullInf.opt1 = NetServiceMgr.instance.getChaMulti[getCount].opt1;
			PopupWinManager.instance.cardFullInf.opt2 = NetServiceMgr.instance.getChaMulti[getCount].opt2;
			PopupWinManager.instance.cardFullInf.opt3 = NetServiceMgr.instance.getChaMulti[getCount].opt3;
		} else {
			PopupWinManager.instance.cardFullInf.opt1 = NetServiceMgr.instance.getCha.opt1;
			PopupWinManager.instance.cardFullInf.opt2 = NetServiceMgr.instance.getCha.opt2;
			PopupWinManager.instance.cardFullInf.opt3 = NetServiceMgr.instance.getCha.opt3;
		}
		markSpr.mainTexture = SysDataMgr.instance.SetCardGradeBackGr (PopupWinManager.instance.cardFullInf.opt1, 
		                                                              PopupWinManager.instance.cardFullInf.opt2, 
		                                                              PopupWinManager.instance.cardFullInf.opt3);

		//카드 이미지 정렬 시작
		SetCardBackTex ();
		cardBackObj.transform.localScale = new Vector3 (0.9f, 1f, 1f);
		cardBackObj.transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);
		getCardPanel.SetActive (true);
		getCardPanel.transform.localScale = new Vector3 (0.9f, 1f, 1f);
		getCardPanel.transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);
		BackEffect.SetActive (true);
		BackEffect.transform.localScale = new Vector3 (1f, 1f, 1f);
		backEffectObj [1].SetActive (false);
		// Grade 3 and above hides backEffectObj[0], the same split StartCardAnim makes with
		// n_Grade < 3.
		if (NetServiceMgr.instance.getChaMulti [getCount].grade >= 3) {
			backEffectObj [0].SetActive (false);
		}else{
			backEffectObj [0].SetActive (true);
		}
		TweenScale.Begin(backEffectObj[0], 0.1f, new Vector3(10f, 10f, 10f));

		BlickingObj.SetActive (true);
		switch (NetServiceMgr.instance.getChaMulti [getCount].grade) {
		case 0:
		case 1:
		case 2:
			// Swaps the clip only when sound effects are on and a different clip is loaded, so the
			// current clip is not restarted.
			if(SysDataMgr.instance.enableFx == 1 && As.clip != AClips[0])
			{
				As.Stop ();
				As.clip = AClips[0];
				As.Play();
			}
			light3.SetActive (true);
			light3.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
			BackEffect.SetActive (false);

			foreach (GameObject obj in BlickStarWithText) {
				obj.SetActive(false);
			}
			foreach (GameObject obj in BlickingSprs) {
				obj.SetActive(false);
			}
			break;
		case 3:
		case 4:
			if(SysDataMgr.instance.enableFx == 1 && As.clip != AClips[1])
			{
				As.Stop ();
				As.clip = AClips[1];
				As.Play();
			}
			light3.SetActive (true);
			light3.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
			BackEffect.GetComponent<UISprite>().spriteName = "rare_01";
			BlickStarWithText [2].SetActive (true);
			foreach (GameObject obj in BlickingSprs) {
				obj.SetActive(true);
			}
			break;
		default:
			if(SysDataMgr.instance.enableFx == 1 && As.clip != AClips[2])
			{
				As.Stop ();
				As.clip = AClips[2];
				As.Play();
			}
			light3.SetActive (true);
			light3.transform.localScale = new Vector3 (2f, 2f, 1f);
			BackEffect.GetComponent<UISprite>().spriteName = "rare_gold_01";
			BlickStarWithText [0].SetActive (true);
			BlickStarWithText [1].SetActive (true);
			foreach (GameObject obj in BlickingSprs) {
				obj.SetActive(true);
			}
			break;
		}
		// The rainbow glow for machine 6 or 8 and above overrides the grade-based sprite chosen
		// above.
		if(MonoSingleton<NetServiceMgr>.instance.currGachaMgr == 6
		   || MonoSingleton<NetServiceMgr>.instance.currGachaMgr >= 8)
		{
			BackEffect.GetComponent<UISprite>().spriteName = "rare_rainbow_01";
		}
		BackEffect.GetComponent<UISprite>().alpha = 1f;
		// Removing the TweenAlpha component stops any fade still running, so the forced alpha of 1
		// stays.
		Destroy(BackEffect.GetComponent<TweenAlpha>());
		
		StartCoroutine (ResultRareText ());
	}

	public GameObject getCardPanel;

	public GameObject[] backEffectObj;
	/* 캐릭터 카드 자세히 보기 */
	public void OnClickCharacDetail(){

		if(ExplodeCommand && getModeType == (int)GETCHA_TYPE.MULTI_GETCHA && cardNextPlayAnim)
		{
			StartCoroutine (SkipSetCard ());
			cardNextPlayAnim = false;
		}
		else
		{
			if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE) return;
			if(SysDataMgr.instance.nextTouchLock) return;
			if(SysDataMgr.instance.CheckTutorial()) return;
			if(NetServiceMgr.instance.CanShowDetail == false)return;
			getCharacInfRoot.transform.localPosition = new Vector3 (0f, -420f, 0f);
			getCharacInfRoot.SetActive (false);

			PopupWinManager.instance.SetPopupMenu (POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
		}
	}

	/// <summary>
	/// In multi mode it continues with the next card only while getCount &lt; getChaTotal. For a
	/// single draw it slides the info panel back in.
	/// </summary>
	public void ReInputMenu() {
		
		if(getModeType == (int)GETCHA_TYPE.MULTI_GETCHA) {
			if(getCount < getChaTotal) {
				StartCoroutine(ReStartNextGacha());
			}
		} else {
			StartCoroutine(ReTryInputMenu());
		}
	}

	IEnumerator ReTryInputMenu()
	{

		yield return new WaitForSeconds(0.2f);
		getCharacInfRoot.SetActive (true);
		TweenPosition.Begin (getCharacInfRoot, 0.1f, new Vector3(0f, 50f, 0f));
		yield return new WaitForSeconds (0.1f);
	}

	/// <summary>
	/// Picks the character art variant and its placement by grade. Grades below 4 use "_1.png" with
	/// cardPosData, 4 to 6 use "_2.png" with cardPosData2, and 7 and above use "_3.png" with
	/// cardPosData3. Width and X are scaled by 0.69, height and Y by 0.6. For example, W 400, H
	/// 600, X 10, Y -20 give width 276, height 360 and position (6.9, -12).
	/// </summary>
	void SetCardTextureFromBundle(UITexture mTexture, string mCardID, int mGrade)
	{		
		if (mCardID == "0") return;

		// The ID must parse as an integer, or Convert.ToInt32 throws. TmpChangeID's result is used
		// for the texture names and for the bundle name below.
		mCardID = SysDataMgr.instance.TmpChangeID (Convert.ToInt32 (mCardID)).ToString ();
		int t_index = SysDataMgr.instance.GetCardMakeDataIndex (mCardID);
		
		string texName = null;
		float mW = 0, mH = 0;
		int mX = 0, mY = 0;
		
		if (mGrade < 4) {
			texName = mCardID + "_1.png";			
			mW = SysDataMgr.instance.cardPosData [t_index].W;
			mH = SysDataMgr.instance.cardPosData [t_index].H;
			mX = SysDataMgr.instance.cardPosData [t_index].X;
			mY = SysDataMgr.instance.cardPosData [t_index].Y;
		}else if(mGrade >= 4 && mGrade < 7){
			texName = mCardID + "_2.png";
			mW = SysDataMgr.instance.cardPosData2 [t_index].W;
			mH = SysDataMgr.instance.cardPosData2 [t_index].H;
			mX = SysDataMgr.instance.cardPosData2 [t_index].X;
			mY = SysDataMgr.instance.cardPosData2 [t_index].Y;
		}else{
			texName = mCardID + "_3.png";
			mW = SysDataMgr.instance.cardPosData3 [t_index].W;
			mH = SysDataMgr.instance.cardPosData3 [t_index].H;
			mX = SysDataMgr.instance.cardPosData3 [t_index].X;
			mY = SysDataMgr.instance.cardPosData3 [t_index].Y;
		}
		mTexture.mainTexture = QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<Texture2D>(mCardID + ".assetBundle", texName);
		mTexture.width = (int)(mW * 0.69f);
		mTexture.height = (int)(mH * 0.6f);
		mTexture.transform.localPosition = new Vector3 (mX * 0.69f, mY * 0.60f, 0);
		

	}
	
	/// <summary>
	/// Increments getCount first in multi mode, so afterwards getCount equals the number of cards
	/// already revealed. It then picks the sound and rarity sprite. Machine 6 or 8 and above maps
	/// grades 1 to 4 to "rare" and the rest to "rare_rainbow". Other machines map 1 and 2 to
	/// "normal", 3 and 4 to "rare", and the rest to "rare_gold".
	/// </summary>
	IEnumerator ResultRareText() {
		int mTotalCnt = 0;
		Vector3 mv3InfRootPos = Vector3.zero;

		if (getModeType == (int)GETCHA_TYPE.MULTI_GETCHA) {
			getCount++;
		}

		if(MonoSingleton<NetServiceMgr>.instance.currGachaMgr == 6
		   || MonoSingleton<NetServiceMgr>.instance.currGachaMgr >= 8)
		{
			switch(n_Grade) {
				case 1:
				case 2:
				case 3:
				case 4:
					if(SysDataMgr.instance.enableFx == 1)
					{
						As.Stop ();
						As.clip = AClips[1];
						As.Play();
					}
					rareTextSpr[0].spriteName = "rare"; 
					break;
				default:
					if(SysDataMgr.instance.enableFx == 1)
					{
						As.Stop ();
						As.clip = AClips[2];
						As.Play();
					}
					rareTextSpr[0].spriteName = "rare_rainbow"; 
					break;
			}
		}
		else{
			switch(n_Grade) {
				case 1:
				case 2:
					if(SysDataMgr.instance.enableFx == 1)
					{
						As.Stop ();
						As.clip = AClips[0];
						As.Play();
					}
					rareTextSpr[0].spriteName = "normal"; 
					break;
				case 3:
				case 4:
					if(SysDataMgr.instance.enableFx == 1)
					{
						As.Stop ();
						As.clip = AClips[1];
						As.Play();
					}
					rareTextSpr[0].spriteName = "rare"; 
					break;
				default:
					if(SysDataMgr.instance.enableFx == 1)
					{
						As.Stop ();
						As.clip = AClips[2];
						As.Play();
					}
					rareTextSpr[0].spriteName = "rare_gold"; 
					break;
			}
		}
		
		rareTextSpr[0].MakePixelPerfect();
		yield return new WaitForSeconds(0.2f);
		rareTextSpr[0].enabled = true;
		// Low grades fade the text in at normal scale. Grades 3 and 4 zoom it from 10x to 1x over
		// 0.2s and then show star text 2. Higher grades repeat a 0.1s zoom three times and then
		// show star texts 0 and 1.
		switch(n_Grade)
		{
		case 0:
		case 1:
		case 2:
			rareTextSpr[0].gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			TweenAlpha.Begin(rareTextSpr[0].gameObject, 0.2f, 1f);
			foreach (GameObject obj in BlickStarWithText) {
				obj.SetActive(false);
			}
			break;
		case 3:
		case 4:
			rareTextSpr[0].gameObject.transform.localScale = new Vector3(10f, 10f, 10f);
			TweenScale.Begin(rareTextSpr[0].gameObject, 0.2f, new Vector3(1f, 1f, 1f));
			TweenAlpha.Begin(rareTextSpr[0].gameObject, 0.2f, 1f);
			yield return new WaitForSeconds(0.2f);
			BlickStarWithText [2].SetActive (true);
			break;
		default:
			rareTextSpr[0].gameObject.transform.localScale = new Vector3(10f, 10f, 10f);
			TweenScale.Begin(rareTextSpr[0].gameObject, 0.1f, new Vector3(1f, 1f, 1f));
			TweenAlpha.Begin(rareTextSpr[0].gameObject, 0.1f, 1f);
			yield return new WaitForSeconds(0.1f);
			rareTextSpr[0].gameObject.transform.localScale = new Vector3(10f, 10f, 10f);
			TweenScale.Begin(rareTextSpr[0].gameObject, 0.1f, new Vector3(1f, 1f, 1f));
			TweenAlpha.Begin(rareTextSpr[0].gameObject, 0.1f, 1f);
			yield return new WaitForSeconds(0.1f);
			rareTextSpr[0].gameObject.transform.localScale = new Vector3(10f, 10f, 10f);
			TweenScale.Begin(rareTextSpr[0].gameObject, 0.1f, new Vector3(1f, 1f, 1f));
			TweenAlpha.Begin(rareTextSpr[0].gameObject, 0.1f, 1f);
			yield return new WaitForSeconds(0.1f);
			BlickStarWithText [0].SetActive (true);
			BlickStarWithText [1].SetActive (true);
			break;
		}
		// For a single draw outside the tutorial, the info panel slides up to y 50. The tutorial
		// waits 1.2s instead of 0.2s.
		if(getModeType == (int)GETCHA_TYPE.NORMAL){
			if(!SysDataMgr.instance.CheckTutorial()){
				mv3InfRootPos.y += 50f;
				getCharacInfRoot.SetActive (true);
				TweenPosition.Begin (getCharacInfRoot, 0.1f, mv3InfRootPos);
			}
			MainMenuManager.instance.SetCardProfileIndex(""+NetServiceMgr.instance.getChaCardID);
			if(!SysDataMgr.instance.CheckTutorial()){
				yield return new WaitForSeconds(0.2f);
			}else{
				yield return new WaitForSeconds(1.2f);
			}

		}

		// Touch is unlocked here. Two 1-second waits then follow before detail viewing is enabled
		// or the next card starts.
		SysDataMgr.instance.nextTouchLock = false;
		if(getModeType == (int)GETCHA_TYPE.NORMAL) {
			while(mTotalCnt < 2) {
				yield return new WaitForSeconds(1f);
				mTotalCnt++;
			}

			NetServiceMgr.instance.CanShowDetail = true;
		} else {

			while(mTotalCnt < 2) {
				yield return new WaitForSeconds(1f);
				mTotalCnt++;
			}

			// Advances automatically only when no popup is open; otherwise the chain halts, and
			// ReInputMenu makes the same getCount < getChaTotal check to continue. For example,
			// with getChaTotal 10, the tenth reveal leaves getCount at 10 and moves to the end
			// branch.
			if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.NONE) {
				if(getCount < getChaTotal) {
					StartCoroutine(ReStartNextGacha());
				} else {
					if(SysDataMgr.instance.CheckTutorial()) {
						OnDestroyExit();
					} else {
						OnClickSkipBtn();
					}
				}
			}

		}

		// Finishing the single draw in tutorial phase 41 moves the tutorial to phase 42 and closes
		// the screen.
		if (SysDataMgr.instance.CheckTutorial () && TutorialMgr.instance.phaseNum == T_PHASE_NUM.PHASE_41) {
			TutorialMgr.instance.phaseNum = T_PHASE_NUM.PHASE_42;
			OnDestroyExit ();
		}

	}

	public GameObject BlickingObj;
	public GameObject[] BlickingSprs;
	public GameObject BackEffect;
	/// <summary>
	/// Grade of the card being revealed. StartCardAnim sets it, and the glow coroutines and
	/// ResultRareText read it.
	/// </summary>
	int n_Grade = 0;
	public GameObject WhiteTex;

	public UILabel getChaInfoLbl;
	public UITexture NameTexure;
	public GameObject[] BlickStarWithText;
	public UIPanel BgPanel;
	
	/* 결과 출력 닫기 버튼 */
	public void OnDestroyExit() {
		// Clears the UI locks and destroys this object after 0.1s. OnDestroy then restores the
		// menu parts hidden in Awake.
		SysDataMgr.instance.uiAllButtonLock = false;
		SysDataMgr.instance.fxAnimScenePlaying = false;
		SysDataMgr.instance.nextTouchLock = false;

		Destroy(gameObject, 0.1f);
		Resources.UnloadUnusedAssets();

		// Review prompt check. Dates are packed as year*10000 + month*100 + day and unpacked with
		// /10000, /100 % 100 and % 100. Both values are midnight dates, so TotalDays is a whole
		// number, and > 1 means at least two days since the stored date. The stored date is
		// updated before the popup opens.
		if(NetServiceMgr.instance.gachaCardGradeMax >= 6 && NetServiceMgr.instance.userData.gLv >= 7){
			int getToday = (System.DateTime.Today.Year * 10000) + (System.DateTime.Today.Month * 100) + (System.DateTime.Today.Day);
			int reviewDate = PlayerPrefs.GetInt("reviewDate", 20160101);
			DateTime bfrReviewDate = new DateTime(reviewDate/10000, reviewDate/100 % 100, reviewDate%100);
			TimeSpan checkDate = DateTime.Today - bfrReviewDate;
			if(checkDate.TotalDays > 1){
				PlayerPrefs.SetInt("reviewDate", getToday);
				NetServiceMgr.instance.reviewHistoryType = 22;
				PopupWinManager.instance.SetPopupMenu (POPUP_NUMBER.REVIEW, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
			}

		}

		// For this menu selection, the gacha main screen is switched back to diamond payment on
		// exit.
		if (MainMenuManager.instance.currSelectIndex2 == 5) {
			GameObject.Find("UI_MainMenu").GetComponentInChildren<UI_GachaMain>().PaymentTypeDiamond();
		}
	}
	
	public void OnClickViewDetail() {
		
		if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE) return;
	}
	
	/* 다음 화면으로 */
	public void OnClickNext() {
		// Ignored while a popup is open or while a network request is in the SENDED or RECVED
		// state.
		if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE) return;

		if(NetServiceMgr.instance != null) {
			if(NetServiceMgr.instance.state == NET_STATE.SENDED || NetServiceMgr.instance.state == NET_STATE.RECVED) return;
		}

		MainMenuManager.instance.updateCharacInfo = true;		
		OnDestroyExit();
	}

	/* 고향으로 보내기 */
	public void OnClickHomeComming() {
		// Above grade 3, a warning popup is prepared with the return value looked up by grade and
		// with this card's slot as the only slot. Lower grades get the plain return confirmation.
		// LateUpdate reacts when showPopupNum becomes 10 by removing the card and closing the
		// screen.
		if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE) return;

		if(NetServiceMgr.instance != null) {
			if(NetServiceMgr.instance.state == NET_STATE.SENDED || NetServiceMgr.instance.state == NET_STATE.RECVED) return;
		}
		
		if(NetServiceMgr.instance.getCha.grade > 3) {
			UI_CharacterInfo.getGoHomePoint = UI_CharacterInfo.gohomeExp[NetServiceMgr.instance.getCha.grade];
			NetServiceMgr.instance.selecGoHomeCnt = 1;
			NetServiceMgr.instance.cardGoHomeSlots = new int[1];
			NetServiceMgr.instance.cardGoHomeSlots[0] = NetServiceMgr.instance.getCha.retSlot;
			PopupWinManager.instance.SetPopupMenu (POPUP_NUMBER.GOHOME_WARNING, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, "", "GOHOME_WARNING", false);
		} else {
			PopupWinManager.instance.SetPopupMenu (POPUP_NUMBER.RETURN_CHARACTER_GETCHA , POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, "", "GOHOME_YES", false);
		}
	}

	/* 스킵 버튼 */
	public void OnClickSkipBtn() {

		// Ignored while the heart is in its spin or taran animation, or while an explosion effect
		// exists.
		if(GachaHeart != null){
			if (GachaAnim.AnimationName.Equals ("taran") || GachaAnim.AnimationName.Equals ("spin")) {
				return;
			}
		}

		if (NowExpEff) {
			return;
		}

		// Stopping every coroutine ends all reveal chains. Setting getCount to 10 makes later
		// checks treat every card as revealed. The result panel and its icons are then shown in
		// place of the card.
		StopAllCoroutines ();
		NetServiceMgr.instance.CanShowDetail = true;
		NowAnimIndex = 0;
		ClickedNum = 0;
		ViewingCard = true;
		ExplodeCommand = true;

		Destroy (GachaHeart);
		infoTextLbl.gameObject.SetActive (false);
		getCount = 10;
		WindEffectObj.SetActive (false);
		BlickingObj.SetActive (false);
		backEffectObj [0].SetActive (false);
		BackEffect.SetActive (false);
		foreach (GameObject obj in BlickStarWithText) {
			obj.SetActive(false);
		}
		ResultPanel.SetActive (true);
		CardCountObj.UpdateText ();
		foreach (UISprite spr in rareTextSpr) {
			spr.enabled = false;
		}
		light3.SetActive (false);
		backEffectObj [0].SetActive (false);
		backEffectObj [1].SetActive (false);

		// The notice appears when BeforeCardStack is greater than userData.cardIVCnt.
		if (GameObject.Find("UI_MainMenu").GetComponentInChildren<UI_GachaMain>().BeforeCardStack > NetServiceMgr.instance.userData.cardIVCnt) {
			NoticeObj.SetActive (true);
		} else {
			NoticeObj.SetActive (false);
		}
		
		getCardMakeObj.SetActive (false);
		skipBtnObj.SetActive (false);
		cardBackObj.SetActive (false);
		foreach(GachaCharacterList obj in ReceiveCharaIconList) {
			obj.OnIcon();
		}
	}

	/* 10뽑 다시하기 버튼 */
	public void OnClick10GachaAgain() {
		if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE) return;
		
		PopupWinManager.instance.SetPopupMenu (POPUP_NUMBER.NOTICE_GACHA10, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}
	
	/* 10뽑 완료 되었을 때 그 카드의 상세정보 보여주기 */
	public void ClickDetailIn10GachaResult(int ResultIndex) {
		// A result whose slot is -1 opens the CHAR_INBOX popup instead of the detail view.
		if (NetServiceMgr.instance.getChaMulti [ResultIndex].slot != -1) {
			string mCardID = NetServiceMgr.instance.getChaMulti [ResultIndex].item.ToString ();
			int mGrade = NetServiceMgr.instance.getChaMulti [ResultIndex].grade;
			
			PopupWinManager.instance.cardFullInf = new CSCardFull ();
			PopupWinManager.instance.cardFullInf.ID = mCardID;
			PopupWinManager.instance.cardFullInf.slot = 0;
			PopupWinManager.instance.cardFullInf.name = SysDataMgr.instance.GetCharacName (mCardID);
			PopupWinManager.instance.cardFullInf.level = "1";
			PopupWinManager.instance.cardFullInf.grade = mGrade;
			PopupWinManager.instance.cardFullInf.corp = SysDataMgr.instance.GetCharacCorp (mCardID);

			PopupWinManager.instance.cardFullInf.opt1 = NetServiceMgr.instance.getChaMulti [ResultIndex].opt1;
			PopupWinManager.instance.cardFullInf.opt2 = NetServiceMgr.instance.getChaMulti [ResultIndex].opt2;
			PopupWinManager.instance.cardFullInf.opt3 = NetServiceMgr.instance.getChaMulti [ResultIndex].opt3;

			PopupWinManager.instance.SetPopupMenu (POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
		} else {
			PopupWinManager.instance.SetPopupMenu (POPUP_NUMBER.CHAR_INBOX, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "CHAR_INBOX");
		}
	}
	
	int maxG = 0;
	Coroutine WindEffectCoroutine;
	bool destroyScript = false;
	
	/// <summary>
	/// Restores the menu parts hidden in Awake and refreshes tickets. Each block checks for null
	/// first, so it does nothing for singletons or menus that are already gone.
	/// </summary>
	void OnDestroy() {
		if(MainMenuManager.instance != null) {
			MainMenuManager.instance.updateCharacInfo = true;
		}
		
		if(NetServiceMgr.instance != null) {
			NetServiceMgr.instance.CanShowDetail = false;
		}
		if(mm != null) {
			mm.bottomMenuRoot.SetActive(true);
			UI_GachaMain P = mm.GetComponentInChildren<UI_GachaMain>();
			foreach (UISprite Tglbtn in P.GachaSideBtns) {
				Tglbtn.gameObject.SetActive(true);
			}
			UI_GachaMain Aa = mm.GetComponentInChildren<UI_GachaMain>();
			foreach (UISprite Tglbtn in Aa.GachaSideBtns){
				Tglbtn.gameObject.SetActive(true);
			}
			PaymentBtnGrp.SetActive(true);
			Aa.TicketUpdate();
		}
		destroyScript = true;
		
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// While the heart is at stage 1, polls at the end of each frame. When the animation name
	/// becomes null, it moves ClickedNum to 2, so the sequence advances without another tap.
	/// </summary>
	IEnumerator WaitClicking1()
	{
		if(ClickedNum == 1)
		{
			while(ClickedNum == 1)
			{
				if(GachaAnim.AnimationName == null)
				{
					ClickedNum++;
					break;
				}
				yield return new WaitForEndOfFrame();
			}
		}
		yield return null;
	}

	/// <summary>
	/// Same as WaitClicking1 for stage 2: a null animation name moves ClickedNum to 3, which makes
	/// the heart burst.
	/// </summary>
	IEnumerator WaitClicking2()
	{
		if(ClickedNum == 2)
		{
			while(ClickedNum == 2)
			{
				if(GachaAnim.AnimationName == null)
				{
					ClickedNum++;
					break;
				}
				yield return new WaitForEndOfFrame();
			}
		}
		yield return null;
	}

	bool IsTenGacha = false;
	bool ExplodeCommand = false;
	public GameObject EffectExplodeHeart, ExplodedEff, NowExpEff;
	bool ViewingCard = false;
	TestSlots test;

	/// <summary>
	/// Before the explode command, each tap calls BlinkingHeart until test.count reaches 3, which
	/// sets ExplodeCommand. After that, the first tap confirms the heart colour from maxG, and each
	/// tap turns off looping and raises ClickedNum, up to 3. In multi mode, taps are ignored during
	/// a card reveal, and a tap at stage 3 sets IsTenGacha, which stops further counting.
	/// </summary>
	void LateUpdate() {

		if(Input.GetMouseButtonDown(0))
		{
			if(ExplodeCommand)
			{

				if (ClickedNum == 0) {
					test.ConfirmColor (maxG);
				}

				if(getModeType == (int)GETCHA_TYPE.MULTI_GETCHA)
				{
					if(cardNextPlayAnim)
					{
						return;
					}
					if(!IsTenGacha)
					{
						GachaAnim.loop = false;
						if(ClickedNum < 3)
						{
							ClickedNum++;
						}
						else
						{
							IsTenGacha = true;
						}
					}
				}
				else
				{
					GachaAnim.loop = false;
					if(ClickedNum < 3)
					{
						ClickedNum++;
					}
				}
			}
			else
			{
				if(test.count < 3)
				{
					test.BlinkingHeart();
				}
			}
		}
		if(test.count >= 3 && !ExplodeCommand)
		{
			ExplodeCommand = true;
		}
		
		// Once stage 3 is reached and no card is showing yet, the heart is replaced by the
		// explosion effect, and the first glow and card reveal start. ViewingCard makes sure this
		// happens only once.
		if(NowAnimIndex == 3 && !ViewingCard) {
			Destroy(GachaHeart);

			if (NowExpEff) {
				Destroy(NowExpEff);
			}
			NowExpEff = Instantiate(ExplodedEff) as GameObject;

			// The explosion sound is paused when sound effects are turned off.
			if(SysDataMgr.instance.enableFx == 0){
				NowExpEff.GetComponent<AudioSource>().Pause();
			}
			BECoroutine = StartCoroutine ( BackEffectFunc() );
			StartCoroutine (ExplosionBall());
			ViewingCard = true;

		}

		// A new multi-draw result with popup number 102 restarts the reveal through Start. Popup
		// number 10 removes the drawn card from the inventory, clears the locks and closes the
		// screen.
		if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GACHA_MULTI_RET" && MonoSingleton<NetServiceMgr>.instance.showPopupNum == 102) {
			MonoSingleton<NetServiceMgr>.instance.showPopupNum =0;
			Start ();
			return;
		} else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10){
			MonoSingleton<NetServiceMgr>.instance.DeleteMyCharacInven (MonoSingleton<NetServiceMgr>.instance.getChaCardSlot);
			MonoSingleton<NetServiceMgr>.instance.selecGoHomeCnt = 0;
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			MainMenuManager.instance.updateCharacInfo = true;
			SysDataMgr.instance.uiAllButtonLock = false;
			SysDataMgr.instance.fxAnimScenePlaying = false;
			Destroy (gameObject);
			return;
		}
		
		// Each stage change runs once. Stage 1 spins and starts its waiter, and stage 2 plays
		// taran and starts its waiter. Stage 3 stops the waiter, ensures an explosion effect
		// exists and starts the wind, but only if a waiter was started earlier.
		if(ClickedNum != NowAnimIndex && !ViewingCard) {
			switch(ClickedNum) {
			case 1:
				test.BlinkingHeart();
				test.ConfirmColor(maxG);
				GachaAnim.AnimationName = "spin";
				ClickingWaitCoroutine = StartCoroutine(WaitClicking1());
				break;
			case 2:
				GachaAnim.AnimationName = "taran";
				if (ClickingWaitCoroutine != null) StopCoroutine(ClickingWaitCoroutine);
				ClickingWaitCoroutine = StartCoroutine(WaitClicking2());
				break;
			case 3:
				if (ClickingWaitCoroutine != null) {
					StopCoroutine(ClickingWaitCoroutine);
					if(!NowExpEff){
						NowExpEff = Instantiate(ExplodedEff) as GameObject;
					}
					WindEffectCoroutine = StartCoroutine(WindEffectStart());
				}
				break;
			default:
				break;
			}
			NowAnimIndex = ClickedNum;
		}
	}

	/// <summary>
	/// Fades the five wind sprites in one after another, 0.2s apart. WindEffectObj must have at
	/// least five UISprite children.
	/// </summary>
	IEnumerator WindEffectStart()
	{
		TweenAlpha.Begin(WindEffects[0].gameObject, 0.2f, 1f);
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin(WindEffects[1].gameObject, 0.2f, 1f);
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin(WindEffects[2].gameObject, 0.2f, 1f);
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin(WindEffects[3].gameObject, 0.2f, 1f);
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin(WindEffects[4].gameObject, 0.2f, 1f);
	}

	void SkipedWindEffect()
	{
		foreach(UISprite spr in WindEffects) {
			spr.alpha = 1;
		}
	}

	/// <summary>
	/// Sets every wind sprite to transparent, so the next WindEffectStart fades them in from
	/// nothing.
	/// </summary>
	void ResetWindEffect()
	{
		foreach(UISprite spr in WindEffects) {
			spr.alpha = 0;
		}
	}

	public void OnClickAgainPurchase() {
		// Also blocked while getChaAniPlay is set, in addition to the popup and network checks.
		if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE) return;
		
		if(NetServiceMgr.instance != null) {
			if(NetServiceMgr.instance.state == NET_STATE.SENDED || NetServiceMgr.instance.state == NET_STATE.RECVED) return;
		}
		if(NetServiceMgr.instance.getChaAniPlay) return;
		
		PopupWinManager.instance.SetPopupMenu (POPUP_NUMBER.NOTICE_GACHA1, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}

	/// <summary>
	/// Clears the previous card's glow, light, stars and text, and scales the card back and face to
	/// zero so nothing shows before the tweens. After 0.1s it replays the wind and reveals the card
	/// at the current getCount.
	/// </summary>
	IEnumerator ReStartNextGacha()
	{
		BlickingObj.SetActive (false);
		backEffectObj [0].SetActive (false);
		ResetWindEffect ();
		BackEffect.SetActive (false);
		foreach (GameObject obj in BlickStarWithText) {
			obj.SetActive(false);
		}
		cardBackObj.SetActive (false);
		getCardMakeObj.SetActive (false);
		cardBackObj.transform.localScale = Vector3.zero;
		getCardPanel.transform.localScale = Vector3.zero;
		light3.SetActive (false);
		for (int trefCount = 0; trefCount < rareTextSpr.Length; trefCount++) {
			rareTextSpr [trefCount].alpha = 0f;
			rareTextSpr [trefCount].enabled = false;
		}
		yield return new WaitForSeconds(0.1f);
		WindEffectCoroutine = StartCoroutine(WindEffectStart());
		cardAnim = StartCoroutine (StartCardAnim ());
	}

	/// <summary>
	/// Hides the info panel, stops every coroutine, clears the card visuals, and reruns Start for a
	/// new single reveal.
	/// </summary>
	public void ReStartSingleGacha()
	{
		getCharacInfRoot.transform.localPosition = new Vector3 (0f, -420f, 0f);
		getCharacInfRoot.SetActive(false);
		StopAllCoroutines ();
		destroyScript = true;
		cardBackObj.transform.localScale = Vector3.zero;
		getCardPanel.transform.localScale = Vector3.zero;
		cardBackObj.SetActive(false);
		getCardMakeObj.SetActive (false);
		light3.SetActive (false);
		for(int trefCount = 0; trefCount < rareTextSpr.Length; trefCount++) {
			rareTextSpr[trefCount].alpha = 0;
			rareTextSpr[trefCount].enabled = false;
		}
		Start ();
	}
}
