/*
 * Runs the first-run asset download screen. It shows a title image, and once the player starts, it
 * downloads card, character prefab, resource and optionally voice bundles one stage at a time.
 * Each Start*BundlesDownload call resets the progress bar and launches a ResourceManager
 * coroutine. LateUpdate copies ResourceManager.Get.progressBundleDown into the bar and label; when
 * the bar is full, it saves that stage's check in SysDataMgr and picks the next stage.
 * GoTitleScene ends the chain, and the scene change happens in LateUpdate once NetServiceMgr
 * raises both regCallFunc flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QualaNor;
using QualaNor.TemplatePattern;

public class InitDownLoad : MonoBehaviour
{
	/// <summary>
	/// Seconds between swaps of the loading image and tip text in LateUpdate.
	/// </summary>
	private const float tipLabelChangeTime = 8.0f;
	public const string TitleTextureBundleName = "TitleImage.assetBundle";
	public const string LoadingImageBundleName = "LoadingImages.assetBundle";
	public Camera thisCam;
	public AudioClip titleBgmClip;
	public GameObject voicePopupObj;
	public GameObject downFailObj;
	public UISprite bundleProgSpr;
	public UILabel bundleProgLbl;
	public UILabel tipLbl;
	public GameObject titlePanel;
	public GameObject backDownRoot;
	public UILabel touchLbl;

	[SerializeField]
	private UITexture titleTexture;
	/// <summary>
	/// Replaced in Start's download callback; LateUpdate reads it only after
	/// isFinishLoadingImageDownload is set.
	/// </summary>
	public Texture2D[] comicTexture;
	[SerializeField]
	private UITexture loadTexture;
    
	/// <summary>
	/// Stage flags tested by LateUpdate in an else-if chain, voice first; each completion branch
	/// clears its own flag before setting the next stage's.
	/// </summary>
	private bool isVoiceDownloading;
	private bool isCardDownloading;
	private bool isCharacDownloading;
	private bool isResourceDownLoading;
    private bool isFinishLoadingImageDownload;

    private float fTime;
    private int rotateIndex;
    /// <summary>
    /// Set to 1 and written out by SaveCheckDown; LoadCheckDown reads it back.
    /// </summary>
    private byte checkDown;
    /// <summary>
    /// Label prefix for the running stage, shown before the percentage.
    /// </summary>
    private string mCheckStr;
    private string mVoiceDownStr = "キャラクター音声を含むファイルをダウンロード中 ";
	private string mCardDownStr = "戦姫イラストダウンロード中 ";
	private string mCharacDownStr = "戦姫データダウンロード中 ";
	private string ResourcesDownloadStr = "リソースデータダウンロード中 ";
	

	IEnumerator Start () 
	{
		checkDown = 0;
		CameraMgr.UpdateResolution (thisCam);
		isVoiceDownloading = false;
		isCardDownloading = false;
		isCharacDownloading = false;
		isResourceDownLoading = false;
		NGUITools.PlaySound(titleBgmClip, 0.5f, true);
        // Runs in the background while the title bundle below is awaited. The callback keeps only
        // names containing "loading" and loads one numbered image per match: with three matches,
        // loading01.png to loading03.png, the first becoming the visible image.
        DownloadManager.Instance.WaitDownload(LoadingImageBundleName, data => {
            var lodingImgNames = data.includs.Where(d => d.Contains("loading")).ToArray();
            comicTexture = new Texture2D[lodingImgNames.Length];
            for (int i = 0; i < comicTexture.Length; i++)
            {
                comicTexture[i] = ResourceManager.Get.LoadFromBundle<Texture2D>(LoadingImageBundleName, string.Format("loading{0:D2}.png", i + 1));
            }
			// First() needs at least one matching entry.
			loadTexture.mainTexture = comicTexture.First();

            isFinishLoadingImageDownload = true;
        });

		// The title bundle must be fully downloaded before TitleImage.png is read from it.
		yield return StartCoroutine (loadTitleTexture ());

		titleTexuteSetting ();
	}

	IEnumerator loadTitleTexture()
	{
		yield return DownloadManager.Instance.WaitDownload (TitleTextureBundleName);
	}

	private void titleTexuteSetting()
	{
		ResourceManager rm = ResourceManager.Get;
		titleTexture.mainTexture = rm.LoadFromBundle<Texture2D>(TitleTextureBundleName, "TitleImage.png");
	}
	
	/// <summary>
	/// Stores a single byte, 1, in warn10.dat.
	/// </summary>
	private void SaveCheckDown()
	{
		byte[] outBytes = new byte[1];
		int offset = 0;
		checkDown = 1;
		Utils.SetByte(outBytes, ref offset, checkDown);
		NGUITools.Save("warn10.dat", outBytes);
	}
	
	/// <summary>
	/// Leaves checkDown as it is when warn10.dat cannot be loaded.
	/// </summary>
	private void LoadCheckDown()
	{
		byte[] outBytes;
		int offset = 0;
		
		outBytes = NGUITools.Load ("warn10.dat");
		
		if(outBytes == null){
			return;
		}
		checkDown = Utils.GetByte(outBytes, ref offset);
	}
	
	//===========================================================================================================
	public void StartDownLoad()
	{
		// Switches from the title panel to the download view, records the download marker, then
		// picks the first stage.
		titlePanel.SetActive(false);
		backDownRoot.SetActive(true);
		SaveCheckDown();
		StartAssetBundleDonwload();
		
		rotateIndex = 0;
		bundleProgLbl.text = null;
		// Random first tip; LateUpdate replaces it every tipLabelChangeTime seconds.
		tipLbl.text = MonoSingleton<MasterManager>.instance.GameTips[NGUITools.RandomRange(0,
		                                                                                  MonoSingleton<MasterManager>.instance.GameTips.Length - 1)];
	}
	
	/// <summary>
	/// activePatch forces the card stage. Otherwise the first of card, character prefab and
	/// resource whose check is still 0 starts. Voice is not started here but offered through
	/// voicePopupObj, and with nothing pending the chain ends at once.
	/// </summary>
	public void StartAssetBundleDonwload()
	{
		if( MonoSingleton<SysDataMgr>.instance.activePatch == true )
		{
			StartCardBundlesDownload();
			mCheckStr = mCardDownStr;
			isCardDownloading = true;
		}
		else if(MonoSingleton<SysDataMgr>.instance.checkCard == 0)
		{
			StartCardBundlesDownload();
			mCheckStr = mCardDownStr;
			isCardDownloading = true;
		}
		else if(MonoSingleton<SysDataMgr>.instance.checkCharacPrefab == 0)
		{
			StartCharacPrefabBundlesDownload();
			mCheckStr = mCharacDownStr;
			isCharacDownloading = true;
		}
		else if(MonoSingleton<SysDataMgr>.instance.checkResourceAssetBundle == 0)
		{
			StartResourcesBundlesDownload();
			mCheckStr = mCharacDownStr;
			isResourceDownLoading = true;
		}
		else if(MonoSingleton<SysDataMgr>.instance.checkVoice == 0)
		{
			voicePopupObj.SetActive(true);
		}
		else
		{
			GoTitleScene ();
		}
	}
	
	/// <summary>
	/// Accept button of the voice popup; also called directly after the resource stage when
	/// activePatch is set and completeVoice is not 0.
	/// </summary>
	public void OnClickDownload()
	{
		ReadyVoiceBundles();
		voicePopupObj.SetActive(false);
	}

	/// <summary>
	/// Clearing downloadFailed lets LateUpdate resume stage handling on the next frame.
	/// </summary>
	public void OnClickFailed()
	{
		downFailObj.SetActive(false);
		DownloadManager.Instance.downloadFailed = false;
	}
	
	/// <summary>
	/// Decline button of the voice popup: records the voice check and ends the chain without
	/// downloading voice.
	/// </summary>
	public void OnClickBack()
	{
		MonoSingleton<SysDataMgr>.instance.SaveVoiceCheck();
		GoTitleScene ();
		voicePopupObj.SetActive(false);
	}
	
	public void ReadyVoiceBundles()
	{
		StartVoiceBundlesDownload();
		mCheckStr = mVoiceDownStr;
		isVoiceDownloading = true;
	}

	private void StartVoiceBundlesDownload()
	{
		ResourceManager.Get.UnloadCharacAssetBundles();
		// Each stage start resets fillAmount to 0 so LateUpdate's below-1 test treats the new
		// stage as running.
		bundleProgSpr.fillAmount = 0.0f;
		StartCoroutine(ResourceManager.Get.DownloadVoiceAssetBundles(null));
	}

	private void StartCardBundlesDownload()
	{
		bundleProgSpr.fillAmount = 0.0f;
		StartCoroutine(ResourceManager.Get.DownloadCardAssetBundles(null));
	}
	
	private void StartCharacPrefabBundlesDownload()
	{
		// Card bundles are released before the character stage starts.
		ResourceManager.Get.UnloadCardAssetBundles();
		bundleProgSpr.fillAmount = 0.0f;
		StartCoroutine(ResourceManager.Get.DownloadCharacPrefabAssetBundles(null));
	}

	private void StartResourcesBundlesDownload()
	{
		ResourceManager.Get.UnloadResourceAssetBundles();
		bundleProgSpr.fillAmount = 0.0f;
		StartCoroutine(ResourceManager.Get.DownloadResourceAssetBundles(null));
	}

	void LateUpdate()
	{
		float bundleProgInt = 0.0f;

		// While a download has failed, the popup stays up and the rest of this method is skipped,
		// so stage progress freezes until OnClickFailed.
		if (DownloadManager.Instance.downloadFailed)
		{
			if(!downFailObj.activeSelf) downFailObj.SetActive(true);
			return;
		}
		else
		{
			if(downFailObj.activeSelf) downFailObj.SetActive(false);
		}

		// Both registration flags together trigger the move to the title scene; resetting them and
		// regDownloadMgr keeps this from repeating.
		if( MonoSingleton<NetServiceMgr>.instance.regCallFunc && MonoSingleton<NetServiceMgr>.instance.regCallFunc2)
		{
			Application.LoadLevel("2.Title");
			MonoSingleton<NetServiceMgr>.instance.regCallFunc = false;
			MonoSingleton<NetServiceMgr>.instance.regCallFunc2 = false;
			DownloadManager.Instance.regDownloadMgr = false;
			return;
		}

		// Rotates only after comicTexture was filled; with three images rotateIndex runs 0, 1, 2,
		// 0.
		if (backDownRoot.activeSelf && isFinishLoadingImageDownload)
		{
			fTime += Time.deltaTime;
			if (fTime >= tipLabelChangeTime)
			{
				rotateIndex += 1;
				if(rotateIndex > comicTexture.Length-1) rotateIndex = 0;
				loadTexture.mainTexture = comicTexture [rotateIndex];
				tipLbl.text = MonoSingleton<MasterManager>.instance.GameTips[NGUITools.RandomRange(0, MonoSingleton<MasterManager>.instance.GameTips.Length - 1)];
				fTime = 0.0f;
			}
		}

		if(isVoiceDownloading)
		{
			// fillAmount copies progressBundleDown, so completion is seen one frame after progress
			// reaches 1. The percent truncates: 0.427 shows as 42.
			if(bundleProgSpr.fillAmount < 1.0f)
			{
				bundleProgInt = (int)(ResourceManager.Get.progressBundleDown * 100);
				bundleProgLbl.text = mCheckStr + string.Empty + bundleProgInt + "%";
                bundleProgSpr.fillAmount = ResourceManager.Get.progressBundleDown;

			}
			else
			{
                if (MonoSingleton<SysDataMgr>.instance.Get_Server_target !=SERVER_TARGET.IP_Release)
					Debug.Log("InitDownload LateUpdate isVoiceDownloading:" + isVoiceDownloading);
				// Saves both the check and the complete markers for voice before leaving.
				MonoSingleton<SysDataMgr>.instance.SaveVoiceCheck();
				MonoSingleton<SysDataMgr>.instance.SaveVoiceComplete();
				isVoiceDownloading = false;
				GoTitleScene ();
			}
		}
		else if(isCardDownloading)
		{
			if(bundleProgSpr.fillAmount < 1.0f)
			{
				bundleProgInt = (int)(ResourceManager.Get.progressBundleDown * 100);
				bundleProgLbl.text = mCheckStr + string.Empty + bundleProgInt + "%";
                bundleProgSpr.fillAmount = ResourceManager.Get.progressBundleDown;
            }
			else
			{
				// Marks cards done, then applies the same next-stage rules as
				// StartAssetBundleDonwload without the card test.
				MonoSingleton<SysDataMgr>.instance.SaveCardCheck();
				isCardDownloading = false;
				
				if( MonoSingleton<SysDataMgr>.instance.activePatch == true )
				{
					StartCharacPrefabBundlesDownload();
					mCheckStr = mCharacDownStr;
					isCharacDownloading = true;
				}
				else if(MonoSingleton<SysDataMgr>.instance.checkCharacPrefab == 0)
				{
					StartCharacPrefabBundlesDownload();
					mCheckStr = mCharacDownStr;
					isCharacDownloading = true;
				}
				else if(MonoSingleton<SysDataMgr>.instance.checkResourceAssetBundle == 0)
				{
					StartResourcesBundlesDownload();
					mCheckStr = mCharacDownStr;
					isResourceDownLoading = true;
				}
				else if(MonoSingleton<SysDataMgr>.instance.checkVoice == 0)
				{
					voicePopupObj.SetActive(true);
				}
				else
				{
					GoTitleScene ();
				}
			}
		}
		else if(isCharacDownloading)
		{
			if(bundleProgSpr.fillAmount < 1.0f)
			{
				bundleProgInt = (int)(ResourceManager.Get.progressBundleDown * 100);
				bundleProgLbl.text = mCheckStr + string.Empty + bundleProgInt + "%";
                bundleProgSpr.fillAmount = ResourceManager.Get.progressBundleDown;
            }
			else
			{
				MonoSingleton<SysDataMgr>.instance.SaveCharacPrefabCheck();
				isCharacDownloading = false;
				
				if( MonoSingleton<SysDataMgr>.instance.activePatch == true )
				{
					StartResourcesBundlesDownload();
					mCheckStr = mCharacDownStr;
					isResourceDownLoading = true;
				}
				else if(MonoSingleton<SysDataMgr>.instance.checkResourceAssetBundle == 0)
				{
					StartResourcesBundlesDownload();
					mCheckStr = mCharacDownStr;
					isResourceDownLoading = true;
				}
				else if(MonoSingleton<SysDataMgr>.instance.checkVoice == 0)
				{
					voicePopupObj.SetActive(true);
				}
				else
				{
					GoTitleScene ();
				}
			}
		}
		else if(isResourceDownLoading)
		{
			if(bundleProgSpr.fillAmount < 1.0f)
			{
				bundleProgInt = (int)(ResourceManager.Get.progressBundleDown * 100);
				bundleProgLbl.text = mCheckStr + string.Empty + bundleProgInt + "%";
                bundleProgSpr.fillAmount = ResourceManager.Get.progressBundleDown;
            }
			else
			{
				MonoSingleton<SysDataMgr>.instance.SaveResourceAssetBundleCheck();
				isResourceDownLoading = false;

				// Under activePatch, voice downloads again without the popup only when
				// completeVoice is not 0; otherwise the chain ends.
				if( MonoSingleton<SysDataMgr>.instance.activePatch == true )
				{
					if(MonoSingleton<SysDataMgr>.instance.completeVoice == 0)
						GoTitleScene ();
					else
						OnClickDownload();
				}
				else if(MonoSingleton<SysDataMgr>.instance.checkVoice == 0)
				{
					voicePopupObj.SetActive(true);
				}
				else
				{
					GoTitleScene ();
				}					
			}
		}
	}

	/// <summary>
	/// Stops DownloadManager work, frees voice bundles, loads the card list and connects; the scene
	/// change waits for LateUpdate's regCallFunc check.
	/// </summary>
	private void GoTitleScene ()
	{
		DownloadManager.Instance.StopAll();
		// 완료 후 언로드
		ResourceManager.Get.UnloadVoiceAssetBundles();

		MonoSingleton<NetServiceMgr>.instance.LoadCardInfoList();
		MonoSingleton<NetServiceMgr>.instance.NetConnect();
	}
}
