/*
 * Plays the card evolution result animation and then shows the evolved card's detail popup. Start
 * reads the new grade from NetServiceMgr.retCardGrade and launches CardEvoluAnim. Grades 4 and 7,
 * where the artwork tier in SetCardTextureFromBundle changes, take a longer branch. That branch
 * downloads the card's asset bundle and sweeps in the new artwork through a moving mask before the
 * same reveal as the short branch. Both branches end by clearing SysDataMgr.fxAnimScenePlaying and
 * setting checkTouchDelay. OnDestroy may open a review popup, limited by a date kept in
 * PlayerPrefs, and unloads unused assets.
 */
using QualaNor.TemplatePattern;
using System;
using System.Collections;
using UnityEngine;

public class PopupEvolRet : MonoBehaviour
{
	public UITexture bgSpr;

	public GameObject cardBackObj;

	public GameObject backEffectObj;

	public GameObject lightBackObj;

	public GameObject resultObj;

	/// <summary>
	/// True only for retCardGrade 4 or 7; selects the long branch of CardEvoluAnim.
	/// </summary>
	private bool cardWakeFx;

	public GameObject wakeFxPanel;

	public GameObject wakeFxPanel2;

	public UIPanel maskPanel;

	public GameObject fadeInObj;

	public UITexture wakeChTex;

	public UITexture wakeChTex2;

	private int originGrade;

	private int evoluGrade;

	private GameObject objPopup;

	private void Start()
	{
		this.cardWakeFx = false;
		if (MonoSingleton<NetServiceMgr>.instance.retCardGrade == 4 || MonoSingleton<NetServiceMgr>.instance.retCardGrade == 7)
		{
			this.cardWakeFx = true;
		}
		// The previous grade is taken as one below the result, so a result of 4 gives originGrade
		// 3.
		this.originGrade = MonoSingleton<NetServiceMgr>.instance.retCardGrade - 1;
		this.evoluGrade = MonoSingleton<NetServiceMgr>.instance.retCardGrade;
		base.StartCoroutine(this.CardEvoluAnim());
	}

	/// <summary>
	/// Picks the artwork file and its size and position by grade tier: below 4 uses "_1.png" and
	/// cardPosData, 4 to 6 uses "_2.png" and cardPosData2, and 7 and above uses "_3.png" and
	/// cardPosData3. Grade 5 therefore loads "&lt;id&gt;_2.png". Width and height are truncated to
	/// int, and X and Y become the local position.
	/// </summary>
	private void SetCardTextureFromBundle(UITexture mTexture, string mBundleName, string mCardID, int mGrade)
	{
		// An id of "0" returns before Convert.ToInt32 and leaves the texture unchanged; any other
		// id must parse as an integer or Convert throws.
		if (mCardID == "0")
		{
			return;
		}
		// The id is remapped by TmpChangeID before it is used for both the position-table lookup
		// and the file name.
		mCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID(Convert.ToInt32(mCardID)).ToString();
		int cardMakeDataIndex = MonoSingleton<SysDataMgr>.instance.GetCardMakeDataIndex(mCardID);
		string text = null;
		float w;
		float h;
		int x;
		int y;
		if (mGrade < 4)
		{
			text = mCardID + "_1.png";
			w = (float)MonoSingleton<SysDataMgr>.instance.cardPosData[cardMakeDataIndex].W;
			h = (float)MonoSingleton<SysDataMgr>.instance.cardPosData[cardMakeDataIndex].H;
			x = MonoSingleton<SysDataMgr>.instance.cardPosData[cardMakeDataIndex].X;
			y = MonoSingleton<SysDataMgr>.instance.cardPosData[cardMakeDataIndex].Y;
		}
		else if (mGrade >= 4 && mGrade < 7)
		{
			text = mCardID + "_2.png";
			w = (float)MonoSingleton<SysDataMgr>.instance.cardPosData2[cardMakeDataIndex].W;
			h = (float)MonoSingleton<SysDataMgr>.instance.cardPosData2[cardMakeDataIndex].H;
			x = MonoSingleton<SysDataMgr>.instance.cardPosData2[cardMakeDataIndex].X;
			y = MonoSingleton<SysDataMgr>.instance.cardPosData2[cardMakeDataIndex].Y;
		}
		else
		{
			text = mCardID + "_3.png";
			w = (float)MonoSingleton<SysDataMgr>.instance.cardPosData3[cardMakeDataIndex].W;
			h = (float)MonoSingleton<SysDataMgr>.instance.cardPosData3[cardMakeDataIndex].H;
			x = MonoSingleton<SysDataMgr>.instance.cardPosData3[cardMakeDataIndex].X;
			y = MonoSingleton<SysDataMgr>.instance.cardPosData3[cardMakeDataIndex].Y;
		}
		mTexture.mainTexture = MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<Texture2D>(mBundleName, text, false);
		mTexture.width = (int)w;
		mTexture.height = (int)h;
		mTexture.transform.localPosition = new Vector3((float)x, (float)y, 0f);
	}

	private IEnumerator CardEvoluAnim()
	{
		float mMakeRangeY = 0f;
		string mBundleName = null;
		TweenRotation mRotate = null;
		TweenAlpha.Begin(this.bgSpr.gameObject, 0.5f, 1f);
		yield return new WaitForSeconds(0.5f);
		this.cardBackObj.SetActive(true);
		// The card back is chosen from evoluCardGrade, not retCardGrade, using the same 3 and 6
		// boundaries as the artwork tiers.
		if (MonoSingleton<NetServiceMgr>.instance.evoluCardGrade <= 3)
		{
			this.cardBackObj.GetComponent<UITexture>().mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Cardback_1");
		}
		else if (MonoSingleton<NetServiceMgr>.instance.evoluCardGrade <= 6)
		{
			this.cardBackObj.GetComponent<UITexture>().mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Cardback_2");
		}
		else
		{
			this.cardBackObj.GetComponent<UITexture>().mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Cardback_3");
		}
		// A 360-degree loop with a tiny duration keeps the card back spinning until it is hidden.
		mRotate = TweenRotation.Begin(this.cardBackObj, 0.0005f, Quaternion.Euler(new Vector3(0f, 360f, 0f)));
		mRotate.from = new Vector3(0f, 0f, 0f);
		mRotate.to = new Vector3(0f, 360f, 0f);
		mRotate.style = UITweener.Style.Loop;
		yield return new WaitForSeconds(1f);
		// The detail popup is added as a child of this object; each branch starts it at zero scale
		// and tweens it open to 1.15 by 1.3.
		this.objPopup = NGUITools.AddChild(base.gameObject, MonoSingleton<PopupWinManager>.instance.characDetailObj);
		if (!this.cardWakeFx)
		{
			this.objPopup.transform.localPosition = new Vector3(0f, -60f, 0f);
			this.objPopup.transform.localScale = Vector3.zero;
			MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;
			TweenScale.Begin(this.objPopup, 0.3f, new Vector3(1.15f, 1.3f, 1f));
			// The voice clip is chosen by whether the result grade is at most 3.
			if (MonoSingleton<NetServiceMgr>.instance.retCardGrade <= 3)
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<MainMenuManager>.instance.currSelecCardID, "024");
			}
			else
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<MainMenuManager>.instance.currSelecCardID, "025");
			}
			this.backEffectObj.SetActive(true);
			this.backEffectObj.GetComponent<UITexture>().alpha = 1f;
			this.backEffectObj.transform.localScale = new Vector3(1f, 1f, 1f);
			TweenScale.Begin(this.backEffectObj, 0.3f, new Vector3(3f, 3f, 1f));
			yield return new WaitForSeconds(0.3f);
			this.cardBackObj.SetActive(false);
			TweenAlpha.Begin(this.backEffectObj, 0.3f, 0f);
			this.lightBackObj.SetActive(true);
			this.resultObj.SetActive(true);
			TweenAlpha.Begin(this.resultObj, 0.3f, 1f);
			yield return new WaitForSeconds(0.5f);
			// These two flags change only after the final 0.5 s wait, once the result has faded
			// in.
			MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying = false;
			MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;
		}
		else
		{
			this.objPopup.transform.localPosition = Vector3.zero;
			this.objPopup.transform.localScale = Vector3.zero;
			// retCardGrade holds the previous grade while the popup scales in for 0.2 s. It is
			// restored to the evolved grade before the artwork loads, so the artwork uses the new
			// tier.
			MonoSingleton<NetServiceMgr>.instance.retCardGrade = this.originGrade;
			TweenScale.Begin(this.objPopup, 0.2f, new Vector3(1.15f, 1.3f, 1f));
			yield return new WaitForSeconds(0.2f);
			MonoSingleton<NetServiceMgr>.instance.retCardGrade = this.evoluGrade;
			this.cardBackObj.SetActive(false);
			this.wakeFxPanel.SetActive(true);
			mBundleName = MonoSingleton<MainMenuManager>.instance.currSelecCardID + ".assetBundle";
			// The coroutine waits until the current card's bundle is downloaded; the later wait
			// repeats this for the same bundle name.
			yield return base.StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
			this.SetCardTextureFromBundle(this.wakeChTex, mBundleName, MonoSingleton<MainMenuManager>.instance.currSelecCardID, MonoSingleton<NetServiceMgr>.instance.retCardGrade);
			TweenAlpha.Begin(this.wakeChTex.gameObject, 0.3f, 1f);
			TweenScale.Begin(this.wakeChTex.gameObject, 0.3f, new Vector3(1f, 1f, 1f)).method = UITweener.Method.BounceIn;
			yield return new WaitForSeconds(0.3f);
			TweenAlpha.Begin(this.fadeInObj, 1f, 1f);
			yield return new WaitForSeconds(1f);
			this.wakeFxPanel2.SetActive(true);
			mBundleName = MonoSingleton<MainMenuManager>.instance.currSelecCardID + ".assetBundle";
			yield return base.StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
			this.SetCardTextureFromBundle(this.wakeChTex2, mBundleName, MonoSingleton<MainMenuManager>.instance.currSelecCardID, MonoSingleton<NetServiceMgr>.instance.retCardGrade);
			// The first popup is destroyed here, and a fresh one is added after the mask sweep.
			UnityEngine.Object.Destroy(this.objPopup);
			// The mask rect's y steps by 40 every 0.1 s: 0, 40 … 280 going up (8 steps), then 320
			// down to -160 (13 steps). The second loop exits at -200, about 2.1 s in total.
			do
			{
				this.maskPanel.SetRect(0f, mMakeRangeY, 480f, 200f);
				yield return new WaitForSeconds(0.1f);
				mMakeRangeY += 40f;
			}
			while (mMakeRangeY < 300f);
			do
			{
				this.maskPanel.SetRect(0f, mMakeRangeY, 480f, 200f);
				yield return new WaitForSeconds(0.1f);
				mMakeRangeY -= 40f;
			}
			while (mMakeRangeY > -200f);
			// wakeFxPanel is hidden before the mask fades, while wakeFxPanel2 stays up through the
			// 0.2 s fade.
			this.wakeFxPanel.SetActive(false);
			TweenAlpha.Begin(this.maskPanel.gameObject, 0.2f, 0f);
			yield return new WaitForSeconds(0.2f);
			this.wakeFxPanel2.SetActive(false);
			// From here the long branch repeats the short branch's reveal with the new popup.
			this.objPopup = NGUITools.AddChild(base.gameObject, MonoSingleton<PopupWinManager>.instance.characDetailObj);
			this.objPopup.transform.localPosition = new Vector3(0f, -60f, 0f);
			this.objPopup.transform.localScale = Vector3.zero;
			MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;
			TweenScale.Begin(this.objPopup, 0.3f, new Vector3(1.15f, 1.3f, 1f));
			if (MonoSingleton<NetServiceMgr>.instance.retCardGrade <= 3)
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<MainMenuManager>.instance.currSelecCardID, "024");
			}
			else
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<MainMenuManager>.instance.currSelecCardID, "025");
			}
			this.backEffectObj.SetActive(true);
			this.backEffectObj.GetComponent<UITexture>().alpha = 1f;
			this.backEffectObj.transform.localScale = new Vector3(1f, 1f, 1f);
			TweenScale.Begin(this.backEffectObj, 0.3f, new Vector3(3f, 3f, 1f));
			yield return new WaitForSeconds(0.3f);
			this.cardBackObj.SetActive(false);
			TweenAlpha.Begin(this.backEffectObj, 0.3f, 0f);
			this.lightBackObj.SetActive(true);
			this.resultObj.SetActive(true);
			TweenAlpha.Begin(this.resultObj, 0.3f, 1f);
			yield return new WaitForSeconds(0.5f);
			MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying = false;
			MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;
		}
	}

	private void OnDestroy()
	{
		// The review popup needs both an evolved grade of 7 or more and a gLv of 7 or more.
		if (MonoSingleton<NetServiceMgr>.instance.evoluCardGrade >= 7 && MonoSingleton<NetServiceMgr>.instance.userData.gLv >= 7)
		{
			// Dates are packed as year*10000 + month*100 + day and unpacked with /10000, /100 %
			// 100 and % 100.
			int num = DateTime.Today.Year * 10000 + DateTime.Today.Month * 100 + DateTime.Today.Day;
			int @int = PlayerPrefs.GetInt("reviewDate", 20160101);
			DateTime d = new DateTime(@int / 10000, @int / 100 % 100, @int % 100);
			TimeSpan timeSpan = DateTime.Today - d;
			// Both dates fall at midnight, so TotalDays is a whole number and the prompt needs at
			// least two days since the stored date. Today is stored before the popup opens, so the
			// prompt shows at most once in that window.
			if (timeSpan.TotalDays > 1.0)
			{
				PlayerPrefs.SetInt("reviewDate", num);
				MonoSingleton<NetServiceMgr>.instance.reviewHistoryType = 21;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.REVIEW, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
			}
		}
		// Runs whether or not the review popup was shown.
		Resources.UnloadUnusedAssets();
	}
}
