/*
 * Fills a full-screen card detail popup from the card held in PopupWinManager.cardFullInf and
 * handles its touch and close actions. Start grabs the skill master tables and launches
 * SetCardTexture, which locks all UI buttons, fills level digits, grade stars, stats with
 * equipment bonuses, option icons and skill icons, then waits for the card's asset bundle before
 * loading the artwork and unlocking. The press handlers show a tooltip from the indices and item
 * ids that SetCardTexture stored, and OnReleaseTouchInfo hides it. OnClickZoom and LateUpdate
 * toggle between the info view and the bare artwork. ClrReturn refuses to run while the lock is
 * held, then unloads the bundle and hands control back to the popup that opened this one.
 */
using UnityEngine;
using System.Collections;

public class CardFullInfo : MonoBehaviour {

	public GameObject totalInfRoot;
	
	public UITexture bgSpr;
	public UITexture markSpr;
	public UITexture cardTex;
	public UITexture nameTex;
	
	public UILabel nameLbl;
	public UISprite levelTxtSpr;
	public UISprite[] levelSpr;
	public UILabel trustLbl;
	public UISprite trustGageSpr;
	
	public GameObject[] gradeObj;
	public UILabel[] statusLbl;
	
	public UISprite[] frontSkillSpr;
	public UISprite[] rearSkillSpr;
	public UISprite[] equipSpr;
	
	public UISprite corpMarkSpr;
	public UILabel subsetLbl;
	public UILabel typeLbl;
	public UISprite[] optIconSpr;
	
	/// <summary>
	/// Master tables fetched in Start; SetSkillIcon_Index and SetSkillDesc_Index search them by
	/// card id.
	/// </summary>
	private CSSkillIcon[] skillIcon;
	private CSSkillDesc[] skillDesc;
	
	public UISprite[] equipIcon;
	
	public GameObject pressItemInfo;
	public UILabel pressItemLbl;
	
	/// <summary>
	/// Becomes true one second after WaitMakeLock starts; LateUpdate ignores taps until then.
	/// </summary>
	private bool waitView = false;
	
	/// <summary>
	/// Item ids read from the card's slot in SetCardTexture; the equipment press handlers reuse
	/// them for names and descriptions.
	/// </summary>
	private int mAddEquipValue1;
	private int mAddEquipValue2;
	/// <summary>
	/// Bundle name built from the unmapped card id; SetCardTexture waits on it and ClrReturn
	/// unloads it.
	/// </summary>
	private string bundleName;
	
	public GameObject zoomBtnObj;
	public GameObject backBtnObj;

	/// <summary>
	/// Row positions found by card id, or 0 when no row matches.
	/// </summary>
	int skillIconIndex;
	int skillDescIndex;
	
	// Use this for initialization
	void Start () {
		waitView = false;
		
		skillIcon = MonoSingleton<MasterManager>.instance.SkillIcon;
		skillDesc = MonoSingleton<MasterManager>.instance.SkillDescription;
		
		// Level sprites start hidden so nothing stale shows before SetCardTexture decides which of
		// them to use.
		levelTxtSpr.gameObject.SetActive(false);
		levelSpr[0].gameObject.SetActive(false);
		levelSpr[1].gameObject.SetActive(false);
		
		StartCoroutine(SetCardTexture());
	}
	
	IEnumerator SetCardTexture () {
		// The lock stays set until the artwork has loaded at the end of this coroutine, so
		// ClrReturn returns early during the download.
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		bundleName = MonoSingleton<PopupWinManager>.instance.cardFullInf.ID + ".assetBundle";
		bgSpr.mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("CardTex/cardBG_0" + MonoSingleton<PopupWinManager>.instance.cardFullInf.grade);
		markSpr.mainTexture = MonoSingleton<SysDataMgr>.instance.SetCardGradeBackGr (
			MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1, 
			MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2, 
			MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3
		);
		
		// The level arrives as a string; Convert.ToInt32 throws on text that is not a number.
		int mLevel = System.Convert.ToInt32 (MonoSingleton<PopupWinManager>.instance.cardFullInf.level);
		// Levels 1 to 9 use the level string itself as a single sprite name. Higher levels are
		// split into two digit sprites: 27 gives "2" and "7" at the shifted positions.
		if ( mLevel < 10 ) {
			if (mLevel <= 0) {
				levelTxtSpr.gameObject.SetActive (false);
				levelSpr[0].gameObject.SetActive (false);
				levelSpr[1].gameObject.SetActive (false);
			} else {
				levelTxtSpr.gameObject.SetActive (true);
				levelSpr[0].transform.localPosition = new Vector3(-188, 384, 0);
				levelSpr[0].spriteName = MonoSingleton<PopupWinManager>.instance.cardFullInf.level;
				levelSpr[0].MakePixelPerfect ();
				levelSpr[0].gameObject.SetActive (true);
				
				levelSpr[1].gameObject.SetActive (false);
			}
		} else {
			levelTxtSpr.gameObject.SetActive (true);
			levelSpr[0].gameObject.SetActive (true);
			levelSpr[1].gameObject.SetActive (true);
			levelSpr[0].transform.localPosition = new Vector3(-194, 384, 0);
			levelSpr[1].transform.localPosition = new Vector3(-174, 384, 0);
			levelSpr[0].spriteName = "" + mLevel / 10;
			levelSpr[1].spriteName = "" + mLevel % 10;
			levelSpr[0].MakePixelPerfect ();
			levelSpr[1].MakePixelPerfect ();
		}
		
		nameTex.gameObject.SetActive(false);
		// The name texture stays hidden until the callback delivers it, which may happen after
		// this coroutine has moved on.
		MonoSingleton<SysDataMgr>.instance.GetNameTex(MonoSingleton<PopupWinManager>.instance.cardFullInf.ID, (t) => 
		{
			nameTex.mainTexture = t;
			nameTex.gameObject.SetActive(true);
		});
		
		// Each star below the grade is switched on, and its index picks the sprite: grade 5 gives
		// three "star_001" and two "star_002". Stars at or above the grade are not switched off
		// here.
		for ( int i = 0; i < gradeObj.Length; i++ ) {
			if ( i < MonoSingleton<PopupWinManager>.instance.cardFullInf.grade ) {
				gradeObj[i].SetActive (true);
				if ( i < 3 ) {
					gradeObj[i].GetComponent<UISprite>().spriteName = "star_001";
				}
				else if ( i < 6 ) {
					gradeObj[i].GetComponent<UISprite>().spriteName = "star_002";
				}
				else {
					gradeObj[i].GetComponent<UISprite>().spriteName = "star_003";
				}
			}
		}
		
		corpMarkSpr.spriteName = "class" + MonoSingleton<PopupWinManager>.instance.cardFullInf.corp;
		// In the game scene the subset name comes from SysDataMgr; elsewhere MainMenuManager must
		// first be pointed at the card's profile before its subset is read.
		if ( MonoSingleton<SysDataMgr>.instance.loadedLevelName == "5.GameScene" ) {
			subsetLbl.text = MonoSingleton<SysDataMgr>.instance.GetCardSubsetName(MonoSingleton<PopupWinManager>.instance.cardFullInf.subset);
		}
		else {
			MonoSingleton<MainMenuManager>.instance.SetCardProfileIndex(MonoSingleton<PopupWinManager>.instance.cardFullInf.ID);
			subsetLbl.text = MonoSingleton<MainMenuManager>.instance.GetCardProfileSubset();
		}
		
		int mAddAtk = 0;
		int mAddDef = 0;
		int mAddHp = 0;
		int mAddAcc = 0;
		int mAddAvd = 0;
		int mAddCrt = 0;
		
		// Bonuses are added only for a slot above 0, and only from item ids above 0. Each item's
		// stats add onto the running totals, and its icon is named after the item id.
		if ( MonoSingleton<PopupWinManager>.instance.cardFullInf.slot > 0 ) {
			mAddEquipValue1 = MonoSingleton<NetServiceMgr>.instance.GetCharacWeaponAttack(MonoSingleton<PopupWinManager>.instance.cardFullInf.slot);
			if ( mAddEquipValue1 > 0 ) {
				mAddAtk += MonoSingleton<SysDataMgr>.instance.GetItemAtk (mAddEquipValue1);
				mAddDef += MonoSingleton<SysDataMgr>.instance.GetItemDef (mAddEquipValue1);
				mAddHp += MonoSingleton<SysDataMgr>.instance.GetItemHp (mAddEquipValue1);
				mAddAcc += MonoSingleton<SysDataMgr>.instance.GetItemAcc (mAddEquipValue1);
				mAddAvd += MonoSingleton<SysDataMgr>.instance.GetItemAvd (mAddEquipValue1);
				mAddCrt += MonoSingleton<SysDataMgr>.instance.GetItemCri (mAddEquipValue1);
				
				equipIcon[0].gameObject.SetActive (true);
				equipIcon[0].spriteName = mAddEquipValue1.ToString();
			}
			
			mAddEquipValue2 = MonoSingleton<NetServiceMgr>.instance.GetCharacDefHp(MonoSingleton<PopupWinManager>.instance.cardFullInf.slot);
			if ( mAddEquipValue2 > 0 ) {
				mAddAtk += MonoSingleton<SysDataMgr>.instance.GetItemAtk (mAddEquipValue2);
				mAddDef += MonoSingleton<SysDataMgr>.instance.GetItemDef (mAddEquipValue2);
				mAddHp += MonoSingleton<SysDataMgr>.instance.GetItemHp (mAddEquipValue2);
				mAddAcc += MonoSingleton<SysDataMgr>.instance.GetItemAcc (mAddEquipValue2);
				mAddAvd += MonoSingleton<SysDataMgr>.instance.GetItemAvd (mAddEquipValue2);
				mAddCrt += MonoSingleton<SysDataMgr>.instance.GetItemCri (mAddEquipValue2);
				
				equipIcon[1].gameObject.SetActive (true);
				equipIcon[1].spriteName = mAddEquipValue2.ToString();
			}
		}

		int mFindIndex = 0;
		
		// At level 1 the base stats come from the characterInf row whose id matches the card. When
		// no row matches, mFindIndex stays 0 and the first row is used. Other levels ask
		// SysDataMgr for the per-level values.
		if ( mLevel == 1 ) {
			for ( int i = 0; i < MonoSingleton<SysDataMgr>.instance.characterInf.Length; i++ ) {
				if ( MonoSingleton<SysDataMgr>.instance.characterInf[i].id == System.Convert.ToInt32 (MonoSingleton<PopupWinManager>.instance.cardFullInf.ID) ) {
					mFindIndex = i;
					break;
				}
			}
		
			statusLbl[0].text = "" + (MonoSingleton<SysDataMgr>.instance.characterInf[mFindIndex].hp + mAddHp);
			statusLbl[1].text = "" + (MonoSingleton<SysDataMgr>.instance.characterInf[mFindIndex].atk + mAddAtk);
			statusLbl[2].text = "" + (MonoSingleton<SysDataMgr>.instance.characterInf[mFindIndex].def + mAddDef);
			statusLbl[3].text = "" + (MonoSingleton<SysDataMgr>.instance.characterInf[mFindIndex].crt + mAddCrt);
			statusLbl[4].text = "" + (MonoSingleton<SysDataMgr>.instance.characterInf[mFindIndex].avd + mAddAvd);
		}
		else {
			statusLbl[0].text = "" + (MonoSingleton<SysDataMgr>.instance.GetCharacHp (MonoSingleton<PopupWinManager>.instance.cardFullInf.ID, mLevel) + mAddHp);
			statusLbl[1].text = "" + (MonoSingleton<SysDataMgr>.instance.GetCharacAtk (MonoSingleton<PopupWinManager>.instance.cardFullInf.ID, mLevel) + mAddAtk);
			statusLbl[2].text = "" + (MonoSingleton<SysDataMgr>.instance.GetCharacDef (MonoSingleton<PopupWinManager>.instance.cardFullInf.ID, mLevel) + mAddDef);
			statusLbl[3].text = "" + (MonoSingleton<SysDataMgr>.instance.GetCharacCritical (MonoSingleton<PopupWinManager>.instance.cardFullInf.ID, mLevel) + mAddCrt);
			statusLbl[4].text = "" + (MonoSingleton<SysDataMgr>.instance.GetCharacAvoid (MonoSingleton<PopupWinManager>.instance.cardFullInf.ID, mLevel) + mAddAvd);
		}
		
		// Options above 0 get an icon sprite; any other value hides that icon.
		if ( MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 > 0 ) {
			optIconSpr[0].spriteName = MonoSingleton<SysDataMgr>.instance.GetCardOptIconName (MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1);
		}
		else {
			optIconSpr[0].gameObject.SetActive (false);
		}
		
		if ( MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 > 0 ) {
			optIconSpr[1].spriteName = MonoSingleton<SysDataMgr>.instance.GetCardOptIconName (MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2);
		}
		else {
			optIconSpr[1].gameObject.SetActive (false);
		}
		
		if ( MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 > 0 ) {
			optIconSpr[2].spriteName = MonoSingleton<SysDataMgr>.instance.GetCardOptIconName (MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3);
		}
		else {
			optIconSpr[2].gameObject.SetActive (false);
		}
		
		// Starts the one-second tap delay before the bundle wait, so the delay counts from when
		// the stats are shown.
		StartCoroutine(WaitMakeLock());
		MonoSingleton<SysDataMgr>.instance.PlayVoice (MonoSingleton<PopupWinManager>.instance.cardFullInf.ID, "019");
		
		SetSkillDesc_Index (System.Convert.ToInt32(MonoSingleton<PopupWinManager>.instance.cardFullInf.ID));
		SetSkillIcon_Index (System.Convert.ToInt32(MonoSingleton<PopupWinManager>.instance.cardFullInf.ID));

		// The bounds check keeps an empty icon table from being indexed, because the index then
		// stays 0.
		if (skillIconIndex < skillIcon.Length) {
			// Front slots take skill1 and skill3, rear slots skill2 and skill4.
			frontSkillSpr[0].spriteName = "sk" + skillIcon[skillIconIndex].skill1;
			frontSkillSpr[1].spriteName = "sk" + skillIcon[skillIconIndex].skill3;
			rearSkillSpr[0].spriteName = "sk" + skillIcon[skillIconIndex].skill2;
			rearSkillSpr[1].spriteName = "sk" + skillIcon[skillIconIndex].skill4;
		}
		
		WWW www = DownloadManager.Instance.GetWWW(bundleName);
		
		// GetWWW returning null makes this coroutine wait for DownloadManager to finish the bundle
		// before the texture is read from it.
		if (www == null)
		{
			yield return StartCoroutine(DownloadManager.Instance.WaitDownload(bundleName));
		}
		
		SetCardTextureFromBundle(cardTex, MonoSingleton<PopupWinManager>.instance.cardFullInf.ID, MonoSingleton<PopupWinManager>.instance.cardFullInf.grade);
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
	}
	
	/// <summary>
	/// Picks the artwork and its layout by grade. Below 4 it uses "_1.png" with cardPosData, 4 to 6
	/// uses "_2.png" with cardPosData2, and 7 or above uses "_3.png" with cardPosData3. Grade 5
	/// therefore loads "&lt;id&gt;_2.png" and takes its size and position from cardPosData2. An id
	/// of "0" leaves the texture untouched.
	/// </summary>
	void SetCardTextureFromBundle (UITexture mTexture, string mCardID, int mGrade) {
		if (mCardID == "0") return;
		
		// The id is remapped before the index lookup and the bundle load, so the bundle read here
		// is named after the mapped id rather than the bundleName field.
		mCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID( System.Convert.ToInt32(mCardID) ).ToString();
		
		int mIndex = MonoSingleton<SysDataMgr>.instance.GetCardMakeDataIndex(mCardID);
		// This local shadows the bundleName field; it holds the asset name inside the bundle.
		string bundleName = null;
		float mW;
		float mH;
		int mX;
		int mY;
		
		if ( mGrade < 4 ) {
			bundleName = mCardID + "_1.png";
			mW = MonoSingleton<SysDataMgr>.instance.cardPosData[mIndex].W;
			mH = MonoSingleton<SysDataMgr>.instance.cardPosData[mIndex].H;
			mX = MonoSingleton<SysDataMgr>.instance.cardPosData[mIndex].X;
			mY = MonoSingleton<SysDataMgr>.instance.cardPosData[mIndex].Y;
		}
		else if ( mGrade >= 4 && mGrade < 7 ) {
			bundleName = mCardID + "_2.png";
			mW = MonoSingleton<SysDataMgr>.instance.cardPosData2[mIndex].W;
			mH = MonoSingleton<SysDataMgr>.instance.cardPosData2[mIndex].H;
			mX = MonoSingleton<SysDataMgr>.instance.cardPosData2[mIndex].X;
			mY = MonoSingleton<SysDataMgr>.instance.cardPosData2[mIndex].Y;
		}
		else {
			bundleName = mCardID + "_3.png";
			mW = MonoSingleton<SysDataMgr>.instance.cardPosData3[mIndex].W;
			mH = MonoSingleton<SysDataMgr>.instance.cardPosData3[mIndex].H;
			mX = MonoSingleton<SysDataMgr>.instance.cardPosData3[mIndex].X;
			mY = MonoSingleton<SysDataMgr>.instance.cardPosData3[mIndex].Y;
		}
		
		mTexture.mainTexture = QualaNor.ResourceManager.Get.LoadFromBundle<Texture2D>(mCardID + ".assetBundle", bundleName, false);
		mTexture.width = (int)mW;
		mTexture.height = (int)mH;
		mTexture.transform.localPosition = new Vector3(mX, mY, 0);
	}
	
	/// <summary>
	/// Resets the flag first so that a repeated call restarts the one-second delay.
	/// </summary>
	IEnumerator WaitMakeLock () {
		waitView = false;
		yield return new WaitForSeconds(1.0f);
		waitView = true;
	}
	
	/// <summary>
	/// The info root and both buttons always switch together, so the zoom and back buttons show
	/// only with the info panel.
	/// </summary>
	public void OnClickZoom () {
		if ( totalInfRoot.activeSelf ) {
			totalInfRoot.SetActive(false);
			zoomBtnObj.gameObject.SetActive(false);
			backBtnObj.gameObject.SetActive(false);
		}
		else {
			totalInfRoot.SetActive(true);
			zoomBtnObj.gameObject.SetActive(true);
			backBtnObj.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Linear search by id; the first match wins, and on a miss the index is 0.
	/// </summary>
	void SetSkillIcon_Index(int mID) {
		skillIconIndex = 0;
		for (int i=0; i<skillIcon.Length; i++) {
			if (skillIcon[i].id == mID) {
				skillIconIndex = i;
				break;
			}
		}
		return;
	}
	
	void SetSkillDesc_Index(int mID) {
		skillDescIndex = 0;
		for (int i=0; i<skillDesc.Length; i++) {
			if (skillDesc[i].id == mID) {
				skillDescIndex = i;
				break;
			}
		}
		return;
	}
	
	//==========================================================================================
	public void OnPressFrontSkill1 () {
		pressItemInfo.SetActive (true);
		// The text uses NGUI color markup: the name in green, then the description in black, each
		// closed by [-]. Front slots show the first active and the first passive skill, rear slots
		// the second pair.
		pressItemLbl.text = "[00a100]" + skillDesc[skillDescIndex].ASkillName1 + "[-]\n[000000]" + skillDesc[skillDescIndex].ASkillDesc1 + "[-]";
	}
	
	public void OnPressFrontSkill2 () {
		pressItemInfo.SetActive (true);
		pressItemLbl.text = "[00a100]" + skillDesc[skillDescIndex].PSkillName1 + "[-]\n[000000]" + skillDesc[skillDescIndex].PSkillDesc1 + "[-]";
	}
	
	public void OnPressRearSkill1 () {
		pressItemInfo.SetActive (true);
		pressItemLbl.text = "[00a100]" + skillDesc[skillDescIndex].ASkillName2 + "[-]\n[000000]" + skillDesc[skillDescIndex].ASkillDesc2 + "[-]";
	}
	
	public void OnPressRearSkill2 () {
		pressItemInfo.SetActive (true);
		pressItemLbl.text = "[00a100]" + skillDesc[skillDescIndex].PSkillName2 + "[-]\n[000000]" + skillDesc[skillDescIndex].PSkillDesc2 + "[-]";
	}
	
	public void OnPressEquip1 () {
		// An inactive icon means no item id was stored for this slot, so there is nothing to
		// describe.
		if ( !equipIcon[0].gameObject.activeSelf ) return;
		
		pressItemInfo.SetActive (true);
		pressItemLbl.text = "[000000]" + MonoSingleton<SysDataMgr>.instance.GetItemName (mAddEquipValue1) + "\n" +
							MonoSingleton<SysDataMgr>.instance.GetItemDescInfo (mAddEquipValue1) + "[-]";
	}
	
	public void OnPressEquip2 () {
		if ( !equipIcon[1].gameObject.activeSelf ) return;
		
		pressItemInfo.SetActive (true);
		pressItemLbl.text = "[000000]" + MonoSingleton<SysDataMgr>.instance.GetItemName (mAddEquipValue2) + "\n" +
							MonoSingleton<SysDataMgr>.instance.GetItemDescInfo (mAddEquipValue2) + "[-]";
	}
	
	public void OnPressOpt1 () {
		// An option of 0 shows a fixed localized text instead of option details.
		if (MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 == 0) {
			pressItemInfo.SetActive(true);
			pressItemLbl.text = "[000000]" + MonoSingleton<SysDataMgr>.instance.GetLocalText(274) + "[-]";
			return;
		}
		
		pressItemInfo.SetActive (true);
		pressItemLbl.text = "[000000]" + MonoSingleton<SysDataMgr>.instance.GetCardOptText (
																MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1) + "[-]";
	}
	
	public void OnPressOpt2 () {
		if (MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 == 0) {
			pressItemInfo.SetActive(true);
			pressItemLbl.text = "[000000]" + MonoSingleton<SysDataMgr>.instance.GetLocalText(275) + "[-]";
			return;
		}
		
		pressItemInfo.SetActive (true);
		pressItemLbl.text = "[000000]" + MonoSingleton<SysDataMgr>.instance.GetCardOptText (
																MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2) + "[-]";
	}
	
	public void OnPressOpt3 () {
		if (MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 == 0) {
			pressItemInfo.SetActive(true);
			pressItemLbl.text = "[000000]" + MonoSingleton<SysDataMgr>.instance.GetLocalText(276) + "[-]";
			return;
		}
		
		pressItemInfo.SetActive (true);
		pressItemLbl.text = "[000000]" + MonoSingleton<SysDataMgr>.instance.GetCardOptText (
																MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3) + "[-]";
	}
	
	public void OnReleaseTouchInfo () {
		pressItemInfo.SetActive (false);
	}
	//===================================================================================================
	
	public void ClrReturn () {
		// Ignored while SetCardTexture holds the button lock.
		if (MonoSingleton<SysDataMgr>.instance.uiAllButtonLock) return;
		
		GameObject charaInfoObject = null;
		
		// Releases the bundle requested in SetCardTexture; the second argument is false.
		QualaNor.ResourceManager.Get.UnloadAssetBundle(bundleName, false);
		
		// When this popup was opened straight from another popup, that popup is reactivated and
		// popupNum is restored from its object name. A name other than the two checked falls back
		// to SELECT_RECON_CHARACTER. Only this branch destroys this object; the other hands the
		// menu back to UI_GetCha if it exists.
		if ( MonoSingleton<PopupWinManager>.instance.popupDirectCardFull ) {
			MonoSingleton<PopupWinManager>.instance.popupDirectCardFull = false;
			
			MonoSingleton<PopupWinManager>.instance.tmpPopupObj.SetActive (true);
			if (MonoSingleton<PopupWinManager>.instance.tmpPopupObj.name == "PopupDeckSet") {
				MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.DECK_SETTING;
			}
			else if (MonoSingleton<PopupWinManager>.instance.tmpPopupObj.name == "PopupPatrol") {
				MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.SELECT_RECON_AREA;
			}
			else {
				MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.SELECT_RECON_CHARACTER;
			}
			Destroy (this.gameObject);
		}
		else {
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
			
			charaInfoObject = GameObject.Find ("UI_GetCha");
			if ( charaInfoObject != null ) {
				charaInfoObject.GetComponent<UI_GetCha>().ReInputMenu ();
			}
		}
	}
	
	void LateUpdate () {
		// In zoomed view, once the one-second delay has passed, a mouse press that hits no object
		// under the popup camera brings the info panel back.
		if ( !totalInfRoot.activeSelf && waitView && Input.GetMouseButtonDown(0) ) {
			GameObject mClickObj = null;
			mClickObj =  MonoSingleton<CommonFunction>.instance.GetClickedObject (MonoSingleton<PopupWinManager>.instance.popupCamera);
			if( null == mClickObj ) {
				OnClickZoom ();
			}
		}
	}
}
