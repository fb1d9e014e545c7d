/*
 * Plays one of three battle cut-in animations as coroutines, then destroys its own game object.
 * Start picks the sequence. Outside the scene named "5.GameScene" it always plays the character
 * cut-in with card-battle data. Inside it, BattleMgr.cutInTypeNum 100 plays the boss defeat
 * sequence, 0 the boss appearance, and any other value the character cut-in. Each sequence waits
 * for the card's asset bundle to download before loading textures, and most of its timings are
 * divided by the battle SPEED. The boss sequences end by changing BattleMgr's phase, while
 * OnDestroy sets a flag that stops the lightning loop.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using QualaNor.TemplatePattern;

public class CSCutInPos
{
	public int id;
	public int img_width;
	public int faceX;
	public int faceY;
}

public class UI_CutIn : MonoBehaviour
{
	public		Camera			updateCam;
	public		Signal 			fadeSignal;
	public		Signal 			outSignal;
	public		GameObject		bossTexture;
	public		GameObject[]	bossEffect;
	public		GameObject		uiModeRoot;
	public		GameObject[]	bossBg;
	public		UIPanel			skillUI_Obj;
	public		Texture[]		lightningTex;
	public		GameObject		bossClothEff;
	public		GameObject		skillName_Obj;
	public		UITexture		nameTex;
	public		UITexture		skillTex;
	/// <summary>
	/// Placement records loaded from cardMakePos4.txt in Start for the defeat sequence; that
	/// sequence may replace them with cardMakePos3.txt. Only GetCardMakeDataIndex and
	/// SetCardTexture read this array.
	/// </summary>
	private		CSCardPosData[]	cardPosData;
	public		GameObject		bossWarnObj;			// ボス危険ゲージ用オブジェクト
	/// <summary>
	/// True when the loaded level is not "5.GameScene". The character cut-in then reads its card ID
	/// and grade from CardBattleMgr instead of BattleMgr and keeps SPEED at 1.
	/// </summary>
	private		bool			cardBattleMode;
	private		AudioClip		bgmClip;				// 現在のBGMのクリップを保持しておく為の変数
	
	// キャラCUTIN用
	public		GameObject		texturePanel;
	public		UITexture		maskBgTex;
	public		UITexture		maskTex;
	/// <summary>
	/// Five frames loaded from Resources brush1 to brush5, shown in order as the panel's clip
	/// texture to wipe the character art in.
	/// </summary>
	private		Texture2D[]		brushTexture;

	/// <summary>
	/// Set only in OnDestroy; BossLightEffect checks it on every pass and leaves its loop once it
	/// is true.
	/// </summary>
	private	bool	destroyScript = false;

	void Awake()
	{
		// Runs before Start, so the camera resolution is set before any sequence positions its UI.
		CameraMgr.UpdateResolution(updateCam);
	}

	// Use this for initialization
	void Start()
	{
		if(MonoSingleton<SysDataMgr>.instance.loadedLevelName == "5.GameScene"){
			cardBattleMode = false;
		}
		else{
			cardBattleMode = true;
		}

		if(cardBattleMode == false){

			uiModeRoot = MonoSingleton<BattleMgr>.instance.uiModeRoot;
			skillUI_Obj = MonoSingleton<BattleMgr>.instance.skillUI_Obj;

			if(MonoSingleton<BattleMgr>.instance.cutInTypeNum == 100){
				// For boss IDs in the defeat sequence's list, the final SetCardTexture call uses
				// this cardMakePos4 data; other IDs overwrite it there.
				TextAsset	txtData = QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<TextAsset>("Masters.assetBundle", "cardMakePos4.txt", false);
				cardPosData = JsonReader.Deserialize<CSCardPosData[]>(txtData.text);
				StartCoroutine(BossBeatBackScene());

			}
			else if(MonoSingleton<BattleMgr>.instance.cutInTypeNum == 0){
				StartCoroutine(BossAppearCutIn());
			}
			else{
				// The brush frames must be loaded before CharacterCutInEff starts, because it
				// indexes brushTexture[0] to [4] right after its download.
				brushTexture = new Texture2D[5];
				for(int i = 0; i < 5; i++){
					brushTexture[i] = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Texture/Effect/brush" + (i + 1));
				}
				StartCoroutine(CharacterCutInEff());				
			}
		}
		else{
			brushTexture = new Texture2D[5];
			for(int i = 0; i < 5; i++){
				brushTexture[i] = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Texture/Effect/brush" + (i + 1));
			}
			StartCoroutine(CharacterCutInEff());
		}
	}

	// ボス登場カットイン
	IEnumerator BossAppearCutIn()
	{
		int 	mTimeCount = 0;
		int		SPEED = MonoSingleton<BattleMgr>.instance.SPEED;
		Vector3	mCutTexPos = Vector3.zero;
		// The boss ID comes from monsterStatus slot 2 unless slot 0 has monsType 2, so at least
		// three entries are expected.
		string	mBossCardID = MonoSingleton<BattleMgr>.instance.monsterStatus[2].id;
		UITexture	mBossTex = null;

		if(MonoSingleton<BattleMgr>.instance.monsterStatus[0].monsType == 2){
			mBossCardID = MonoSingleton<BattleMgr>.instance.monsterStatus[0].id;
		}

		// The ID is remapped by TmpChangeID and turned back into a string; Convert.ToInt32 throws
		// if the status ID is not numeric.
		mBossCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID(Convert.ToInt32(mBossCardID)).ToString();

		bossTexture.SetActive(true);										// ボスのテクスチャ
		mBossTex = bossTexture.GetComponent<UITexture>();

		string	mBundleName = mBossCardID + ".assetBundle";
		
		// Textures can only be loaded from the bundle after this wait finishes.
		yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
		SetCardTextureFromBundle(mBossTex, mBundleName, mBossCardID, 1);
		// The placed position set by SetCardTextureFromBundle is kept as the target, and the
		// texture starts 512 units to its right so the tween at the fade-in slides it back.
		mCutTexPos = mBossTex.transform.localPosition;
		bossTexture.transform.localPosition = new Vector3(mCutTexPos.x + 512, mCutTexPos.y, 0);
		bossTexture.transform.localScale = new Vector3(1, 1, 1);				// テクスチャの初期化

		uiModeRoot.SetActive(true);										// カットイン用UIをアクティブ
		// SPEED is an integer divisor, so with SPEED 2 this pause lasts 0.25 s.
		yield return new WaitForSeconds(0.5f / SPEED);
		//ボスBGM挿入
		if(MonoSingleton<BattleMgr>.instance.battleStageInf[MonoSingleton<BattleMgr>.instance.stageAreaInfDataIndex].bossType == 1){
			// 再生ボス変更
			if(MonoSingleton<BattleMgr>.instance.totalWaveCount == 2){
				// Boss music changes only when totalWaveCount is 2: "boss2" for bossType 1 and
				// "boss4" otherwise. On any other wave the current music keeps playing.
				StartCoroutine(MonoSingleton<VoiceHandler>.instance.playMusic("boss2", bgmClip));
			}
		}else{
			if(MonoSingleton<BattleMgr>.instance.totalWaveCount == 2){
				StartCoroutine(MonoSingleton<VoiceHandler>.instance.playMusic("boss4", bgmClip));
			}
		}

		UITexture	mBgTexture = null;

		bossBg[0].SetActive(true);
		mBossTex.alpha = 1;
		mBgTexture = bossBg[0].GetComponent<UITexture>();
		mBgTexture.color = new Color(0.5f, 0.5f, 0.9f, 1);
		// The skill panel is disabled for the whole cut-in and enabled again only after the
		// background fades out.
		skillUI_Obj.enabled = false;
		
		bossTexture.transform.localScale = new Vector3(1, 1, 1);
		TweenPosition.Begin(bossTexture, 0.2f / SPEED, new Vector3(mCutTexPos.x, mCutTexPos.y , 0));

		// The background fades in by two steps of 0.3 and then snaps to 1; the fade-out below
		// mirrors this.
		mBgTexture.alpha += 0.3f;
		yield return new WaitForSeconds(0.1f / SPEED);
		mBgTexture.alpha += 0.3f;
		yield return new WaitForSeconds(0.2f / SPEED);
		mBgTexture.alpha = 1;	
		skillName_Obj.SetActive(true);
		nameTex.gameObject.SetActive(true);
		string bossCardId = string.Empty;
		if (Convert.ToInt32(mBossCardID) == 170005)
		{
			// 魔戦ボスは連戦時名前を変えない
			bossCardId = ((int)MonoSingleton<SysDataMgr>.instance.battleMode == 0 && MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter > 3) ? 170005.ToString() : mBossCardID;
		}else{
			bossCardId = mBossCardID;
		}
		// The name texture is applied in a callback, so it may appear after the slide-in has
		// already started.
		MonoSingleton<SysDataMgr>.instance.GetNameTex(bossCardId, (t) => nameTex.mainTexture = t);
		
		skillName_Obj.transform.localPosition = new Vector3(480, 170, 0);
		// The name banner slides from x 480 to 0 over 0.2 s, and this duration is not scaled by
		// SPEED.
		TweenPosition.Begin(skillName_Obj, 0.2f, new Vector3(0, 170, 0));
		
		bossWarnObj.SetActive(true);
		// The warning gauge starts at 6x and shrinks to 1x, so it zooms in onto its resting size.
		bossWarnObj.transform.localScale	=	new Vector3(6.0f, 6.0f, 0.0f);	// これは元のスケールと同じになるようにすること。
		TweenScale.Begin(bossWarnObj, 0.2f / SPEED, new Vector3(1, 1, 1)).method = UITweener.Method.EaseInOut;
		
		bossBg[1].SetActive(true);

		// Five toggles, each 0.2 s and not scaled by SPEED, alternate bossBg[1] and bossBg[2] for
		// about one second. After the odd count bossBg[2] is left on, so both are hidden
		// explicitly afterwards.
		while(mTimeCount < 5){
			yield return new WaitForSeconds(0.2f);
			if(bossBg[1].activeSelf){
				bossBg[1].SetActive(false);
				bossBg[2].SetActive(true);
			}
			else{
				bossBg[1].SetActive(true);
				bossBg[2].SetActive(false);
			}
			mTimeCount++;
		}

		// 表示終了はここにつなげていく
		skillName_Obj.SetActive(false);
		bossBg[1].SetActive(false);
		bossBg[2].SetActive(false);

		// Exit tweens fade the gauge and move the boss texture off to x -700.
		TweenAlpha.Begin(bossWarnObj, 0.2f / SPEED, 0);
		TweenPosition.Begin(bossTexture, 0.2f / SPEED, new Vector3(-700, mCutTexPos.y, 0));

		mBgTexture.alpha -= 0.3f;
		yield return new WaitForSeconds(0.1f / SPEED);
		mBgTexture.alpha -= 0.3f;
		yield return new WaitForSeconds(0.2f / SPEED);
		mBgTexture.alpha = 0;
		bossBg[0].SetActive(false);
		skillUI_Obj.enabled = true;
		yield return new WaitForSeconds(0.6f / SPEED);
		uiModeRoot.SetActive(false);
		bossTexture.SetActive(false);
		// Hands control back to the battle by moving to EnemyPlacementEdit and clearing
		// skillEventStart before the object is destroyed 0.1 s later.
		MonoSingleton<BattleMgr>.instance.eBattlePhase = BattleBootPhase.EnemyPlacementEdit;
		MonoSingleton<BattleMgr>.instance.skillEventStart = false;
		Destroy(gameObject, 0.1f);

	}

	// キャラカットイン
	IEnumerator CharacterCutInEff()
	{
		// In card battle mode SPEED stays 1, so all waits run at base length.
		int SPEED = 1;
		int mCardID = 0;
		if(cardBattleMode == false){
			SPEED = MonoSingleton<BattleMgr>.instance.SPEED;
			mCardID = MonoSingleton<BattleMgr>.instance.cutInCardID;
		}
		else{
			mCardID = MonoSingleton<CardBattleMgr>.instance.cutInCardID;
		}
		mCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID(mCardID);

		string	mBundleName = mCardID + ".assetBundle";
		string	mPath = mCardID.ToString();

		yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
		if(cardBattleMode == false){
			// Grade picks which art variant and placement table SetCardTextureFromBundle uses.
			SetCardTextureFromBundle(maskTex, mBundleName, mCardID.ToString(), MonoSingleton<BattleMgr>.instance.cutInCardGrade);
		}
		else{
			SetCardTextureFromBundle(maskTex, mBundleName, mCardID.ToString(), MonoSingleton<CardBattleMgr>.instance.cutInCardGrade);
		}

		// Frame 0 is shown first and the loop then shows frames 1 to 4, each held 0.05/SPEED s. At
		// SPEED 1 the five frames take about 0.25 s.
		texturePanel.GetComponent<UIPanel>().clipTexture = brushTexture[0];
		maskBgTex.mainTexture = brushTexture[0];

		int mCount = 0;

		mCount++;
		yield return new WaitForSeconds(0.05f / SPEED);
		while(mCount <= 4){			
			texturePanel.GetComponent<UIPanel>().clipTexture = brushTexture[mCount];
			maskBgTex.mainTexture = brushTexture[mCount];
			yield return new WaitForSeconds(0.05f / SPEED);
			mCount++;
		}
		skillTex.gameObject.SetActive(true);
		if(cardBattleMode == false){
			// In battle the skill texture variant comes from GetCurrMyCharac_Width, and in card
			// battle it is fixed at 1.
			skillTex.mainTexture = MonoSingleton<SysDataMgr>.instance.GetSkillTex(mCardID.ToString(), 
																		MonoSingleton<BattleMgr>.instance.GetCurrMyCharac_Width(mCardID.ToString()));
		}
		else{
			skillTex.mainTexture = MonoSingleton<SysDataMgr>.instance.GetSkillTex(mCardID.ToString(), 1);
		}
		skillTex.MakePixelPerfect();
		skillName_Obj.transform.localPosition = new Vector3(480, 170, 0);
		TweenPosition.Begin(skillName_Obj, 0.2f, new Vector3(0, 170, 0));
		yield return new WaitForSeconds(1.0f / SPEED);
		skillName_Obj.SetActive(false);

		// Both masks fade out and grow to 6x over 0.2/SPEED s, while the object is destroyed after
		// 0.2 s.
		TweenAlpha.Begin(maskBgTex.gameObject, 0.2f / SPEED, 0);
		TweenAlpha.Begin(maskTex.gameObject, 0.2f / SPEED, 0);
		TweenScale.Begin(maskBgTex.gameObject, 0.2f / SPEED, new Vector3(6.0F, 6.0f, 1.0f));
		TweenScale.Begin(maskTex.gameObject, 0.2f / SPEED, new Vector3(6.0F, 6.0f, 1.0f));
		Destroy(gameObject, 0.2f);
	}
	
	// 稲妻エフェクト
	IEnumerator BossLightEffect()
	{
		// Cycles lightningTex[count % 4] every 0.02 s for up to 150 frames, about 3 s. It needs at
		// least four lightning textures and a sixth bossEffect entry.
		int mTimeCount = 0;
		UITexture mBgTexture = bossEffect[5].GetComponent<UITexture>();
		
		while(mTimeCount < 150)
		{
			if(destroyScript == true){
				break;
			}

			mBgTexture.mainTexture = lightningTex[mTimeCount % 4];
			yield return new WaitForSeconds(0.02f);
			mTimeCount++;
		}
	}
	
	// カードの配置データの中から、自分のカードのデータを取り出す
	int GetCardMakeDataIndex(string mID)
	{
		// Linear search on id. The first match wins if ids repeat, and -1 is returned when none
		// match.
		for(int i = 0; i < cardPosData.Length; i++){
			if(mID == cardPosData[i].id){
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Loads the card art from the bundle and sizes and places it from SysDataMgr's placement
	/// tables. A card ID of "0" means no card and leaves the texture untouched.
	/// </summary>
	void SetCardTextureFromBundle(UITexture mTexture, string mBundleName, string mCardID, int mGrade)
	{
		if(mCardID == "0"){
			return;
		}
		mCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID(Convert.ToInt32(mCardID)).ToString();
		// One index is used for all three tables, so cardPosData, cardPosData2 and cardPosData3
		// must list cards in the same order.
		int index = MonoSingleton<SysDataMgr>.instance.GetCardMakeDataIndex(mCardID);

		// 通常版・アドバGは同じ絵柄、アドバ2は違うので読み込む絵柄を変更する
		string	mPath;
		float	_width;
		float	_height;
		int 	_x;
		int 	_y;
		// Grade below 4 uses "_1.png", grades 4 to 6 use "_2.png", and 7 and above use "_3.png".
		// For example, grade 5 gives "<id>_2.png" with its size and position taken from
		// cardPosData2.
		if(mGrade < 4){
			mPath = mCardID + "_1.png";
			_width = MonoSingleton<SysDataMgr>.instance.cardPosData[index].W;
			_height = MonoSingleton<SysDataMgr>.instance.cardPosData[index].H;
			_x = MonoSingleton<SysDataMgr>.instance.cardPosData[index].X;
			_y = MonoSingleton<SysDataMgr>.instance.cardPosData[index].Y;
		}
		else if(mGrade >= 4 && mGrade < 7){
			mPath = mCardID + "_2.png";
			_width = MonoSingleton<SysDataMgr>.instance.cardPosData2[index].W;
			_height = MonoSingleton<SysDataMgr>.instance.cardPosData2[index].H;
			_x = MonoSingleton<SysDataMgr>.instance.cardPosData2[index].X;
			_y = MonoSingleton<SysDataMgr>.instance.cardPosData2[index].Y;
		}
		else{
			mPath = mCardID + "_3.png";
			_width = MonoSingleton<SysDataMgr>.instance.cardPosData3[index].W;
			_height = MonoSingleton<SysDataMgr>.instance.cardPosData3[index].H;
			_x = MonoSingleton<SysDataMgr>.instance.cardPosData3[index].X;
			_y = MonoSingleton<SysDataMgr>.instance.cardPosData3[index].Y;
		}
		mTexture.mainTexture = QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<Texture2D>(mBundleName, mPath, false);
		// Width and height are floats here and are truncated by the int cast.
		mTexture.width = (int)_width;
		mTexture.height = (int)_height;
		mTexture.transform.localPosition = new Vector3(_x, _y, 0);
	}
	
	/// <summary>
	/// Only resizes and moves the texture using this class's own cardPosData; the caller must
	/// already have set mainTexture.
	/// </summary>
	void SetCardTexture(UITexture mTexture, string mCardID)
	{
		if(mCardID == "0"){
			return;
		}
		int index = GetCardMakeDataIndex(mCardID);
		float	_width = cardPosData[index].W;
		float	_height = cardPosData[index].H;
		int 	_x = cardPosData[index].X;
		int 	_y = cardPosData[index].Y;

		mTexture.width = (int)_width;
		mTexture.height = (int)_height;
		mTexture.transform.localPosition = new Vector3(_x, _y, 0);
	}

	// ボスのカットイン
	IEnumerator BossBeatBackScene()
	{
		int 	mTimeCount = 0;
		int		SPEED = MonoSingleton<BattleMgr>.instance.SPEED;
		Vector3	mCutTexPos = Vector3.zero;
		// Same boss ID choice and remapping as the appearance sequence.
		string	mBossCardID = MonoSingleton<BattleMgr>.instance.monsterStatus[2].id;

		if(MonoSingleton<BattleMgr>.instance.monsterStatus[0].monsType == 2){
			mBossCardID = MonoSingleton<BattleMgr>.instance.monsterStatus[0].id;
		}

		mBossCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID(Convert.ToInt32(mBossCardID)).ToString();

		bossTexture.SetActive(true);										// ボスのテクスチャ
		UITexture	mBossTex = bossTexture.GetComponent<UITexture>();

		// カード選択の時はぼやける為 Alpha 値を1にしておく
		mBossTex.alpha = 1;

		string	mBundleName = mBossCardID + ".assetBundle";
		string	mPath = mBossCardID;
		
		yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
		SetCardTextureFromBundle(mBossTex, mBundleName, mBossCardID, 1);
		mCutTexPos = mBossTex.transform.localPosition;
		// Starts 800 units to the right of the placed position and slides in over 0.3/SPEED s.
		bossTexture.transform.localPosition = new Vector3(mCutTexPos.x + 800, mCutTexPos.y, 0);
		bossTexture.transform.localScale = new Vector3(1, 1, 1);				// テクスチャの初期化

		uiModeRoot.SetActive(true);										// カットイン用UIをアクティブ
		yield return new WaitForSeconds(0.5f / SPEED);

		bossBg[0].SetActive(true);
		UITexture	mBgTexture = bossBg[0].GetComponent<UITexture>();
		mBgTexture.color = new Color(0.5f, 0.5f, 0.9f, 1);
		
		TweenPosition.Begin(bossTexture, 0.3f / SPEED, new Vector3(mCutTexPos.x, mCutTexPos.y , 0));

		mBgTexture.alpha += 0.3f;
		yield return new WaitForSeconds(0.1f / SPEED);
		mBgTexture.alpha += 0.3f;
		yield return new WaitForSeconds(0.2f / SPEED);
		mBgTexture.alpha = 1;	

		skillName_Obj.SetActive(true);

		// The callback also activates nameTex, so the name shows only once its texture has
		// arrived.
		MonoSingleton<SysDataMgr>.instance.GetNameTex(mBossCardID, (t) =>
		{
			nameTex.mainTexture = t;
			nameTex.gameObject.SetActive(true);
		});
		
		// "スキル名"を下から出す
		skillName_Obj.transform.localPosition = new Vector3(480, 170, 0);
		TweenPosition.Begin(skillName_Obj, 0.2f, new Vector3(0, 170, 0));
		
		// ボススキル名表示の点滅エフェクトアニメーション
		bossBg[1].SetActive(true);

		while(mTimeCount < 5){
			yield return new WaitForSeconds(0.2f);
			if(bossBg[1].activeSelf){
				bossBg[1].SetActive(false);
				bossBg[2].SetActive(true);
			}
			else{
				bossBg[1].SetActive(true);
				bossBg[2].SetActive(false);
			}
			mTimeCount++;
		}

		// outSignal fires after the blinking and fadeSignal 0.8/SPEED s later, when the cloth
		// effect grows to 2.5x.
		outSignal.Invoke();
		
		skillName_Obj.SetActive(false);
		yield return new WaitForSeconds(0.8f / SPEED);

		fadeSignal.Invoke();
		bossClothEff.SetActive(true);
		TweenScale.Begin(bossClothEff, 0.8f / SPEED, new Vector3(2.5f, 2.5f, 1));

		mBundleName = mBossCardID + ".assetBundle";
		mPath = mBossCardID;
		yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));

		// 撃破後の絵柄を読み込む
		switch(Convert.ToInt32(mBossCardID)){
			case 100001:
			case 100003:
			case 100004:
			case 100005:
			case 100006:
			case 100009:
			case 100011:
			case 100019:
			case 100025:
			case 100029:
			case 100031:
			case 100032:
			case 100033:
			case 100034:
			case 100035:
			case 100037:
			case 100047:
			case 100050:
			case 100052:
			case 100064:
			case 100077:
			case 100082:
			case 100084:
			case 100089:
			case 100092:
			case 100100:
			case 100107:
			case 100108:
			case 100111:
			case 100112:
			case 100121:
			case 100123:
			case 100124:
			case 100132:
			case 100135:
			case 100137:
			case 100141:
			case 170001:
			case 170002:
			case 170003:
			case 170004:
			case 170005:
				mPath += "_4";
				mBossTex.mainTexture = QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<Texture2D>(mBundleName, mPath, false);
				break;
			default:
				TextAsset	txtData = QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<TextAsset>("Masters.assetBundle", "cardMakePos3.txt", false);
				cardPosData = JsonReader.Deserialize<CSCardPosData[]>(txtData.text);
				mPath += "_3";
				mBossTex.mainTexture = QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<Texture2D>(mBundleName, mPath, false);
				break;
		}
		SetCardTexture(mBossTex, mBossCardID);

		bossEffect[5].SetActive(true);
		// The lightning loop runs alongside this sequence rather than being awaited.
		StartCoroutine(BossLightEffect());
		yield return new WaitForSeconds(0.4f / SPEED);

		bossEffect[3].SetActive(true);
		TweenScale.Begin(bossEffect[3], 0.5f, new Vector3(1, 1, 1)).method = UITweener.Method.BounceIn;
		TweenAlpha.Begin(bossEffect[3], 0.5f, 1);
		yield return new WaitForSeconds(0.5f / SPEED);
		
		// The cloth effect is reset to 0.6x before hiding so it starts from that scale when next
		// shown.
		bossClothEff.transform.localScale = new Vector3(0.6f, 0.6f, 1);
		bossClothEff.SetActive(false);
		yield return new WaitForSeconds(3f / SPEED);
		
		// bossEffect[3] is restored to alpha 0 and scale 10, the state its bounce-in tween starts
		// from.
		bossEffect[3].GetComponent<UISprite>().alpha = 0;
		bossEffect[3].transform.localScale = new Vector3(10, 10, 1);
		bossEffect[1].SetActive(false);
		bossEffect[2].SetActive(false);
		bossEffect[3].SetActive(false);
		bossEffect[5].SetActive(false);
		bossTexture.SetActive(false);
		mBgTexture.alpha = 0;
		bossBg[0].SetActive(false);
		bossBg[1].SetActive(false);
		bossBg[2].SetActive(false);

		uiModeRoot.SetActive(false);
		// 一旦次のシーンにしてみる
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial() == false){
			RestartBattle_BossDead();
		}
		else{
			MonoSingleton<NetServiceMgr>.instance.SendTute_Result((int)TutorialStep.BattleStart);
		}
	}

	/// <summary>
	/// Ends boss mode, advances the wave count, moves to ComboEffectOut and schedules this object's
	/// removal. It then stops the boss music and replays prevMusicName with BattleMgr's clip.
	/// </summary>
	public void RestartBattle_BossDead()
	{
		MonoSingleton<BattleMgr>.instance.bossBattle = false;
		MonoSingleton<BattleMgr>.instance.totalWaveCount++;
		MonoSingleton<BattleMgr>.instance.eBattlePhase = BattleBootPhase.ComboEffectOut;
		Destroy(gameObject, 0.1f);
		MonoSingleton<VoiceHandler>.instance.StopMusic();	// BGM停止
		StartCoroutine(MonoSingleton<VoiceHandler>.instance.playMusic(MonoSingleton<VoiceHandler>.instance.prevMusicName, MonoSingleton<BattleMgr>.instance.bgmClip));
	}

	void OnDestroy(){
		destroyScript = true;
	}

}
