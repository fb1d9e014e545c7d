/*
 * Guild mark picker that fills a scrolling grid with MarkMaxNum mark items and highlights one of
 * them. Start creates the items, numbered from 1, resets the grid layout, then finds the UI_Guild
 * screen. The decide and cancel buttons both re-enable that screen's input before closing. Decide
 * also stores ClickedIndex as the guild's icon number and refreshes the icon.
 */
using UnityEngine;
using System.Collections;

public class PopupSelectGuildMark : MonoBehaviour {

    public GameObject MarkPrefab;
    public UIGrid MarkGrid;

    public int MarkMaxNum;

    public GameObject FocusMark;
    /// <summary>
    /// Copied to guildCreateIconNum on decide. This class does not set it.
    /// </summary>
    public int ClickedIndex;

    /// <summary>
    /// Never assigned here, so it stays 0 and the first created item gets the focus.
    /// </summary>
    private int NowSelectedMarkNum;
    private UI_Guild guildScr;
    
	void Start () {
        
        // With MarkMaxNum 3, the items are named "1", "2" and "3" and get IndexMarkNum 1 to 3.
        // Each item is reset to local position zero and scale one under the grid.
        for (int i = 0; i < MarkMaxNum; i++ )
        {
            GameObject child = (GameObject)Instantiate(MarkPrefab);
            child.transform.parent = MarkGrid.transform;
            child.transform.localPosition = new Vector3(0f, 0f, 0f);
            child.transform.localScale = new Vector3(1f, 1f, 1f);
            child.name = "" + (i + 1);
            child.GetComponent<GuildMarkItem>().IndexMarkNum = (i + 1);
            if (i == NowSelectedMarkNum)
                SetFocusMark(child.GetComponentInChildren<GuildMarkItem>().Focused);
        }
        StartCoroutine(ResetGridPosition());
        guildScr = GameObject.Find("UI_Guild").GetComponent<UI_Guild>();
	}

    /// <summary>
    /// Repositions the grid and resets its scroll view after all items are added, then yields one
    /// frame.
    /// </summary>
    IEnumerator ResetGridPosition()
    {
        MarkGrid.Reposition();
        MarkGrid.gameObject.GetComponent<UIScrollView>().ResetPosition();
        yield return null;
    }

    /// <summary>
    /// Ignores null. It hides the previous focus object before showing the new one, so calls made
    /// here leave one focus active.
    /// </summary>
    public void SetFocusMark(GameObject obj)
    {
        if (obj == null) return;
        if(FocusMark != null)
            FocusMark.SetActive(false);

        FocusMark = obj;
        FocusMark.SetActive(true);
    }

    public void OnClickedDecideMark()
    {
        MonoSingleton<NetServiceMgr>.instance.guildCreateIconNum = ClickedIndex;
        guildScr.SetMyGuildIcon();
        guildScr.ReActive_UIInput();
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
    }
    /// <summary>
    /// Leaves guildCreateIconNum unchanged.
    /// </summary>
    public void OnClickedCancel()
    {
        guildScr.ReActive_UIInput();
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
