/*
 * Builds a guild mark sprite name from IndexMarkNum padded to three digits. Clicks are reported to
 * the PopupSelectGuildMark component two levels up.
 */
using UnityEngine;

public class GuildMarkItem : MonoBehaviour 
{
	public int IndexMarkNum;
	public UISprite MarkSprite;
	public GameObject Focused;
	
	void Start()
	{
		string _prefix = "guildicon_";
		
		// 7 gives guildicon_007, 42 gives guildicon_042, and 100 or more gets no padding.
		int _hund = IndexMarkNum / 10;
	
		if(_hund == 0)
		{
			_prefix = _prefix + "00";
		}
		else if(_hund > 0 && _hund < 10)
		{
			_prefix = _prefix + "0";
		}
		
		MarkSprite.spriteName = _prefix + IndexMarkNum.ToString();
		
		// The focus sprite draws above the mark and stays hidden until selected.
		Focused.GetComponent<UISprite>().depth = MarkSprite.depth+1;
		Focused.SetActive(false);
	}
	public void OnClickedThis()
	{
		// Requires PopupSelectGuildMark on the grandparent object.
		this.transform.parent.parent.gameObject.GetComponent<PopupSelectGuildMark>().ClickedIndex = this.IndexMarkNum;
		this.transform.parent.parent.gameObject.GetComponent<PopupSelectGuildMark>().SetFocusMark(Focused);
	}
}
