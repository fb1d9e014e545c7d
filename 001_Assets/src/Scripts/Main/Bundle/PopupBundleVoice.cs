/*
 * Drives the voice-download popup. Start begins the ResourceManager download coroutine, and
 * LateUpdate copies the download progress into a fill bar and a percent label each frame until the
 * bar is full, then runs the completion steps.
 */
using UnityEngine;
using QualaNor;
using QualaNor.TemplatePattern;

public class PopupBundleVoice : MonoBehaviour
{
	public UISprite bundleProgSpr;
	public UILabel bundleProgLbl;	

	void Start () {
		
		bundleProgSpr.fillAmount = 0.0f;
		
		StartCoroutine(MonoBehaviourSingleton<ResourceManager>.Get.DownloadVoiceAssetBundles(null));
	}
	
	void LateUpdate()
	{
		// Example: progress 0.374 shows "37%", because the cast truncates, and fills 37.4% of the
		// bar; at 1.0 the completion branch runs instead.
		if (bundleProgSpr.fillAmount < 1.0f)
		{
			int prog = (int)(MonoBehaviourSingleton<ResourceManager>.Get.progressBundleDown * 100.0f);
			bundleProgLbl.text = prog + "%";
			
			bundleProgSpr.fillAmount = MonoBehaviourSingleton<ResourceManager>.Get.progressBundleDown;
		}
		else
		{
			MonoSingleton<SysDataMgr>.instance.SaveVoiceComplete();
			
			GameObject menu = GameObject.Find("UI_Option");
			UI_Option obj = menu.GetComponent<UI_Option>();
			obj.VoiceDown_BtnLock();
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		}
	}
}
