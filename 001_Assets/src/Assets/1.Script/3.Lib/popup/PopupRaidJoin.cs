/*
 * Raid-join prompt that shows the current raid boss card and plays its voice line. Start clears
 * the info label and runs a coroutine that waits for the boss asset bundle, named from
 * NetServiceMgr.allBattleBossID. The coroutine then places the card texture using SysDataMgr
 * card-position data. Join unloads bundles and unused assets, records the battle scene name, then
 * loads the main menu scene. Close only plays a sound and clears the popup.
 */
using UnityEngine;
using System.Collections;
using QualaNor;
using QualaNor.TemplatePattern;

public class PopupRaidJoin : MonoBehaviour
{
	public UITexture bossTex;
	public UILabel infLbl;
	public AudioClip clipYes;
	public AudioClip clipNo;
	
	void Start ()
	{
		infLbl.text = string.Empty;
		StartCoroutine( RaidBossSetTexture() );
	}
	
	IEnumerator RaidBossSetTexture()
	{
		string mBundleName = MonoSingleton<NetServiceMgr>.instance.allBattleBossID + ".assetBundle";
		// The texture lookup must wait until this download coroutine finishes.
		yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
		
		// The bundle name keeps the raw boss ID, while the texture file name inside it uses the ID
		// after TmpChangeID.
		SetCardTextureFromBundle( bossTex, mBundleName, MonoSingleton<NetServiceMgr>.instance.allBattleBossID.ToString() );
		MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<NetServiceMgr>.instance.allBattleBossID.ToString(), "015");
	}
	
	/// <summary>
	/// An ID of "0" leaves the texture untouched. Otherwise, a mapped ID such as 1234 loads
	/// "1234_1.png" and takes the width, height and local position from cardPosData at that card's
	/// index.
	/// </summary>
	void SetCardTextureFromBundle(UITexture mTexture, string mBundleName, string mCardID) 
	{
		if (mCardID == "0")
			return;
		
		mCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID(System.Convert.ToInt32(mCardID)).ToString();
		
		int idx = MonoSingleton<SysDataMgr>.instance.GetCardMakeDataIndex(mCardID);
		
		
		string mFile = null;
		mFile = mCardID + "_1.png";
		
		
		float w = MonoSingleton<SysDataMgr>.instance.cardPosData[idx].W;
		float h = MonoSingleton<SysDataMgr>.instance.cardPosData[idx].H;
		int x = MonoSingleton<SysDataMgr>.instance.cardPosData[idx].X;
		int y = MonoSingleton<SysDataMgr>.instance.cardPosData[idx].Y;
		


		mTexture.mainTexture = MonoBehaviourSingleton<ResourceManager>.Get.LoadFromBundle<Texture2D>(mBundleName, mFile, false);
		// Width and height are truncated from float to int.
		mTexture.width = (int)w;
		mTexture.height = (int)h;
		mTexture.transform.localPosition = new Vector3((float)x, (float)y, 0f);
    }
	
	
	public void OnClickJoin()
	{
		MonoBehaviourSingleton<ResourceManager>.Get.UnloadAllAssetBundles();
		NGUITools.PlaySound(clipYes);
		Resources.UnloadUnusedAssets();
		// The battle scene name is stored before the main menu scene is loaded.
		MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "6.GameScene2";
		MonoSingleton<SysDataMgr>.instance.LoadLevel("3.MainMenu");
	}
	
	public void OnClickClose()
	{
		NGUITools.PlaySound(clipNo);
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
