/*
 * A guild member list row whose widget fields are declared but whose overrides all do nothing.
 */
using UnityEngine;

public class ListItemGuildMember : ListItemParent {

	private UISprite			sprIcon;
	private UISprite			lblLevel;
	private UILabel				lblName;
	private UILabel				lblPoint;
	private UILabel				lblAuth;

	public override void InitObject () {

	}
	
	public override void InitContents () {
		
	}

	public override void OnClick () {
	
	}
	
}
