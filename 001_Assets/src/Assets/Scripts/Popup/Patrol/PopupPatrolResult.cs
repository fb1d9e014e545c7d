/*
 * Shows the rewards of a finished patrol from NetServiceMgr.discoverEndRw, packing the non-empty
 * entries into the first icon slots. It also picks one of two success sprites from discoverRwIdx.
 */
using UnityEngine;

public class PopupPatrolResult : MonoBehaviour
{
	public  UISprite[] IconSprites;
	public  UILabel[]  countLbl;
	
	public  UISprite SuccHSpr;
	public  UISprite SuccNSpr;
	#region ToolTip
	public GameObject ToolTip;
	public UILabel ToolTipLabel;
	#endregion
	// Use this for initialization
	void Start () 
	{
		int i;
		int uID=0;
		// Entries with type 0 are skipped and the rest move up: if only entries 1 and 3 are set,
		// they fill slots 0 and 1.
		for(i=0; i<5; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.discoverEndRw[i].type != 0)
			{
				IconSprites[uID].gameObject.SetActive(true);
				MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(IconSprites[uID], MonoSingleton<NetServiceMgr>.instance.discoverEndRw[i].type, MonoSingleton<NetServiceMgr>.instance.discoverEndRw[i].item);
			
				if(MonoSingleton<NetServiceMgr>.instance.discoverEndRw[i].item == 600001 || MonoSingleton<NetServiceMgr>.instance.discoverEndRw[i].item == 600003)
				{
					countLbl[uID].gameObject.SetActive(true);
					countLbl[uID].text = MonoSingleton<NetServiceMgr>.instance.discoverEndRw[i].cnt.ToString();
				}
				uID++;
			}
		}
		// Slots left after the last reward are hidden.
		for(i=uID; i<5; i++)
		{
			IconSprites[i].gameObject.SetActive(false);
		}
		
		// An index of 10 or less shows the N sprite; 11 or more shows the H sprite.
		if(MonoSingleton<NetServiceMgr>.instance.discoverRwIdx <= 10)
		{
			SuccNSpr.gameObject.SetActive(true);
			SuccHSpr.gameObject.SetActive(false);
		}
		else
		{
			SuccNSpr.gameObject.SetActive(false);
			SuccHSpr.gameObject.SetActive(true);	
		}
	}
	
	public void ClickClose()
	{
		// Clearing discoverEndRw means Start must not run again until it is refilled.
		MonoSingleton<NetServiceMgr>.instance.discoverEndRw = null;
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
#region Item Info hover func
	public void showItemInfo(UISprite go)
	{
		int itemid = int.Parse(go.spriteName);
	
		ToolTip.SetActive(true);
	
		// Ids below 200000 get no tooltip here; it is hidden and nothing else opens.
		if(itemid < 200000)
		{
			ToolTip.SetActive(false);
			return;	
		}
		else
		{
			itemid = int.Parse(go.spriteName);
			ToolTipLabel.text = MonoSingleton<SysDataMgr>.instance.GetItemName(itemid) + "\n" + MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(itemid);
		}
	}
	
	public void CloseToolTip()
	{
		ToolTip.SetActive(false);
	}
#endregion
}
