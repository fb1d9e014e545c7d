using UnityEngine;

// The joint operations' raid list (MenuPrefab/UI_TeamWork): the raids under way (tab 0), the rewards to receive (1)
// or the raids ended (2), one TeamWorkBattleLog item per raid under listPanel.
public class UI_TeamWork : MonoBehaviour
{
	public GameObject listPanel;
	public GameObject logItemPrefab;

	// Whether the list shows raids without a live boss (rewards, ended raids): its items then hide the boss's HP.
	public bool IsBattleScreen
	{
		get { return MonoSingleton<NetServiceMgr>.instance.allbatListTapNum != 0; }
	}

	private void Start()
	{
		SetList(MonoSingleton<NetServiceMgr>.instance.allbatListTapNum);
	}

	// The tabs: the raids under way, the rewards to receive, the raids ended.
	public void OnClickTab1()
	{
		SetList(0);
	}

	public void OnClickTab2()
	{
		SetList(1);
	}

	public void OnClickTab3()
	{
		SetList(2);
	}

	// Lists the rewards to receive again (after one was received).
	public void SetRewardList()
	{
		SetList(1);
	}

	private void SetList(int tab)
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		net.SetAllBatListTapNum(tab);
		if (listPanel == null)
			return;

		for (int c = listPanel.transform.childCount - 1; c >= 0; c--)
		{
			Transform child = listPanel.transform.GetChild(c);
			child.gameObject.SetActive(false);
			child.parent = null;
			Destroy(child.gameObject);
		}

		int count = tab == 0 ? net.allbatEnableCnt : tab == 1 ? net.allbatRewardCnt : net.allbatEndCnt;
		if (logItemPrefab == null)
			return;
		for (int i = 0; i < count; i++)
		{
			GameObject item = (GameObject)Instantiate(logItemPrefab, listPanel.transform);
			item.name = i.ToString();
			item.SetActive(true);
			TeamWorkBattleLog log = item.GetComponent<TeamWorkBattleLog>();
			if (log != null)
				log.initContents(i);
		}
		UITable table = listPanel.GetComponent<UITable>();
		if (table != null)
			table.Reposition();
	}
}
