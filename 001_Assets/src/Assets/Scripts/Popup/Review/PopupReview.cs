using UnityEngine;
using System.Collections;

public class PopupReview : MonoBehaviour
{
	public AudioClip sourceYes;
	public AudioClip sourceNo;

	// Use this for initialization
	void Start ()
	{
	
	}
	public void OnClickYes()
	{
		StartCoroutine(ClickYes());
	}

	IEnumerator ClickYes()
	{

		//app review request
		MonoSingleton<NetServiceMgr>.instance.SendReviewHistory(MonoSingleton<NetServiceMgr>.instance.reviewHistoryType, 100);
		MonoSingleton<NetServiceMgr>.instance.reviewHistory.Add( MonoSingleton<NetServiceMgr>.instance.reviewHistoryType );
		
		yield return null;
#if UNITY_IOS
		Application.OpenURL("itms-apps://itunes.apple.com/app/idAPP_STORE_ID");
#elif UNITY_ANDROID
		Application.OpenURL("market://details?id=com.example.app");
#endif
		
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		NGUITools.PlaySound(sourceYes);
	}
	public void OnClickNo()
	{
		//app review request
		MonoSingleton<NetServiceMgr>.instance.SendReviewHistory(MonoSingleton<NetServiceMgr>.instance.reviewHistoryType, 0);
		MonoSingleton<NetServiceMgr>.instance.reviewHistory.Add( MonoSingleton<NetServiceMgr>.instance.reviewHistoryType );
		
		NGUITools.PlaySound(sourceNo);

		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_REVIEW, POPUP_TYPE.OK, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}
}
