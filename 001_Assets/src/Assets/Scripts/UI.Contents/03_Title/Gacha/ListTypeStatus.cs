/*
 * Stores a ListType value on a GameObject behind a getter and setter.
 */
using UnityEngine;

public class ListTypeStatus : MonoBehaviour {
	
	public ListType mListStatus;

	public ListType GetListStatus()
	{
		return mListStatus;
	}
	
	public void SetListStatus(ListType val)
	{
		mListStatus = val;
	}
}
