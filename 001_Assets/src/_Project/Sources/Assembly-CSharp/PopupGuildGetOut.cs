/*
 * Confirms removing a guild member in two clicks. Start captures PopupWinManager.selectIndex into
 * nIndexNum, finds child objects by name and fills in that member's name, points, role text and
 * icon from NetServiceMgr.guildUser. The first GetOut click hides the details, shows the message
 * and turns the button red. The second click sends SendGuildOutSelf, flags the member list for
 * reset and closes the popup.
 */
using UnityEngine;

public class PopupGuildGetOut : MonoBehaviour
{
    private GameObject objDefaultPage;
    private GameObject objOutbtn;
    private UILabel lblMessage;
    private UILabel lblName;
    private UILabel lblPoint;
    private UILabel lblAuth;
    private UISprite sprIcon;
    private int nIndexNum;
    private bool isNextStep;

    private void Start()
    {
        nIndexNum = MonoSingleton<PopupWinManager>.instance.selectIndex;
        isNextStep = false;
        Init();
        InitContents();

        lblMessage.gameObject.SetActive(isNextStep);
    }

    private void Init()
    {
        foreach (Transform tr in GetComponentsInChildren<Transform>())
        {
            if (tr.name.Contains("Default"))
            {
                objDefaultPage = tr.gameObject;
                break;
            }
        }

        // Message is checked before the txt filter, so labels whose names contain txt never fill
        // Name, Point or Auth. The loop stops once all four are found.
        foreach (UILabel lbl in GetComponentsInChildren<UILabel>())
        {
            if (lbl.name.Contains("Message"))
            {
                lblMessage = lbl;
            }
            else if (!lbl.name.Contains("txt"))
            {
                if (lbl.name.Contains("Name"))
                {
                    lblName = lbl;
                }
                else if (lbl.name.Contains("Point"))
                {
                    lblPoint = lbl;
                }
                else if (lbl.name.Contains("Auth"))
                {
                    lblAuth = lbl;
                }
            }

            if (lblMessage != null && lblName != null && lblPoint != null && lblAuth != null)
            {
                break;
            }
        }

        // The icon is searched only under the default page.
        foreach (UISprite spr in objDefaultPage.GetComponentsInChildren<UISprite>())
        {
            if (spr.name.Contains("sprIcon"))
            {
                sprIcon = spr;
                break;
            }
        }

        // There is no break, so the last button whose name contains GetOut wins.
        foreach (UIButton btn in GetComponentsInChildren<UIButton>())
        {
            if (btn.name.Contains("GetOut"))
            {
                objOutbtn = btn.gameObject;
            }
        }
    }

    private void InitContents()
    {
        lblName.text = MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].gameid;
        lblPoint.text = MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].services.ToString();

        // auth values 1, 2 and 3 map to local texts 180, 208 and 181, and any other value uses
        // 182.
        if (MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].auth == 1)
        {
            lblAuth.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(180);
        }
        else if (MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].auth == 2)
        {
            lblAuth.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(208);
        }
        else if (MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].auth == 3)
        {
            lblAuth.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(181);
        }
        else
        {
            lblAuth.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(182);
        }

        sprIcon.spriteName = MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].icon.ToString();
    }

    public void OnClickGetOut()
    {
        if (!isNextStep)
        {
            // isNextStep is still false here, so this hides the default page.
            objDefaultPage.SetActive(isNextStep);
            isNextStep = true;

            lblMessage.gameObject.SetActive(isNextStep);

            objOutbtn.GetComponent<UIButton>().normalSprite = "btn_red_01";
            objOutbtn.GetComponentInChildren<UISprite>().spriteName = "btn_red_01";
        }
        else
        {
            MonoSingleton<NetServiceMgr>.instance.SendGuildOutSelf(MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].slot.ToString());
            // Needs an object named 2.ListPanel that has an InfiniteListPopulator in the scene.
            GameObject.Find("2.ListPanel").GetComponent<InfiniteListPopulator>().isResetMember = true;
            MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
        }
        // Resetting selectIndex after the first click does not affect the second, which reads
        // nIndexNum captured in Start.
        MonoSingleton<PopupWinManager>.instance.selectIndex = 0;
    }

    public void OnClickCancle()
    {
        MonoSingleton<PopupWinManager>.instance.selectIndex = 0;
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
