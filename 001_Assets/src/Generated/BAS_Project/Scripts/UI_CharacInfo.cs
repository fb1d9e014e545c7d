/*
 * Drives the main-menu header: player rank, name, experience and stamina gauges, currencies, a
 * character icon and a message ticker. Start loads the per-level table from a JSON text file in an
 * asset bundle, then fills the header through InitCharacTotalInfo, which also writes the stamina
 * cap and a clamped stamina back into shared user data. LateUpdate re-runs that fill when
 * MainMenuManager raises updateCharacInfo, refreshes the stamina countdown, opens the point view
 * after a ticket inventory reply, and shows or hides the ticker by menu state.
 */
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using QualaNor.TemplatePattern;
using UnityEngine;

public class UI_CharacInfo : MonoBehaviour
{
    public UILabel rankLbl;
    public UISprite characIcon;
    public UILabel nameLbl;
    public UILabel expLbl;
    public UISprite expGage;
    public UILabel staminaLbl;
    public UISprite staminaGage;
    public UILabel staminaTimeLbl;
    public UILabel cashLbl;
    public UILabel goldLbl;
    public UILabel pointLbl;

    public GameObject messageObj;
    public GameObject messageParent;

    #region CS_USERLV_TABLE_TABLE

    /// <summary>
    /// One row per player level: nrExp is the experience needed within that level and maxSta the
    /// stamina cap at it.
    /// </summary>
    public class CSUserlvTable
    {
        public int lv;
        public int nrExp;
        public int accExp;
        public int maxSta;
    }

    #endregion

    private UI_CharacInfo.CSUserlvTable[] userlvTable;

    void Start()
    {
        TextAsset textAsset = MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<TextAsset>("NetTables.assetBundle", "sv_userlv.txt", false);
        userlvTable = JsonReader.Deserialize<UI_CharacInfo.CSUserlvTable[]>(textAsset.text);
        InitCharacTotalInfo();
    }

    private void InitCharacTotalInfo()
    {
        int userLvTableIdx = 0;
        int currentCharaMaxSta = 0;
        int remainSrc = 0;

        userLvTableIdx = this.GetUserLvTableIndex(MonoSingleton<NetServiceMgr>.instance.userData.gLv);
        MonoSingleton<NetServiceMgr>.instance.userData.maxLimit = this.userlvTable[userLvTableIdx].maxSta;
        rankLbl.text = string.Empty + MonoSingleton<NetServiceMgr>.instance.userData.gLv;
        nameLbl.text = MonoSingleton<NetServiceMgr>.instance.userData.gid;
        // remainSrc is the experience earned inside the current level: with rows of 100 and 200
        // for levels 1 and 2, gLv 3 and gExp 350 leave 50, shown against level 3's nrExp.
        remainSrc = GetUserLv_TotalExp(MonoSingleton<NetServiceMgr>.instance.userData.gLv);

        // Negative values are clamped to 0 so the label and gauge never go below empty.
        if (remainSrc < 0)
            remainSrc = 0;

        expLbl.text = string.Empty + remainSrc + "/" + userlvTable[userLvTableIdx].nrExp;

        if (remainSrc == 0)
            expGage.fillAmount = 0.0f;
        else
            expGage.fillAmount = (float)remainSrc / (float)userlvTable[userLvTableIdx].nrExp;

        // At the top level, when gLv equals the table length, the gauge is forced full and the
        // label shows remainSrc over itself.
        if (MonoSingleton<NetServiceMgr>.instance.userData.gLv == userlvTable.Length)
        {
            expGage.fillAmount = 1.0f;
            expLbl.text = string.Empty + remainSrc.ToString() + "/" + remainSrc.ToString();
        }

        // Stamina is capped at the new maxLimit and the capped value is stored back in the shared
        // user data, so other readers see it too.
        if (MonoSingleton<NetServiceMgr>.instance.userData.curStm > MonoSingleton<NetServiceMgr>.instance.userData.maxLimit)
            MonoSingleton<NetServiceMgr>.instance.userData.curStm = MonoSingleton<NetServiceMgr>.instance.userData.maxLimit;

        staminaLbl.text = string.Empty + MonoSingleton<NetServiceMgr>.instance.userData.curStm + "/" + MonoSingleton<NetServiceMgr>.instance.userData.maxLimit;
        staminaGage.fillAmount = (float)MonoSingleton<NetServiceMgr>.instance.userData.curStm / (float)MonoSingleton<NetServiceMgr>.instance.userData.maxLimit;

        cashLbl.text = string.Empty + MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash;
        goldLbl.text = string.Empty + MonoSingleton<NetServiceMgr>.instance.userProperty.gold;
        pointLbl.text = string.Empty + MonoSingleton<NetServiceMgr>.instance.userProperty.point;

        // currentCharaMaxSta holds the first deck slot's character id, used as the icon sprite
        // name; zero falls back to a fixed id.
        currentCharaMaxSta = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[0, 0];
        if (currentCharaMaxSta == 0)
            currentCharaMaxSta = 100003;

        characIcon.spriteName = currentCharaMaxSta.ToString();
        // Publishes the final fill, including the full-gauge case, to SysDataMgr.
        MonoSingleton<SysDataMgr>.instance.userExpGageAmount = expGage.fillAmount;
    }

    /// <summary>
    /// Blocked during a tutorial, while an effect animation plays, or while any popup number is
    /// set.
    /// </summary>
    public void OnClickCashPlus()
    {
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
            return;

        if (MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying)
            return;

        if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
            return;

        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BUY_CASH, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BUY_CASH", true);
    }

    /// <summary>
    /// Same guards as OnClickCashPlus, opening the gold purchase popup instead.
    /// </summary>
    public void OnClickGoldPlus()
    {
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
            return;

        if (MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying)
            return;

        if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
            return;

        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BUY_GOLD, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BUY_GOLD", true);
    }

    /// <summary>
    /// Unlike the purchase buttons this checks GetPopupSet and ignores the animation flag, opening
    /// a touch-type view.
    /// </summary>
    public void OnClickCashTotalInfo()
    {
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
            return;

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_TOTAL_VIEW, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CASH_TOTAL_VIEW", false);
    }

    /// <summary>
    /// Polls every fixed update until no next popup is pending, then requests the ticket inventory
    /// once and ends.
    /// </summary>
    private IEnumerator WaitToShowPointView()
    {
        while (true)
        {
            if (!MonoSingleton<PopupWinManager>.instance.IsNextPopUp)
            {
                MonoSingleton<NetServiceMgr>.instance.SendGetTicketInven(1);
                yield break;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Sums nrExp over leading rows whose lv is below mLevel and stops at the first that isn't, so
    /// rows must be in ascending level order; that sum is subtracted from the shared gExp. Levels
    /// at or past the table length return the second-to-last row's nrExp.
    /// </summary>
    private int GetUserLv_TotalExp(int mLevel)
    {
        if (mLevel >= this.userlvTable.Length)
        {
            return this.userlvTable[userlvTable.Length - 2].nrExp;
        }
        int num = 0;
        for (int i = 0; i < this.userlvTable.Length; i++)
        {
            if (this.userlvTable[i].lv < mLevel)
            {
                num += this.userlvTable[i].nrExp;
            }
            else
            {
                break;
            }
        }
        return MonoSingleton<NetServiceMgr>.instance.userData.gExp - num;
    }

    /// <summary>
    /// Levels at or beyond the table length map to the last row; otherwise a linear search by lv,
    /// with -1 when no row matches.
    /// </summary>
    private int GetUserLvTableIndex(int mLevel)
    {
        if (mLevel >= this.userlvTable.Length)
        {
            return this.userlvTable.Length - 1;
        }
        for (int i = 0; i < this.userlvTable.Length; i++)
        {
            if (this.userlvTable[i].lv == mLevel)
            {
                return i;
            }
        }
        return -1;
    }

    private void LateUpdate()
    {
        string minStr = null;
        string secStr = null;

        // showPopupNum is reset so the point view opens once per reply, and the early return skips
        // the rest of this frame.
        if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GET_TICKET_INVEN_RET" &&
            MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
        {
            MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ETC_POINT_VIEW, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ETC_POINT_VIEW", false);
            return;
        }

        // The countdown label is hidden at full stamina; otherwise minutes and seconds from
        // SysDataMgr are zero-padded, so 4 and 7 read 04:07.
        if (MonoSingleton<SysDataMgr>.instance.startStaminaTimer)
        {
            if (MonoSingleton<NetServiceMgr>.instance.userData.curStm == MonoSingleton<NetServiceMgr>.instance.userData.maxLimit)
            {
                staminaTimeLbl.enabled = false;
            }
            else
            {
                if (MonoSingleton<SysDataMgr>.instance.staminaMin < 10.0f)
                    minStr = "0" + MonoSingleton<SysDataMgr>.instance.staminaMin;
                else
                    minStr = string.Empty + MonoSingleton<SysDataMgr>.instance.staminaMin;

                if (MonoSingleton<SysDataMgr>.instance.staminaSec < 10.0f)
                    secStr = "0" + MonoSingleton<SysDataMgr>.instance.staminaSec;
                else
                    secStr = string.Empty + MonoSingleton<SysDataMgr>.instance.staminaSec;

                staminaTimeLbl.enabled = true;
                staminaTimeLbl.text = minStr + ":" + secStr;
            }
        }

        // The flag is cleared after the refresh so the header is rebuilt once per request.
        if (MonoSingleton<MainMenuManager>.instance.updateCharacInfo)
        {
            InitCharacTotalInfo();
            MonoSingleton<MainMenuManager>.instance.updateCharacInfo = false;
        }

        // Outside the command center the ticker flag itself is cleared and both objects are
        // hidden; inside it, messageObj appears only when new messages are also flagged.
        if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.COMMAND_CENTER)
        {
            if (MonoSingleton<MainMenuManager>.instance.currMessageTicker)
            {
                if (!this.messageParent.activeSelf)
                {
                    this.messageParent.SetActive(true);
                }
                if (!this.messageObj.activeSelf && MonoSingleton<NetServiceMgr>.instance.updateNewAllMsg)
                {
                    this.messageObj.SetActive(true);
                }
            }
            else
            {
                if (this.messageParent.activeSelf)
                {
                    this.messageParent.SetActive(false);
                }
                if (this.messageObj.activeSelf)
                {
                    this.messageObj.SetActive(false);
                }
            }
        }
        else
        {
            if (this.messageParent.activeSelf)
            {
                this.messageParent.SetActive(false);
            }
            MonoSingleton<MainMenuManager>.instance.currMessageTicker = false;
            if (this.messageObj.activeSelf)
            {
                this.messageObj.SetActive(false);
            }
        }
    }
}
