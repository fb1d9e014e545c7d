/*
 * After fitting the camera, waits sixty seconds; if NetServiceMgr's regCallFunc2 is still false by
 * then, it sets initConnectFail, which UI_Title reads, and loads the title scene.
 */
using UnityEngine;
using System.Collections;

public class InitConnectUI : MonoBehaviour
{
	public Camera thisCam;
	public UILabel errorLbl;
	
	void Start () 
	{
		CameraMgr.UpdateResolution (thisCam);
		StartCoroutine(CheckInitConnected());
	}
	
	IEnumerator CheckInitConnected()
	{
		yield return new WaitForSeconds(60.0f);
		if (!MonoSingleton<NetServiceMgr>.instance.regCallFunc2) 
		{
			if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.IP_Release)
				Debug.Log ("CheckInitConnected regCallFunc2:" + MonoSingleton<NetServiceMgr>.instance.regCallFunc2);
		
			MonoSingleton<NetServiceMgr>.instance.initConnectFail = true;
			Application.LoadLevel("2.Title");
		}
	}
}
