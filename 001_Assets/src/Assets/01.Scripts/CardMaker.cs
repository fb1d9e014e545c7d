/*
 * Builds the on-screen view of one character card: a background chosen by grade, character art
 * from an asset bundle, a name texture, level digits, grade stars, option icons, a lock icon and a
 * corp sprite. LoadCardBundle picks the card ID and grade from shared singleton state (open popup,
 * characInfoSubPageNum, selected indices), unloads the bundle it last downloaded, waits for the
 * new one, then calls UpdateCardMaker. UpdateCardMaker reads the same state again, fills the
 * widgets and writes the card's details into PopupWinManager.cardFullInf, which
 * OnClickCharacDetail completes before opening the detail popup. LateUpdate polls a
 * MainMenuManager flag to start a reload and reacts to the reply to the lock request that
 * OnClickCardLock sends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using QualaNor;
using QualaNor.TemplatePattern;

/// <summary>
/// Serializable record of a card's id, a number, and position and size values (X, Y, Z, W, H).
/// </summary>
[Serializable]
public class CSCardPosData { 
    public string id;
    public int nu;
    public int X;
    public int Y;
    public int Z;
    public int W;
    public int H;
}

public class CardMaker : MonoBehaviour
{
    public UIPanel thisPanel;
    public UITexture cardBgSpr, characTex, markSpr;
	public GameObject[] grade;
	public UISprite[] levelSpr;
	public UISprite trustGageSpr;
    public UILabel trustLbl;
    public UITexture nameTex;
    public UILabel nameLbl;
    public UISprite corpSpr, lockSpr;
    public GameObject optObjs;
    public UISprite[] optIconSpr;

    /// <summary>
    /// Bundle name this component last had to download; LoadCardBundle unloads it when a different
    /// card is requested. It is set only when a download was waited for, so a bundle that was
    /// already present is never recorded here.
    /// </summary>
    string preLoadAssetName;

    /// <summary>
    /// Handle of the LoadCardBundle coroutine started from Start or LateUpdate; LoadCardBundle sets
    /// it back to null when it finishes.
    /// </summary>
    public Coroutine isUpdating;

    void Awake()
    {
        // The art is cleared so no texture from an earlier card shows while the bundle loads.
        characTex.gameObject.SetActive(true);
        characTex.mainTexture = null;
        StartCoroutine (LoadCardBundle ());
    }


    void Start()
	{
        // This launch runs even when currSelecCardID is "0"; otherwise preLoadAssetName is cleared
        // and one more load is started and kept in isUpdating. Clearing it means that load will
        // not unload any bundle recorded before it.
        StartCoroutine(LoadCardBundle());
        if (MonoSingleton<MainMenuManager>.instance.currSelecCardID == "0")
            return;
        preLoadAssetName = null;

        isUpdating = StartCoroutine(LoadCardBundle());
	}


    /// <summary>
    /// The grade is appended to a fixed Resources path, e.g. grade 5 loads "CardTex/cardBG_05" and
    /// grade 10 loads "CardTex/cardBG_010".
    /// </summary>
    void CardBackTexture(int mGrade)
    {
        cardBgSpr.mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("CardTex/cardBG_0" + mGrade);
    }

    /// <summary>
    /// The text label is hidden at once; nameTex is shown and given its texture only inside the
    /// callback passed to GetNameTex.
    /// </summary>
    void CardNameTexture(string mID, int mType)
    {
        nameLbl.gameObject.SetActive(false);
        MonoSingleton<SysDataMgr>.instance.GetNameTex(mID, (Texture2D t) => {
            nameTex.gameObject.SetActive(true);
            nameTex.mainTexture = t;
        });
    }

    /// <summary>
    /// An ID of "0" means there is no card, so nothing changes. Otherwise the ID goes through
    /// TmpChangeID, and the grade chooses one of three art files and the matching position table:
    /// below 4 uses "_1.png" and cardPosData, 4 to 6 uses "_2.png" and cardPosData2, 7 and up uses
    /// "_3.png" and cardPosData3. For example, if the mapped ID is 1203 and the grade is 5,
    /// "1203_2.png" is loaded from "1203.assetBundle".
    /// </summary>
    void SetCardTextureFromBundle(UITexture mTexture, string mCardID, int mGrade)
    {
        if (mCardID == "0")
            return;

        // Convert.ToInt32 throws FormatException on a non-numeric ID; the mapped ID is used for
        // the table lookup, the bundle name and the file name below.
        mCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID(Convert.ToInt32(mCardID)).ToString();

        // One index is used for whichever of the three tables the grade selects.
        int tListIndex = MonoSingleton<SysDataMgr>.instance.GetCardMakeDataIndex(mCardID);
        string fileName = null;
        float tW, tH;
        int tX, tY;
        if (mGrade < 4)
        {
            fileName = mCardID + "_1.png";
            tW = MonoSingleton<SysDataMgr>.instance.cardPosData[tListIndex].W;
            tH = MonoSingleton<SysDataMgr>.instance.cardPosData[tListIndex].H;
            tX = MonoSingleton<SysDataMgr>.instance.cardPosData[tListIndex].X;
            tY = MonoSingleton<SysDataMgr>.instance.cardPosData[tListIndex].Y;
        } else if ( mGrade >= 4 && mGrade <7) {
            fileName = mCardID + "_2.png";
            tW = MonoSingleton<SysDataMgr>.instance.cardPosData2[tListIndex].W;
            tH = MonoSingleton<SysDataMgr>.instance.cardPosData2[tListIndex].H;
            tX = MonoSingleton<SysDataMgr>.instance.cardPosData2[tListIndex].X;
            tY = MonoSingleton<SysDataMgr>.instance.cardPosData2[tListIndex].Y;
        } else {
            fileName = mCardID + "_3.png";
            tW = MonoSingleton<SysDataMgr>.instance.cardPosData3[tListIndex].W;
            tH = MonoSingleton<SysDataMgr>.instance.cardPosData3[tListIndex].H;
            tX = MonoSingleton<SysDataMgr>.instance.cardPosData3[tListIndex].X;
            tY = MonoSingleton<SysDataMgr>.instance.cardPosData3[tListIndex].Y;
        }
        
        mTexture.mainTexture = MonoBehaviourSingleton<ResourceManager>.Get.LoadFromBundle<Texture2D>(mCardID+".assetBundle", fileName, false);
        // Table sizes are scaled by 0.69 wide and 0.6 high and truncated by the int cast, e.g. W
        // 400 and H 500 give 276 by 300.
        mTexture.width = (int)(tW * 0.69f) ;
        mTexture.height = (int)(tH * 0.6f);
        
      
        // Position is scaled by the same factors as the size, so X 10 and Y -20 place the art at
        // (6.9, -12, 0).
        mTexture.transform.localPosition = new Vector3(tX*0.69f, tY*0.6f,0f);
    }

    /// <summary>
    /// Coroutine that picks the card and waits for its bundle. With a popup open other than
    /// CARD_PROFILE, only CARD_DETAIL2 supplies a card (evoluCardID and retCardGrade); any other
    /// popup leaves the ID null and the grade 0. Sub-pages 0, 1, 2, 5 and 8 use the selected card,
    /// page 2 taking the evolution card's ID and a grade chosen by this object's name; page 7 uses
    /// the selected cardInfo entry at its max grade.
    /// </summary>
    public IEnumerator LoadCardBundle()
    {
        int tGrade =0;
        string tCardID = null;
        if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE  && MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.CARD_PROFILE )
        {
            if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_DETAIL2 )
            {
                tCardID = MonoSingleton<NetServiceMgr>.instance.evoluCardID.ToString();
                tGrade = MonoSingleton<NetServiceMgr>.instance.retCardGrade;
            }
        }
        else if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 0 || MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 1 || MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2 || MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 5 || MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 8)
        {
            tCardID = MonoSingleton<MainMenuManager>.instance.currSelecCardID;
            if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2)
                tCardID = MonoSingleton<NetServiceMgr>.instance.evoluCardID.ToString();
            if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2)
            {
                // Page 2 shows two CardMaker objects at once; the one named "MaterialCard" takes
                // the material card's grade and the other takes the evolution card's grade.
                if (gameObject.name == "MaterialCard")
                    tGrade = MonoSingleton<NetServiceMgr>.instance.materialCardGrade;
                else
                    tGrade = MonoSingleton<NetServiceMgr>.instance.evoluCardGrade;
            }
            else
                tGrade = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade;
        }
        else if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 7)
        {
            tCardID = MonoSingleton<NetServiceMgr>.instance.cardInfo[MonoSingleton<MainMenuManager>.instance.currCardSelecIndex].id.ToString();
            tGrade = MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade;
        }
        // The background needs no bundle, so it is set before the download wait and shows at once.
        CardBackTexture(tGrade);
        if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 7)
        {
            // On page 7 the card is moved to y = 1000 while the bundle loads; UpdateCardMaker
            // later places it at (-96, -4).
            transform.localPosition = new Vector3(0f, 1000f, 0f);
        }

        // The previous bundle is released only when the new card uses a different bundle name, so
        // reloading the same card keeps it.
        if(preLoadAssetName != null && preLoadAssetName != tCardID + ".assetBundle")
        {
            MonoBehaviourSingleton<ResourceManager>.Get.UnloadAssetBundle(preLoadAssetName, true);
        }
        // A download is waited for only when DownloadManager has no WWW for this bundle yet.
        if (DownloadManager.Instance.GetWWW(tCardID + ".assetBundle") == null)
        {
            yield return StartCoroutine(DownloadManager.Instance.WaitDownload(tCardID + ".assetBundle"));
            preLoadAssetName = tCardID + ".assetBundle";
        }
        // The art is shown and all widgets are refreshed only after the bundle is available, since
        // UpdateCardMaker loads the art from it.
        characTex.gameObject.SetActive(true);
        UpdateCardMaker();
        isUpdating = null;
    }
    
    /// <summary>
    /// Fills every widget for the current card without waiting, reading the same state
    /// LoadCardBundle used, so it expects that card's bundle to be loaded already. Option icons and
    /// the lock are hidden first and each case below turns back on what it needs.
    /// </summary>
    public void UpdateCardMaker()
    {
        int idx;
        int tGrade = 0, tSlot = 0;
        int[] tOptIndex = new int[3];
        string tCardID = null;
        optObjs.SetActive(false);
        lockSpr.gameObject.SetActive(false);
        // Any popup other than CARD_DETAIL2 and CARD_PROFILE returns here with only the options
        // and lock hidden.
        if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE && MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.CARD_PROFILE)
        {
            if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_DETAIL2)
            {
                MonoSingleton<PopupWinManager>.instance.cardFullInf.grade = MonoSingleton<NetServiceMgr>.instance.retCardGrade;
                // At grade 4 or MAX_CARD_GRADE the options come from retCardOpt1 to retCardOpt3,
                // otherwise from evoluCardOpt; only positive values are copied, so a zero keeps
                // the option cardFullInf already held. cardFullInf is not reset in this branch.
                if (MonoSingleton<NetServiceMgr>.instance.retCardGrade == 4 || MonoSingleton<NetServiceMgr>.instance.retCardGrade == MonoSingleton<NetServiceMgr>.instance.MAX_CARD_GRADE)
                {
                    if (MonoSingleton<NetServiceMgr>.instance.retCardOpt1 > 0)
                        MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = MonoSingleton<NetServiceMgr>.instance.retCardOpt1;
                    if (MonoSingleton<NetServiceMgr>.instance.retCardOpt2 > 0)
                        MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = MonoSingleton<NetServiceMgr>.instance.retCardOpt2;
                    if (MonoSingleton<NetServiceMgr>.instance.retCardOpt3 > 0)
                        MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = MonoSingleton<NetServiceMgr>.instance.retCardOpt3;
                } else
                {
                    if (MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0] > 0)
                        MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0];
                    if (MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1] > 0)
                        MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1];
                    if (MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2] > 0)
                        MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2];
                }
                MonoSingleton<PopupWinManager>.instance.cardFullInf.slot = MonoSingleton<NetServiceMgr>.instance.evoluCardSlot;
                tCardID = MonoSingleton<NetServiceMgr>.instance.evoluCardID.ToString();
                tGrade = MonoSingleton<NetServiceMgr>.instance.retCardGrade;
                characTex.gameObject.SetActive(true);
                SetCardTextureFromBundle(characTex, tCardID, tGrade);
                CardNameTexture(tCardID, 0);
                SetCardLevel(MonoSingleton<NetServiceMgr>.instance.evoluCardLevel);
                SetCardGrade(tGrade);
                optObjs.SetActive(false);
                // The mark texture is chosen from the three option values just stored in
                // cardFullInf.
                markSpr.mainTexture = MonoSingleton<SysDataMgr>.instance.SetCardGradeBackGr(MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1, MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2, MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3);
                return;
            }
            else
                return;
        }
        // A fresh CSCardFull is made for the non-popup path so nothing from the previously shown
        // card carries over; ID, slot, name and corp are filled at the end of this method.
        MonoSingleton<PopupWinManager>.instance.cardFullInf = new CSCardFull();
        if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 0 || MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 1 || MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2 || MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 5 || MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 8)
        {
            tCardID = MonoSingleton<MainMenuManager>.instance.currSelecCardID;
            // Each sub-page has its own layout. Page 0 shows the lock icon, with regEpoc 1 drawn
            // as "lock" and any other value as "unlock".
            if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 0)
            {
                transform.localPosition = new Vector3(-48f, 40f, 0f);
                transform.localScale = new Vector3(0.9f, 1f, 1f);
                lockSpr.gameObject.SetActive(true);
                if (MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].regEpoc == 1)
                    lockSpr.spriteName = "lock";
                else
                    lockSpr.spriteName = "unlock";
            }
            else if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2)
            {
                // On page 2 the material card sits at x = 132 without a lock and the other card at
                // x = -132 with one; the latter's lock state is found by mapping evoluCardSlot to
                // a deck index through GetCardSlotCovert_SelecIndex.
                if (gameObject.name == "MaterialCard")
                {
                    lockSpr.gameObject.SetActive(false);
                    transform.localPosition = new Vector3(132f, 73f, 0f);
                }
                else
                {
                    transform.localPosition = new Vector3(-132f, 73f, 0f);
                    lockSpr.gameObject.SetActive(true);
                    if (MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<NetServiceMgr>.instance.GetCardSlotCovert_SelecIndex(MonoSingleton<NetServiceMgr>.instance.evoluCardSlot)].regEpoc == 1)
                        lockSpr.spriteName = "lock";
                    else
                        lockSpr.spriteName = "unlock";
                }
                transform.localScale = new Vector3(0.53f, 0.61f, 1f);
                tCardID = MonoSingleton<NetServiceMgr>.instance.evoluCardID.ToString();
            }
            else if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 8)
            {
                transform.localPosition = new Vector3(0f, 40f, 0f);
                transform.localScale = new Vector3(0.9f, 1f, 1f);
            }
            // Only page 2 shows option icons: each option above 0 gets its icon and is kept in
            // tOptIndex, and any other value hides its icon and leaves 0 there. Other pages copy
            // the deck card's options without showing icons.
            if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2)
            {
                optObjs.SetActive(true);
                if (gameObject.name == "MaterialCard")
                {
                    tGrade = MonoSingleton<NetServiceMgr>.instance.materialCardGrade;
                    tSlot = MonoSingleton<NetServiceMgr>.instance.materialCardSlot;
                    for (idx = 0; idx < 3; idx++)
                    {
                        if (MonoSingleton<NetServiceMgr>.instance.materialCardOpt[idx] > 0)
                        {
                            optIconSpr[idx].gameObject.SetActive(true);
                            optIconSpr[idx].spriteName = MonoSingleton<SysDataMgr>.instance.GetCardOptIconName(MonoSingleton<NetServiceMgr>.instance.materialCardOpt[idx]);
                            tOptIndex[idx] = MonoSingleton<NetServiceMgr>.instance.materialCardOpt[idx];
                        }
                        else
                        {
                            optIconSpr[idx].gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    tGrade = MonoSingleton<NetServiceMgr>.instance.evoluCardGrade;
                    tSlot = MonoSingleton<NetServiceMgr>.instance.evoluCardSlot;
                    for (idx = 0; idx < 3; idx++)
                    {
                        if (MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[idx] > 0)
                        {
                            optIconSpr[idx].gameObject.SetActive(true);
                            optIconSpr[idx].spriteName = MonoSingleton<SysDataMgr>.instance.GetCardOptIconName(MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[idx]);
                            tOptIndex[idx] = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[idx];
                        }
                        else
                        {
                            optIconSpr[idx].gameObject.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                tGrade = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade;
                tSlot = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot;
                tOptIndex[0] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt1;
                tOptIndex[1] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt2;
                tOptIndex[2] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt3;
            }
            if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 0)
            {
                CardNameTexture(tCardID, 1);
            }
            else
                CardNameTexture(tCardID, 0);


            // Levels come from the same source as the grade: material or evolution card on page 2,
            // the selected deck card elsewhere.
            if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2)
            {
                if (gameObject.name == "MaterialCard")
                    SetCardLevel(MonoSingleton<NetServiceMgr>.instance.materialCardLevel);
                else
                    SetCardLevel(MonoSingleton<NetServiceMgr>.instance.evoluCardLevel);
            }
            else
                SetCardLevel(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level);
            SetCardGrade(tGrade);
        }
        else if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 7)
        {
            // Page 7 previews a card from cardInfo: level fixed at 1, no options or slot, and the
            // card's max grade.
            tCardID = MonoSingleton<NetServiceMgr>.instance.cardInfo[MonoSingleton<MainMenuManager>.instance.currCardSelecIndex].id.ToString();
            transform.localPosition = new Vector3(-96f, -4f, 0f);
            transform.localScale = new Vector3(0.81f, 0.9f, 0.9f);
            tOptIndex[0] = tOptIndex[1] = tOptIndex[2] = tSlot = 0;
            CardNameTexture(tCardID, 1);
            SetCardLevel(1);
            tGrade = MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade;
            SetCardGrade(tGrade);
        }

        // Shared tail for both sub-page paths. When the sub-page matches no case above, tCardID is
        // still null here.
        SetCardTextureFromBundle(characTex, tCardID, tGrade);
        MonoSingleton<PopupWinManager>.instance.cardFullInf.ID = tCardID;
        MonoSingleton<PopupWinManager>.instance.cardFullInf.slot = tSlot;
        MonoSingleton<PopupWinManager>.instance.cardFullInf.name = MonoSingleton<SysDataMgr>.instance.GetCharacName(tCardID);
        MonoSingleton<PopupWinManager>.instance.cardFullInf.corp = MonoSingleton<SysDataMgr>.instance.GetCharacCorp(tCardID);
        // The mark texture depends on the three options, and the corp sprite name is "class"
        // followed by the corp value.
        markSpr.mainTexture = MonoSingleton<SysDataMgr>.instance.SetCardGradeBackGr(tOptIndex[0], tOptIndex[1], tOptIndex[2]);
        corpSpr.spriteName = "class" + MonoSingleton<SysDataMgr>.instance.GetCharacCorp(tCardID);
        // The trust gauge is hidden on each refresh through this path.
        trustGageSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the option group and applies the same rule as UpdateCardMaker's page 2 loop to values
    /// passed in by the caller: an option above 0 shows its icon, any other value hides it.
    /// </summary>
    public void SetCardOpt(int mOpt1, int mOpt2, int mOpt3)
    {
        optObjs.SetActive(true);
        if (mOpt1 > 0)
        {
            optIconSpr[0].gameObject.SetActive(true);
            optIconSpr[0].spriteName = MonoSingleton<SysDataMgr>.instance.GetCardOptIconName(mOpt1);
        }
        else
        {
            optIconSpr[0].gameObject.SetActive(false);
        }
        if (mOpt2 > 0)
        {
            optIconSpr[1].gameObject.SetActive(true);
            optIconSpr[1].spriteName = MonoSingleton<SysDataMgr>.instance.GetCardOptIconName(mOpt2);
        }
        else
        {
            optIconSpr[1].gameObject.SetActive(false);
        }
        if (mOpt3 > 0)
        {
            optIconSpr[2].gameObject.SetActive(true);
            optIconSpr[2].spriteName = MonoSingleton<SysDataMgr>.instance.GetCardOptIconName(mOpt3);
        }
        else
        {
            optIconSpr[2].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns on the first mGrade star objects and hides the rest, with the sprite set by position:
    /// slots 0 to 2 use "star_001", 3 to 5 "star_002", 6 and up "star_003". Grade 5 shows three
    /// "star_001" and two "star_002"; a grade above grade.Length shows every star.
    /// </summary>
    void SetCardGrade(int mGrade)
    {
        for (int idx = 0; idx < grade.Length; idx++)
        {
            if (idx < mGrade)
            {
                grade[idx].SetActive(true);
                if (idx < 3)
                    grade[idx].GetComponent<UISprite>().spriteName = "star_001";
                else if (idx < 6)
                    grade[idx].GetComponent<UISprite>().spriteName = "star_002";
                else
                    grade[idx].GetComponent<UISprite>().spriteName = "star_003";
            }
            else
				grade[idx].SetActive(false);
		}
	}

	/// <summary>
	/// Draws the level as digit sprites named by the digit. Below 10 one sprite sits at x = -128;
	/// otherwise the tens and ones digits sit at -134 and -119, so 27 draws "2" and "7". Each
	/// sprite is reset to its native size by MakePixelPerfect before the 0.69 by 0.6 scale, so the
	/// scale must follow that call.
	/// </summary>
	void SetCardLevel (int mLevel)
	{
        if (mLevel < 10)
        {
            levelSpr[0].transform.localPosition = new Vector3(-128f, 231f, 0f);
            levelSpr[0].spriteName = mLevel + "";
            levelSpr[0].MakePixelPerfect();
            levelSpr[0].width = (int)(levelSpr[0].width * 0.69f);
            levelSpr[0].height = (int)(levelSpr[0].height * 0.6f);
            levelSpr[1].gameObject.SetActive(false);
        } else
        {
            levelSpr[1].gameObject.SetActive(true);
            levelSpr[0].transform.localPosition = new Vector3(-134f, 231f, 0f);
            levelSpr[1].transform.localPosition = new Vector3(-119f, 231f, 0f);
            levelSpr[0].spriteName = (mLevel/10).ToString();
            levelSpr[1].spriteName = (mLevel%10).ToString();
            levelSpr[0].MakePixelPerfect();
            levelSpr[0].width = (int)(levelSpr[0].width * 0.69f);
            levelSpr[0].height = (int)(levelSpr[0].height * 0.6f);
            levelSpr[1].MakePixelPerfect();
            levelSpr[1].width = (int)(levelSpr[1].width * 0.69f);
            levelSpr[1].height = (int)(levelSpr[1].height * 0.6f);
            
        }
	}
    
    /// <summary>
    /// Ignored while a popup is set. Asks the server to flip the selected card's lock: regEpoc 0
    /// sends 1 and any other value sends 0, with the card's slot. The icon changes only when
    /// LateUpdate sees the reply.
    /// </summary>
    public void OnClickCardLock()
    {
        int setVar = 0;
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;
        if (MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].regEpoc == 0)
            setVar = 1;
        else
            setVar = 0;
        MonoSingleton<NetServiceMgr>.instance.SendLockCard(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot, setVar);
    }

    /// <summary>
    /// Guards run in order: tutorial, then page 8 (closes the level-up card), then an open popup,
    /// then nextTouchLock. A CARD_DETAIL2 popup with no effect animation playing is closed and the
    /// evolution flow continues; any popup ends the click. Otherwise options, grade and level are
    /// added to cardFullInf, whose ID, slot, name and corp UpdateCardMaker set, and the detail
    /// popup opens.
    /// </summary>
    public void OnClickCharacDetail()
    {
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
            return;
        if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 8)
        {
            GameObject.Find("UI_CharacInfo").GetComponent<UI_CharacterInfo>().CloseLevelUpCard();
            return;
        }
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
        {
            if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_DETAIL2 && !MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying)
            {
                // popupNum is cleared before the UI_CharacterInfo call, so anything reading it
                // during that call already sees NONE.
                MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
                // At MAX_CARD_GRADE the evolution state is cleared; below it OnClickEvolu is
                // called.
                if(MonoSingleton<NetServiceMgr>.instance.retCardGrade == MonoSingleton<NetServiceMgr>.instance.MAX_CARD_GRADE)
                    GameObject.Find("UI_CharacInfo").GetComponent<UI_CharacterInfo>().ClrEvolu();
                    else
                    GameObject.Find("UI_CharacInfo").GetComponent<UI_CharacterInfo>().OnClickEvolu();
            }
            return;
        }
        if (MonoSingleton<SysDataMgr>.instance.nextTouchLock)
            return;
        if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum != 7)
        {
            if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2)
            {
                if (gameObject.name == "MaterialCard")
                {
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = MonoSingleton<NetServiceMgr>.instance.materialCardOpt[0];
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = MonoSingleton<NetServiceMgr>.instance.materialCardOpt[1];
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = MonoSingleton<NetServiceMgr>.instance.materialCardOpt[2];
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.grade = MonoSingleton<NetServiceMgr>.instance.materialCardGrade;
                    // The popup stores the level as a string, so the numeric level is converted
                    // here.
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.level = MonoSingleton<NetServiceMgr>.instance.materialCardLevel.ToString();
                } else
                {
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0];
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1];
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2];
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.grade = MonoSingleton<NetServiceMgr>.instance.evoluCardGrade;
                    MonoSingleton<PopupWinManager>.instance.cardFullInf.level = MonoSingleton<NetServiceMgr>.instance.evoluCardLevel.ToString();
                }
            }
            else
            {
                MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt1;
                MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt2;
                MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt3;
                MonoSingleton<PopupWinManager>.instance.cardFullInf.grade = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade;
                MonoSingleton<PopupWinManager>.instance.cardFullInf.level = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level.ToString();
            }
        }
        else
        {
            // The page 7 preview has no options and shows level 1 at the card's max grade,
            // matching what UpdateCardMaker draws for that page.
            MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = 0;
            MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = 0;
            MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = 0;
            MonoSingleton<PopupWinManager>.instance.cardFullInf.grade = MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade;
            MonoSingleton<PopupWinManager>.instance.cardFullInf.level = "1";

        } 
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
    }

    /// <summary>
    /// Polls shared flags each frame after Update. cardMakerUpdate starts one reload and is cleared
    /// in the same frame; it is a single shared flag, so with several CardMaker objects only the
    /// first whose LateUpdate runs sees it.
    /// </summary>
    void LateUpdate()
    {
        if (MonoSingleton<MainMenuManager>.instance.cardMakerUpdate == true)
        {
            isUpdating = StartCoroutine(LoadCardBundle());
            MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = false;
        }

        // Handles the lock reply once: showPopupNum 10 is reset to 0 right away so later frames
        // skip this block even though currProtocol may still read "C_LOCK_CARD_RET".
        if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_LOCK_CARD_RET" && MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
        {
            MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
            if (MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].regEpoc == 1)
                lockSpr.spriteName = "lock";
            else
                lockSpr.spriteName = "unlock";
            // The selected card's entry in bInfiniteListPoolSet is flagged so the list can redraw
            // that card's lock state.
            MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[MonoSingleton<MainMenuManager>.instance.currSelectIndex1] = true;
            // The icon starts at 1.2 scale and tweens back to 1 over 0.2 seconds with BounceIn.
            lockSpr.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            TweenScale.Begin(lockSpr.gameObject, 0.2f, new Vector3(1f, 1f, 1f)).method = UITweener.Method.BounceIn;
            MonoSingleton<SysDataMgr>.instance.checkTouchDelay2 = true;
        }
    }
}
