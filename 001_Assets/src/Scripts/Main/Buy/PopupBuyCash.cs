/*
 * Shows six in-app purchase packs from SysDataMgr.IAPGoods and starts a purchase for the pack that
 * is tapped. Each BuyCashN handler copies pack N's productId into IAP_ID, records the one-based
 * pack number on FoxMsgSender, and calls OnClickPurchase. OnClickPurchase writes IAP_ID into the
 * listener's selectedProductID and asks NetServiceMgr to send the publish payload. Closing resets
 * the pack number and the active popup.
 */
using UnityEngine;
using System;

public class PopupBuyCash : MonoBehaviour
{
	public UILabel[] itemLbl;
	public UILabel[] bonusLbl;
	public UILabel[] priceLbl;

	public string IAP_ID;
	
	void Start ()
	{
		// The count is fixed at six, so itemLbl, bonusLbl, priceLbl and IAPGoods each need at
		// least six entries. The item label shows appCash, the bonus label shows gameCash with a
		// leading plus, and the price label gets a yen prefix.
		for (int i=0 ; i < 6; i++)
		{
			itemLbl[i].text = "ダイヤ" + SysDataMgr.instance.IAPGoods[i].appCash + "個";
			bonusLbl[i].text = "+" + SysDataMgr.instance.IAPGoods[i].gameCash.ToString();
			priceLbl[i].text = "￥ " + SysDataMgr.instance.IAPGoods[i].price;
		}
	}

	void OnClickPurchase()
	{
		Debug.Log("OnClickPurchase:"+SysDataMgr.instance.GoogleIAPListenerObj.selectedProductID);

		// If selectedProductID compares greater than the empty string, a product is already
		// selected and the tap is ignored; only an empty selection lets the new IAP_ID through.
		if (SysDataMgr.instance.GoogleIAPListenerObj.selectedProductID.CompareTo("") == 1) {
			return;
		}
		
		SysDataMgr.instance.GoogleIAPListenerObj.selectedProductID = IAP_ID;
		
		NetServiceMgr.instance.SendPayload_Publish();
	}

	public void BuyCash1()
	{
		// The pack index into IAPGoods is zero-based, but IAP_Product_Num is one-based: BuyCash1
		// uses IAPGoods[0] and records 1, and BuyCash6 uses IAPGoods[5] and records 6.
		int iapNum = 0;
		IAP_ID = SysDataMgr.instance.IAPGoods[iapNum].productId;
		
		// Fox : Send Message (목적 : 상품 번호 체크용)
		FoxMsgSender.instance.IAP_Product_Num = 1;
		
		// The pack number is logged as a warning only when the server target is not the enum's
		// default value.
		if (SysDataMgr.instance.Get_Server_target != default(SERVER_TARGET)) {
			Debug.LogWarning("FOX - IAP_Product_Num = " + FoxMsgSender.instance.IAP_Product_Num);
		}
		
		OnClickPurchase();
	}
	
	public void BuyCash2()
	{
		int iapNum = 1;
		IAP_ID = SysDataMgr.instance.IAPGoods[iapNum].productId;
		
		// Fox : Send Message (목적 : 상품 번호 체크용)
		FoxMsgSender.instance.IAP_Product_Num = 2;
		
		if (SysDataMgr.instance.Get_Server_target != default(SERVER_TARGET)) {
			Debug.LogWarning("FOX - IAP_Product_Num = " + FoxMsgSender.instance.IAP_Product_Num);
		}        
		
		OnClickPurchase();
	}
	
	public void BuyCash3()
	{
		int iapNum = 2;
		IAP_ID = SysDataMgr.instance.IAPGoods[iapNum].productId;
		
		// Fox : Send Message (목적 : 상품 번호 체크용)
		FoxMsgSender.instance.IAP_Product_Num = 3;
		
		if (SysDataMgr.instance.Get_Server_target != default(SERVER_TARGET)) {
			Debug.LogWarning("FOX - IAP_Product_Num = " + FoxMsgSender.instance.IAP_Product_Num);
		}
		
		OnClickPurchase();
	}
	
	public void BuyCash4()
	{
		int iapNum = 3;
		IAP_ID = SysDataMgr.instance.IAPGoods[iapNum].productId;
		
		// Fox : Send Message (목적 : 상품 번호 체크용)
		FoxMsgSender.instance.IAP_Product_Num = 4;
		
		if (SysDataMgr.instance.Get_Server_target != default(SERVER_TARGET)) {
			Debug.LogWarning("FOX - IAP_Product_Num = " + FoxMsgSender.instance.IAP_Product_Num);
		}
		
		OnClickPurchase();
	}
	
	public void BuyCash5()
	{
		int iapNum = 4;
		IAP_ID = SysDataMgr.instance.IAPGoods[iapNum].productId;
		
		// Fox : Send Message (목적 : 상품 번호 체크용)
		FoxMsgSender.instance.IAP_Product_Num = 5;
		
		if (SysDataMgr.instance.Get_Server_target != default(SERVER_TARGET)) {
			Debug.LogWarning("FOX - IAP_Product_Num = " + FoxMsgSender.instance.IAP_Product_Num);
		}
		
		OnClickPurchase();
	}
	
	public void BuyCash6()
	{
		int iapNum = 5;
		IAP_ID = SysDataMgr.instance.IAPGoods[iapNum].productId;
		
		// Fox : Send Message (목적 : 상품 번호 체크용)
		FoxMsgSender.instance.IAP_Product_Num = 6;
		
		if (SysDataMgr.instance.Get_Server_target != default(SERVER_TARGET)) {
			Debug.LogWarning("FOX - IAP_Product_Num = " + FoxMsgSender.instance.IAP_Product_Num);
		}
		
		OnClickPurchase();
	}

	public void OnClickClosed()
	{
		FoxMsgSender.instance.IAP_Product_Num = 0;		//. reset
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
