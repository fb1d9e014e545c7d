/*
 * On Start, fits its camera to the screen through CameraMgr and hands the card list panel, scroll
 * bar and scroll background to MainMenuManager.
 */
using UnityEngine;

public class UI_CardMgr : MonoBehaviour
{
    public Camera thisCam;
    public GameObject listPanel;
    public GameObject scrollBar;
    public GameObject scrollBg;

    private void Start()
    {
        CameraMgr.UpdateResolution(thisCam);
        MonoSingleton<MainMenuManager>.instance.uiCardMgr = listPanel;
        MonoSingleton<MainMenuManager>.instance.uiCardScroll = scrollBar;
        MonoSingleton<MainMenuManager>.instance.uiCardScrollBg = scrollBg;
    }
}
