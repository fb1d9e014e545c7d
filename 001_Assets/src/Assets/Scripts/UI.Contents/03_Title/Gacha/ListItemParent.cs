/*
 * Base list row: SetIndex stores the row index, then Init runs InitObject before InitContents,
 * which subclasses override.
 */
using UnityEngine;

public class ListItemParent : MonoBehaviour {

	protected int indexItem;

	public void SetIndex(int val)
	{
		indexItem = val;
		this.Init();
	}
	
	public virtual void Init()
	{
		InitObject();
		InitContents();
	}
	
	public virtual void InitObject()
	{
		
	}
	
	public virtual void InitContents()
	{
		
	}
	
	public virtual void OnClick()
	{
		
	}
}
