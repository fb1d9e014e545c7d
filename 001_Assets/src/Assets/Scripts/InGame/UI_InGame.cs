/*
 * Watches BattleMgr's progress-message code on every LateUpdate and turns each nonzero code into a
 * one-shot UI effect, clearing the code back to 0 so it fires only once. Code 1 plays the start
 * banner and 9 the win effect. The other codes slide a text label in from the right, hold it, then
 * slide it out to the left. HP labels are refreshed every frame unless UI_Manager reports a
 * character change in progress. Most timings are divided by BattleMgr.SPEED, so at SPEED 2 the 1.5
 * s message hold becomes 0.75 s.
 */
using UnityEngine;
using System.Collections;

public class UI_InGame : MonoBehaviour
{
	
	public GameObject startSprObj; //START画像
	public GameObject[] battleWinObj; //バトル勝利
	
	public UILabel[] chHpBarLbl; //HPLabel
	public UILabel[] chSpBarLbl; //SPLabel
	
	public UILabel gameProgLbl; //ゲーム進行用Label
	public UILabel gameProgLbl2; //ゲーム進行用Label２
	
	
	/// <summary>
	/// Copied from gameProgMessage before the message coroutine starts; a value of 4 selects the
	/// second label.
	/// </summary>
	private int msgType;
	private string progMessageTxt;
	/// <summary>
	/// Both message labels slide only along X at this height: from 480 to 0, then to -480.
	/// </summary>
	private int msgTweenPosY = 330; // タグを表示させる位置
	
	public GameObject optBtnObj; //オプションボタン
	public GameObject pauseBtnObj; //ポーズボタン
	
	void Start() {
		msgType = 0;
		progMessageTxt = null;
		
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE) {
			pauseBtnObj.SetActive(false); //防衛線の場合は表示しない
		}
	}
	
	IEnumerator StartGameStart() {
		startSprObj.SetActive(true);
		// The banner starts ten times oversized and bounces down to 0.7 over 0.5 s while fading
		// in. It stays 1 s from the start, then fades out over 0.5 s before being deactivated.
		startSprObj.transform.localScale = new Vector3(10 , 10 , 1);
		TweenScale.Begin(startSprObj , 0.5f , new Vector3(0.7f , 0.7f , 1)).method  = UITweener.Method.BounceIn;
		TweenAlpha.Begin(startSprObj , 0.5f, 1.0f);
		yield return new WaitForSeconds(1);
		TweenAlpha.Begin(startSprObj , 0.5f, 0);
		yield return new WaitForSeconds(0.5f);
		startSprObj.SetActive(false);
	}
	
	IEnumerator StartGameWinEff() {
		battleWinObj[0].SetActive(true);
		battleWinObj[0].transform.localScale = new Vector3(10 , 10 , 1);
		TweenScale.Begin(battleWinObj[0] , 0.5f , new Vector3(0.7f , 0.7f , 1)).method  = UITweener.Method.BounceIn;
		TweenAlpha.Begin(battleWinObj[0] , 0.5f, 1.0f);
		TweenAlpha.Begin(battleWinObj[1] , 0.5f, 0.3f);
		// This wait scales with SPEED, but the tweens above do not. Alpha is then zeroed directly,
		// and battleWinObj[0] is left active.
		yield return new WaitForSeconds(2 / MonoSingleton<BattleMgr>.instance.SPEED);
		battleWinObj[0].GetComponent<UISprite>().alpha = 0;
		battleWinObj[1].GetComponent<UISprite>().alpha = 0;
	}
	
	
	IEnumerator StartViewGameProgMsg() {
		float mWaitTime = 1.5f;
		// Code 4 uses gameProgLbl2 without assigning progMessageTxt to it, so that label shows
		// whatever text it already holds.
		if(msgType == 4) {
			gameProgLbl2.gameObject.transform.localPosition = new Vector3(480 , msgTweenPosY , 0);
			TweenPosition.Begin(gameProgLbl2.gameObject , 0.2f / MonoSingleton<BattleMgr>.instance.SPEED, new Vector3(0, msgTweenPosY, 0));
			yield return new WaitForSeconds(mWaitTime / MonoSingleton<BattleMgr>.instance.SPEED);
			TweenPosition.Begin(gameProgLbl2.gameObject , 0.2f / MonoSingleton<BattleMgr>.instance.SPEED, new Vector3(-480, msgTweenPosY, 0));
		}else {
			gameProgLbl.gameObject.transform.localPosition = new Vector3(480 , msgTweenPosY , 0);
			gameProgLbl.text = progMessageTxt;
			TweenPosition.Begin(gameProgLbl.gameObject , 0.2f / MonoSingleton<BattleMgr>.instance.SPEED, new Vector3(0, msgTweenPosY, 0));
			yield return new WaitForSeconds(mWaitTime / MonoSingleton<BattleMgr>.instance.SPEED);
			TweenPosition.Begin(gameProgLbl.gameObject , 0.2f / MonoSingleton<BattleMgr>.instance.SPEED, new Vector3(-480, msgTweenPosY, 0));
		}
	}
	
	private void SetCharacterHpLabel() {
		for(int i = 0; i < MonoSingleton<BattleMgr>.instance.MEMBER_COUNT ; ++i) {
			// Negative HP is clamped to 0 in BattleMgr's own status data, not only in the label
			// text.
			if(MonoSingleton<BattleMgr>.instance.characStatus[i].hp < 0) {
				MonoSingleton<BattleMgr>.instance.characStatus[i].hp = 0;
			}
			chHpBarLbl[i].text = MonoSingleton<BattleMgr>.instance.characStatus[i].hp + " / " + MonoSingleton<BattleMgr>.instance.characStatus[i].fullHp;
		}
	}
	
	void LateUpdate() {
		
		// While characChangeMove is true, the HP labels keep their last text.
		if(MonoSingleton<UI_Manager>.instance.characChangeMove == false) {
			SetCharacterHpLabel();
		}
		
		if(MonoSingleton<BattleMgr>.instance.gameProgMessage != 0) {
			if(MonoSingleton<BattleMgr>.instance.gameProgMessage == 1) {
				StartCoroutine(StartGameStart());
				MonoSingleton<BattleMgr>.instance.gameProgMessage = 0;
				return;
			}
			
			// Codes 1 and 9 return early, so they never reach the text switch or change msgType.
			if(MonoSingleton<BattleMgr>.instance.gameProgMessage == 9) {
				StartCoroutine(StartGameWinEff());
				MonoSingleton<BattleMgr>.instance.gameProgMessage = 0;
				return;
			}
			
			// A code not listed here leaves progMessageTxt at its previous value, and the slide
			// still runs.
			switch(MonoSingleton<BattleMgr>.instance.gameProgMessage) {
				case 2 : progMessageTxt = "敵兵が現れた！"; break;
				case 3 : progMessageTxt = "敵の増援だ！"; break;
				case 4 : progMessageTxt = "敵部隊撃破！進撃せよ！"; break;
				case 5 : progMessageTxt = "強力な敵反応あり！注意せよ！"; break;
				case 6 : progMessageTxt = "敵将位置確認！直ちに撃破せよ！"; break;
				case 7 : progMessageTxt = MonoSingleton<BattleMgr>.instance.msgCharacName+" 大破！戦線離脱！"; break;
				case 8 : progMessageTxt = "敵影なし！任務完了"; break;
				case 10 : progMessageTxt = MonoSingleton<BattleMgr>.instance.msgCharacName+"がサポートとして参加！"; break;
			}
			msgType = MonoSingleton<BattleMgr>.instance.gameProgMessage;
			MonoSingleton<BattleMgr>.instance.gameProgMessage = 0;
			// StartCoroutine runs the coroutine up to its first yield immediately, so msgType and
			// progMessageTxt are read there before the next message can overwrite them.
			StartCoroutine(StartViewGameProgMsg());
		}
	}
	
}
