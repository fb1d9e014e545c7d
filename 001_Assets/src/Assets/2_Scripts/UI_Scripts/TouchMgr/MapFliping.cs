/*
 * Drives a swipe-paged map. A press records the pointer; a release measures horizontal travel and,
 * past MinimumDeltaX, picks a flip direction and sets IsFlipping. LateUpdate then starts one
 * PageFlipAnim coroutine, which shows the neighbour page, moves a page off or on, waits FlipSpeed
 * seconds, hides the old page and steps PageNum. bClicked, IsFlipping and FlipPage together keep a
 * new gesture or animation from starting during a flip. SettingPage snaps every page to its
 * resting layout for a given index, and the page marker and optional slot follow PageNum.
 */
using UnityEngine;
using System.Collections;

public class MapFliping : MonoBehaviour
{
    public enum PAGE_TYPE
    {
        SCNARIO,
        SEARCH,
    };

    public enum PAGE_FLIP_DIRECTION
    {
        NONE,
        L_TO_R,
        R_TO_L,
    }

    public enum PAGE_FLIP_TYPE
    {
        FLOW_PAGE_OUT,
    };

    public PAGE_TYPE Type;
    public PAGE_FLIP_DIRECTION Dir;
    public PAGE_FLIP_TYPE type;

    /// <summary>
    /// Pages in order; PageNum indexes this array, and the three position arrays need at least as
    /// many entries when ResetYPosition is set.
    /// </summary>
    public GameObject[] Maps;
    /// <summary>
    /// Set by OnPress and cleared by OnRelease, so a release without a matching press is ignored.
    /// </summary>
    public bool bClicked;
    public bool IsFlipping;
    public Vector3 MousePosition;
    public int PageNum;
    /// <summary>
    /// Handle of the running flip coroutine; null means LateUpdate may start a new one.
    /// </summary>
    private Coroutine FlipPage;

    public GameObject PageMarker;

    public GameObject ScnarioInfoObj;
    public UIButton[] AllScnarioBtn;
    public float FlipSpeed = 0.5f;
    /// <summary>
    /// Horizontal pixels the pointer must travel between press and release to count as a swipe.
    /// </summary>
    public float MinimumDeltaX = 40.0f;

    /// <summary>
    /// Resting x per page: L for the current and later pages, R for pages already flipped past;
    /// used only when ResetYPosition is true.
    /// </summary>
    public int[] PagesXPositionL;
    public int[] PagesXPositionR;
    public int[] PagesYPosition;
    public bool ResetYPosition;


    public GameObject[] PageSlotBack;
    public GameObject PageSlot;
    public bool havePageSlot = false;

    /// <summary>
    /// Reparents PageSlot under the backing for index and zeroes its local offset so it sits at
    /// that slot's origin; does nothing unless havePageSlot is set.
    /// </summary>
    public void SetPageSlot(int index)
    {
        if (havePageSlot == false)
            return;
        PageSlot.transform.parent = PageSlotBack[index].transform;
        PageSlot.transform.localPosition = new Vector3(0, 0, 0);
    }

    void OnEnable()
    {
        if (Type == PAGE_TYPE.SCNARIO)
        {
            if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
            {
            }
            else if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
            {
            }
        }
        SettingPage(PageNum);

        // Without a page slot, every slot backing and the slot itself are hidden.
        if (havePageSlot == false)
        {
            foreach (var slot in PageSlotBack)
                slot.SetActive(false);
            PageSlot.SetActive(false);

            SetPageSlot(PageNum);
        }
    }

    /// <summary>
    /// Gives the first openSceneChapter buttons stage_mark_01 and the rest stage_mark_02 in all
    /// four states; AllScnarioBtn needs at least 10 entries. E.g. openSceneChapter 3 marks buttons
    /// 0 to 2 with the first sprite.
    /// </summary>
    void SetStageChapter()
    {
        for (int i = 0; i < 10; i++)
        {
            if(i  < MonoSingleton<SysDataMgr>.instance.openSceneChapter)
            {
                AllScnarioBtn[i].normalSprite = "stage_mark_01";
                AllScnarioBtn[i].hoverSprite = "stage_mark_01";
                AllScnarioBtn[i].pressedSprite = "stage_mark_01";
                AllScnarioBtn[i].disabledSprite = "stage_mark_01";
            }
            else
            {
                AllScnarioBtn[i].normalSprite = "stage_mark_02";
                AllScnarioBtn[i].hoverSprite = "stage_mark_02";
                AllScnarioBtn[i].pressedSprite = "stage_mark_02";
                AllScnarioBtn[i].disabledSprite = "stage_mark_02";
            }
        }
    }

    /// <summary>
    /// Snaps every page to its resting state for index without animating: the current page is
    /// shown, later pages hidden, and earlier pages only repositioned, their active state left as
    /// it was.
    /// </summary>
    public void SettingPage(int index)
    {
        PageNum = index;

        for (int i = 0; i < Maps.Length; i++)
        {
            if (i == PageNum)
            {
                if ((type == PAGE_FLIP_TYPE.FLOW_PAGE_OUT) && (ResetYPosition == true))
                    Maps[i].transform.localPosition = new Vector3(PagesXPositionL[i], PagesYPosition[i], 0f);

                Maps[i].SetActive(true);
            }
            else if (i > PageNum)
            {
                Maps[i].SetActive(false);

                if ((type == PAGE_FLIP_TYPE.FLOW_PAGE_OUT) && (ResetYPosition == true))
                    Maps[i].transform.localPosition = new Vector3(PagesXPositionL[i], PagesYPosition[i], 0f);
            }
            else if (i < PageNum)
            {
                // Earlier pages rest at their R position, or at x -720 keeping their y when
                // ResetYPosition is false.
                if ((type == PAGE_FLIP_TYPE.FLOW_PAGE_OUT) && (ResetYPosition == true))
                    Maps[i].transform.localPosition = new Vector3(PagesXPositionR[i], PagesYPosition[i], 0f);
                else if ((type == PAGE_FLIP_TYPE.FLOW_PAGE_OUT) && (ResetYPosition == false))
                    Maps[i].transform.localPosition = new Vector3(-720f, Maps[i].transform.localPosition.y, 0f);
            }
        }

        if (Type == PAGE_TYPE.SCNARIO && PageMarker != null)
        {
            // Marker x moves 40 per page from -60, e.g. page 2 gives x 20.
            PageMarker.transform.localPosition = new Vector3((-60 + (PageNum * 40)), -278, 0);
        }
    }

    /// <summary>
    /// Ignored while a popup is open, a press is already held or a flip is running; otherwise
    /// records the start point.
    /// </summary>
    public void OnPress()
    {
        if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
        {
            return;
        }

        if (bClicked)
        {
            return;
        }

        if (IsFlipping)
            return;

        bClicked = true;

        MousePosition = Input.mousePosition;
    }

    public void OnRelease()
    {
        if (IsFlipping)
        {
            return;
        }

        if (!bClicked)
            return;

        bClicked = false;

        // A rightward drag goes back a page (L_TO_R), a leftward drag goes forward (R_TO_L). E.g.
        // with MinimumDeltaX 40, a drag of -55 on page 1 of 3 sets R_TO_L.
        float deltaX = Input.mousePosition.x - MousePosition.x;

        // Set first and cleared again for a too-short drag or one past the first or last page, so
        // LateUpdate only sees it true with a valid Dir.
        IsFlipping = true;

        if (deltaX >= MinimumDeltaX)
        {
            if (PageNum != 0)
                Dir = PAGE_FLIP_DIRECTION.L_TO_R;
            else
                IsFlipping = false;
        }
        else if (deltaX <= -MinimumDeltaX)
        {
            if (PageNum != (Maps.Length - 1))
                Dir = PAGE_FLIP_DIRECTION.R_TO_L;
            else
                IsFlipping = false;
        }
        else
        {
            IsFlipping = false;
        }
    }

    /// <summary>
    /// Turns the IsFlipping flag into a single coroutine; the FlipPage null check stops a second
    /// one while the first runs.
    /// </summary>
    void LateUpdate()
    {
        if (IsFlipping)
        {
            if (FlipPage == null)
                FlipPage = StartCoroutine(PageFlipAnim());
        }
    }

    IEnumerator PageFlipAnim()
    {
        // Forward: the next page is shown, the current page tweens to its R position or jumps to x
        // -720, then is hidden and PageNum increments.
        if (Dir == PAGE_FLIP_DIRECTION.R_TO_L)
        {
            Maps[PageNum + 1].SetActive(true);

            if (Type == PAGE_TYPE.SCNARIO)
            {
                if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
                {
                }
                else if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
                {
                }
            }

            if ((type == PAGE_FLIP_TYPE.FLOW_PAGE_OUT) && (ResetYPosition == true))
            {
                TweenPosition.Begin(Maps[PageNum], FlipSpeed, new Vector3(PagesXPositionR[PageNum], PagesYPosition[PageNum], 0f));
            }
            else if ((type == PAGE_FLIP_TYPE.FLOW_PAGE_OUT) && (ResetYPosition == false))
            {
                Maps[PageNum].transform.localPosition = new Vector3(-720f, Maps[PageNum].transform.localPosition.y, 0f);
            }
            
            // Waiting the tween length means the old page is hidden only after it has moved away.
            yield return new WaitForSeconds(FlipSpeed);

            Maps[PageNum].SetActive(false);
            ++PageNum;
        }
        else if (Dir == PAGE_FLIP_DIRECTION.L_TO_R)
        {
            // Backward: the previous page is shown and tweened to its L position, or placed at x
            // -240 with the current page's y; the current page is then hidden.
            Maps[PageNum - 1].SetActive(true);

            if (Type == PAGE_TYPE.SCNARIO)
            {
                if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
                {
                }
                else if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
                {
                }
            }

            if ((type == PAGE_FLIP_TYPE.FLOW_PAGE_OUT) && (ResetYPosition == true))
            {
                TweenPosition.Begin(Maps[PageNum - 1], FlipSpeed, new Vector3(PagesXPositionL[PageNum - 1], PagesYPosition[PageNum - 1], 0f));
            }
            else if ((type == PAGE_FLIP_TYPE.FLOW_PAGE_OUT) && (ResetYPosition == false))
            {
                Maps[PageNum - 1].transform.localPosition = new Vector3(-240f, Maps[PageNum].transform.localPosition.y, 0f);
            }

            yield return new WaitForSeconds(FlipSpeed);

            Maps[PageNum].SetActive(false);
            --PageNum;
        }

        // Clearing these after PageNum has changed reopens input and lets LateUpdate start the
        // next flip.
        Dir = PAGE_FLIP_DIRECTION.NONE;
        IsFlipping = false;
        FlipPage = null;

        if (Type == PAGE_TYPE.SCNARIO && PageMarker != null)
        {
            PageMarker.transform.localPosition = new Vector3((-60 + (PageNum * 40)), -278, 0);
        }

        SetPageSlot(PageNum);
        yield return new WaitForEndOfFrame();
        yield return null;
    }
}
