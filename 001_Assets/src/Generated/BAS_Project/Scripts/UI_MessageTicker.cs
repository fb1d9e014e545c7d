using UnityEngine;

//========================================================
//
// 티커 : the top bar's message ticker (UI_CharacInfo.messageObj, which UI_CharacInfo
// switches on in the command centre once C_NOTI_GET_MSG's answer has messages).
// While it is on, its label shows them (NetServiceMgr.noticeAllMsg).
//
//========================================================
public class UI_MessageTicker : MonoBehaviour
{
	void Update()
	{
		GetComponent<UILabel>().text = MonoSingleton<NetServiceMgr>.instance.noticeAllMsg;
	}
}
