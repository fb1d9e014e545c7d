/*
 * Fills the post-battle reward screen and answers taps on its reward icons. GetBattleReward reads
 * the battle mode and tutorial phase from SysDataMgr and the server results held by NetServiceMgr.
 * It places icons left to right in getItemSpr through slotPlus, pushes non-card items into the
 * inventory, and collects card rewards in mGetCardID, mGetCardGrade and mGetCardSlot. It ends by
 * sending GET_BATTLEREWARD when it counted cards, or by calling CheckAllBattleMode. The
 * OnPressGetItemInfo handlers read the same result objects again and open either a card detail
 * popup through ViewEnemyIconCardFull or a text panel.
 */
using UnityEngine;
using System;


public partial class BattleMgr : MonoSingleton<BattleMgr>
{
	#region Battle Reward

	// Battle Reward
	void GetBattleReward()
	{
        int idx = GetScenarioAreaIndex();
		int getGoldCnt;
		// Starts true and turns false when the cleared area is behind the player's opened
		// progress, so SetUpdateScenarioOpenIdx is skipped for replays.
		bool doUpdate=true;
		bool getCardReward=false;
		// Experience, gold and the gauge are shown unless the tutorial is running.
		bool getExpReward=true;
		// Index of the next free icon in getItemSpr. It advances only when a reward is shown, so
		// icons pack to the left: if slot1 is 0 and slot2 is 3, item2 goes into getItemSpr[0].
		int slotPlus=0;

		// Card arrays are rebuilt on every call so an earlier battle's cards do not carry over.
		// getCardRewardCnt is the next write index and, at the end, the number of cards counted.
		mGetCardID = new int[6];
		mGetCardGrade = new int[6];
		mGetCardSlot = new int[6];
		getCardRewardCnt = 0;

		// AllBattle 경우
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP || 
		   MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE ||
		   MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
		{
			// PVP, DEFENSE and INVADE fill nothing on this screen and skip the sound further down;
			// control goes straight to CheckAllBattleMode.
			CheckAllBattleMode();
			return;
		}

		// Gold comes from userProperty and is only displayed, not added here.
		getGoldCnt = MonoSingleton<NetServiceMgr>.instance.userProperty.getGold;

		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())getExpReward=false;
		if(getExpReward)
		{
			// Experience text and gauge fill come from values that userProperty and SysDataMgr
			// already hold.
			stageGetExpLbl.text = "経験値 +"+ MonoSingleton<NetServiceMgr>.instance.userProperty.getExp;
			stageGetExpGage.fillAmount = MonoSingleton<SysDataMgr>.instance.userExpGageAmount;

			getGoldLbl.text=System.Convert.ToString(getGoldCnt);
		}
		else
		{
			// In the tutorial, the experience label, its gauge and the gold label are hidden
			// instead of filled.
			stageGetExpLbl.gameObject.SetActive(false);
			stageGetExpGage.gameObject.SetActive(false);
			getGoldLbl.gameObject.SetActive(false);
		}

		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())
		{
			// Phase 67 shows one fixed item icon with type 1 and pushes nothing to the inventory.
			// Its return skips the sound, the card request and CheckAllBattleMode.
			if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_67)
			{
				getItemSpr[0].gameObject.SetActive(true);
				MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[0],1,100117);
				allBattleBossCheck = false;
				return;
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_85)
			{
				// Phase 85 shows three tutorial rewards from tutoRw_ID and pushes each into its
				// tutoRw_Slot with amount 1, then returns early like phase 67. Other tutorial
				// phases only clear allBattleBossCheck and continue.
				getItemSpr[0].gameObject.SetActive(true);
				getItemSpr[1].gameObject.SetActive(true);
				getItemSpr[2].gameObject.SetActive(true);
				MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[0],MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.tutoRw_ID[0]),MonoSingleton<NetServiceMgr>.instance.tutoRw_ID[0]);
				MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.tutoRw_Slot[0],MonoSingleton<NetServiceMgr>.instance.tutoRw_ID[0],1);
				MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[1],MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.tutoRw_ID[1]),MonoSingleton<NetServiceMgr>.instance.tutoRw_ID[1]);
				MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.tutoRw_Slot[1],MonoSingleton<NetServiceMgr>.instance.tutoRw_ID[1],1);
				MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[2],MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.tutoRw_ID[2]),MonoSingleton<NetServiceMgr>.instance.tutoRw_ID[2]);
				MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.tutoRw_Slot[2],MonoSingleton<NetServiceMgr>.instance.tutoRw_ID[2],1);
				return;
			}
			else
				allBattleBossCheck=false;
		}
		// Rewards are handled only when retSceneStage is 1. Any other value reaches the final else
		// return, which shows no icons and makes no sound or request.
		if(MonoSingleton<NetServiceMgr>.instance.retSceneStage == 1)
		{
			// Normal Battle Clear
			if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NORMAL)
			{
				// 개시 지역보다 앞서 클리어 하면 memGard DB Update 할 필요 없음~~!!
				if(MonoSingleton<SysDataMgr>.instance.openSceneChapter > currChapterNum) doUpdate = false;
				else if(MonoSingleton<SysDataMgr>.instance.openSceneStage > currStageNum) doUpdate = false;
				else if(MonoSingleton<SysDataMgr>.instance.openSceneArea > currAreaNum) doUpdate = false;

				// Limit_1-1(일본버전) Start Mission Clear
				else if(MonoSingleton<SysDataMgr>.instance.Get_Server_target == SERVER_TARGET.IP_Release)
				{
					// These checks are links in the same else-if chain as the chapter, stage and
					// area checks. The clear messages are therefore sent only when none of those
					// three lags the opened values. The IP_Release target watches chapter 1 and
					// chapter 3, both at stage 10, area 5.
					if(currChapterNum == 1 &&
					   currStageNum == 10 &&
					   currAreaNum == 5)
					{
						MonoSingleton<FoxMsgSender>.instance.SendMsg_MainStage_1_Clear();
					}

					if(currChapterNum == 3 &&
					   currStageNum == 10 &&
					   currAreaNum == 5)
					{
						MonoSingleton<FoxMsgSender>.instance.SendMsg_MainStage_3_Clear();
					}
				}
				// Limit_1-1(ETC버전) Start Mission Clear
				else
				{
					// Every other server target sends the same two messages at chapter 1, stage 1,
					// areas 3 and 5.
					if(currChapterNum == 1 && currStageNum == 1 && currAreaNum == 3)
					{
						MonoSingleton<FoxMsgSender>.instance.SendMsg_MainStage_1_Clear();
					}
					
					if(currChapterNum == 1 && currStageNum == 1 && currAreaNum == 5)
					{
						MonoSingleton<FoxMsgSender>.instance.SendMsg_MainStage_3_Clear();
					}
				}

				// Progress is advanced only for a first clear at or past the opened point.
				// Example: openSceneChapter 2 with currChapterNum 1 sets doUpdate false and skips
				// this.
				if(doUpdate)
					MonoSingleton<SysDataMgr>.instance.SetUpdateScenarioOpenIdx();

				// Everything below reads resultStage fields, so control stays here until
				// resultStage is non-null. The loop body neither waits nor yields.
				while(true)
				{
					if(MonoSingleton<NetServiceMgr>.instance.resultStage!= null)
						break;
				}
				// Item Update
				if(MonoSingleton<NetServiceMgr>.instance.resultStage.slot1 > 0 ||
				   MonoSingleton<NetServiceMgr>.instance.resultStage.slot1 ==-1)
				{
					// A reward field counts when its slot is positive or exactly -1. A slot of 0
					// or any other negative skips the field and leaves slotPlus unchanged.
					getItemSpr[slotPlus].gameObject.SetActive(true);
					// IDs strictly between 100000 and 200000 are handled as cards. They get icon
					// type 1 and are recorded in the card arrays, and they are not pushed into the
					// inventory.
					if(MonoSingleton<NetServiceMgr>.instance.resultStage.item1 > 100000 && 
					   MonoSingleton<NetServiceMgr>.instance.resultStage.item1 < 200000)
					{
						getCardReward = true;
						mGetCardID[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.item1;
						mGetCardGrade[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.amount1;
						mGetCardSlot[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.slot1;

						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],1,
						                                                     MonoSingleton<NetServiceMgr>.instance.resultStage.item1);
						// The count advances only for a positive slot. A card with slot -1 is
						// written at the current index and overwritten by the next card. For
						// example, slot1 -1 and slot2 5, both cards: entry 0 ends as item2 and the
						// count is 1.
						if(mGetCardSlot[getCardRewardCnt] > 0)getCardRewardCnt++;
					}
					else
					{
						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],
						                                                     MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.resultStage.item1),
						                                                     MonoSingleton<NetServiceMgr>.instance.resultStage.item1);

						// Non-card IDs split three ways. Below 600002 they go into the inventory
						// with amount1. From 600002 to 800000 only an amount label is shown. Above
						// 800000 only the icon is shown.
						if(MonoSingleton<NetServiceMgr>.instance.resultStage.item1 < 600002)
						{
							MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.resultStage.slot1,
							                                                    MonoSingleton<NetServiceMgr>.instance.resultStage.item1,
							                                                    MonoSingleton<NetServiceMgr>.instance.resultStage.amount1);
						}
						else if(MonoSingleton<NetServiceMgr>.instance.resultStage.item1 <= 800000)
						{
							getItemCnt[0].gameObject.SetActive(true);
							// The label shows amount1 as text, and the first reward field always
							// uses getItemCnt[0].
							getItemCnt[0].text=MonoSingleton<NetServiceMgr>.instance.resultStage.amount1.ToString();
						}
					}
					slotPlus++;
				}
				// Fields 2 to 4 follow field 1's rules with their own item, amount and slot
				// values, and use getItemCnt[1] to [3].
				if(MonoSingleton<NetServiceMgr>.instance.resultStage.slot2 > 0 ||
				   MonoSingleton<NetServiceMgr>.instance.resultStage.slot2 ==-1)
				{
					getItemSpr[slotPlus].gameObject.SetActive(true);
					if(MonoSingleton<NetServiceMgr>.instance.resultStage.item2 > 100000 && 
					   MonoSingleton<NetServiceMgr>.instance.resultStage.item2 < 200000)
					{
						getCardReward = true;
						mGetCardID[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.item2;
						mGetCardGrade[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.amount2;
						mGetCardSlot[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.slot2;

						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],1,
						                                                     MonoSingleton<NetServiceMgr>.instance.resultStage.item2);
						if(mGetCardSlot[getCardRewardCnt] > 0)getCardRewardCnt++;
					}
					else
					{
						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],
						                                                     MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.resultStage.item2),
						                                                     MonoSingleton<NetServiceMgr>.instance.resultStage.item2);
						if(MonoSingleton<NetServiceMgr>.instance.resultStage.item2 < 600002)
						{
							MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.resultStage.slot2,
							                                                    MonoSingleton<NetServiceMgr>.instance.resultStage.item2,
							                                                    MonoSingleton<NetServiceMgr>.instance.resultStage.amount2);
						}
						else if(MonoSingleton<NetServiceMgr>.instance.resultStage.item2 <= 800000)
						{
							getItemCnt[1].gameObject.SetActive(true);
							getItemCnt[1].text=MonoSingleton<NetServiceMgr>.instance.resultStage.amount2.ToString();
						}
					}
					slotPlus++;
				}
				if(MonoSingleton<NetServiceMgr>.instance.resultStage.slot3 > 0 ||
				   MonoSingleton<NetServiceMgr>.instance.resultStage.slot3 ==-1)
				{
					getItemSpr[slotPlus].gameObject.SetActive(true);
					if(MonoSingleton<NetServiceMgr>.instance.resultStage.item3 > 100000 && 
					   MonoSingleton<NetServiceMgr>.instance.resultStage.item3 < 200000)
					{
						getCardReward = true;
						mGetCardID[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.item3;
						mGetCardGrade[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.amount3;
						mGetCardSlot[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.slot3;

						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],1,
						                                                     MonoSingleton<NetServiceMgr>.instance.resultStage.item3);
						if(mGetCardSlot[getCardRewardCnt] > 0)getCardRewardCnt++;
					}
					else
					{
						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],
						                                                     MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.resultStage.item3),
						                                                     MonoSingleton<NetServiceMgr>.instance.resultStage.item3);
						if(MonoSingleton<NetServiceMgr>.instance.resultStage.item3 < 600002)
						{
							MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.resultStage.slot3,
							                                                    MonoSingleton<NetServiceMgr>.instance.resultStage.item3,
							                                                    MonoSingleton<NetServiceMgr>.instance.resultStage.amount3);
						}
						else if(MonoSingleton<NetServiceMgr>.instance.resultStage.item3 <= 800000)
						{
							getItemCnt[2].gameObject.SetActive(true);
							getItemCnt[2].text=MonoSingleton<NetServiceMgr>.instance.resultStage.amount3.ToString();
						}
					}
					slotPlus++;
				}
				// Field 4 is the last one, so normal mode shows at most four icons and slotPlus
				// ends between 0 and 4.
				if(MonoSingleton<NetServiceMgr>.instance.resultStage.slot4 > 0 ||
				   MonoSingleton<NetServiceMgr>.instance.resultStage.slot4 ==-1)
				{
					getItemSpr[slotPlus].gameObject.SetActive(true);
					if(MonoSingleton<NetServiceMgr>.instance.resultStage.item4 > 100000 && 
					   MonoSingleton<NetServiceMgr>.instance.resultStage.item4 < 200000)
					{
						getCardReward = true;
						mGetCardID[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.item4;
						mGetCardGrade[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.amount4;
						mGetCardSlot[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.resultStage.slot4;

						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],1,
						                                                     MonoSingleton<NetServiceMgr>.instance.resultStage.item4);
						if(mGetCardSlot[getCardRewardCnt] > 0)getCardRewardCnt++;
					}
					else
					{
						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],
						                                                     MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.resultStage.item4),
						                                                     MonoSingleton<NetServiceMgr>.instance.resultStage.item4);
						if(MonoSingleton<NetServiceMgr>.instance.resultStage.item4 < 600002)
						{
							MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.resultStage.slot4,
							                                                    MonoSingleton<NetServiceMgr>.instance.resultStage.item4,
							                                                    MonoSingleton<NetServiceMgr>.instance.resultStage.amount4);
						}
						else if(MonoSingleton<NetServiceMgr>.instance.resultStage.item4 <= 800000)
						{
							getItemCnt[3].gameObject.SetActive(true);
							getItemCnt[3].text=MonoSingleton<NetServiceMgr>.instance.resultStage.amount4.ToString();
						}
					}
					slotPlus++;
				}
			} // Battle_Normal Mode End.

			// Battle_Control
			else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
			{
				// Control mode reads two fields from controlRet. It takes card grade from iGrade
				// and counts from iCnt, and it pushes every non-card item into the inventory
				// without the ID split used in normal mode.
				if(MonoSingleton<NetServiceMgr>.instance.controlRet.iSlot1 > 0 ||
				   MonoSingleton<NetServiceMgr>.instance.controlRet.iSlot1 ==-1)
				{
					getItemSpr[slotPlus].gameObject.SetActive(true);
					if(MonoSingleton<NetServiceMgr>.instance.controlRet.item1 > 100000 && 
					   MonoSingleton<NetServiceMgr>.instance.controlRet.item1 < 200000)
					{
						getCardReward = true;
						mGetCardID[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.controlRet.item1;
						mGetCardGrade[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.controlRet.iGrade1;
						mGetCardSlot[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.controlRet.iSlot1;

						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],1,
						                                                     MonoSingleton<NetServiceMgr>.instance.controlRet.item1);
						if(mGetCardSlot[getCardRewardCnt] > 0)getCardRewardCnt++;
					}
					else
					{
						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],
						                                                     MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.controlRet.item1),
						                                                     MonoSingleton<NetServiceMgr>.instance.controlRet.item1);
						MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.controlRet.iSlot1,
						                                                    MonoSingleton<NetServiceMgr>.instance.controlRet.item1,
						                                                    MonoSingleton<NetServiceMgr>.instance.controlRet.iCnt1);
					}
					slotPlus++;
				}
				if(MonoSingleton<NetServiceMgr>.instance.controlRet.iSlot2 > 0 ||
				   MonoSingleton<NetServiceMgr>.instance.controlRet.iSlot2 ==-1)
				{
					getItemSpr[slotPlus].gameObject.SetActive(true);
					if(MonoSingleton<NetServiceMgr>.instance.controlRet.item2 > 100000 && 
					   MonoSingleton<NetServiceMgr>.instance.controlRet.item2 < 200000)
					{
						getCardReward = true;
						mGetCardID[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.controlRet.item2;
						mGetCardGrade[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.controlRet.iGrade2;
						mGetCardSlot[getCardRewardCnt] = MonoSingleton<NetServiceMgr>.instance.controlRet.iSlot2;

						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],1,
						                                                     MonoSingleton<NetServiceMgr>.instance.controlRet.item2);
						if(mGetCardSlot[getCardRewardCnt] > 0)getCardRewardCnt++;
					}
					else
					{
						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],
						                                                     MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.controlRet.item2),
						                                                     MonoSingleton<NetServiceMgr>.instance.controlRet.item2);
						MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.controlRet.iSlot2,
						                                                    MonoSingleton<NetServiceMgr>.instance.controlRet.item2,
						                                                    MonoSingleton<NetServiceMgr>.instance.controlRet.iCnt2);
					}
					slotPlus++;
				}
			} // Battle_Control End

			// Battle_Training
			else
			{
				// Training walks the trainingReward list. Only a positive iSlot counts here, so -1
				// is not accepted as it is in the other modes. The amount label is picked by
				// slotPlus. IDs above 800000 activate a sprite without setting an icon.
				foreach(NetServiceMgr.TrainingReward tReward in  MonoSingleton<NetServiceMgr>.instance.trainingReward)
				{
					if(tReward.iSlot > 0)
					{
						getItemSpr[slotPlus].gameObject.SetActive(true);
						if(tReward.item > 100000 && tReward.item < 200000)
						{
							getCardReward = true;
							mGetCardID[getCardRewardCnt] = tReward.item;
							mGetCardGrade[getCardRewardCnt] = tReward.iGrade;
							mGetCardSlot[getCardRewardCnt] = tReward.iSlot;
							
							MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],1,tReward.item);
							// iSlot was already checked to be positive, so this branch always
							// advances the count.
							if(mGetCardSlot[getCardRewardCnt] > 0)getCardRewardCnt++;
						}
						else if(tReward.item < 600002)
						{
							MonoSingleton<NetServiceMgr>.instance.PushItemInven(tReward.iSlot,tReward.item,tReward.iCnt);
							MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],
							                                                     MonoSingleton<SysDataMgr>.instance.GetItemType(tReward.item),
							                                                     tReward.item);
						}
						else if(tReward.item <= 800000)
						{
							getItemCnt[slotPlus].gameObject.SetActive(true);
							getItemCnt[slotPlus].text=tReward.iCnt.ToString();
							MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[slotPlus],
							                                                     MonoSingleton<SysDataMgr>.instance.GetItemType(tReward.item),
							                                                     tReward.item);
						}
						slotPlus++;
					}
				}
			} // Battle_Training End
		}
		else return;

		// Only normal, control and training battles with retSceneStage 1 reach the sound.
		MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_04, false);
		// getCardReward can be true with a count of 0 when every card had slot -1. That case takes
		// the CheckAllBattleMode path.
		if(getCardReward && getCardRewardCnt > 0)
		{
			// The card reset flag, the number of cards to make, and a zeroed sendTotalCount are
			// all set before NetSendData is called.
			MonoSingleton<NetServiceMgr>.instance.resetCardMgr=true;
			MonoSingleton<NetServiceMgr>.instance.mRwCardOpt_MakeCnt = getCardRewardCnt;
			MonoSingleton<NetServiceMgr>.instance.sendTotalCount=0;
			NetSendData(SOCKET_SEND_DATA.GET_BATTLEREWARD);
		}
		else
		{
			// With no counted cards, no request is sent and the flow moves straight on.
			CheckAllBattleMode();
		}
	}
	#endregion

	#region Item Get Info
	// Enemy Detail for PVP mode.
	void ViewEnemyIconCardFull(string mCardID, byte mType, NetServiceMgr.CSOPP_Deck oppUser)
	{
		// A new CSCardFull replaces the previous one, so no field from an earlier popup is reused.
		// This overload takes grade, level and the three options from the opponent's deck entry.
		MonoSingleton<PopupWinManager>.instance.cardFullInf = new CSCardFull();
		
		MonoSingleton<PopupWinManager>.instance.cardFullInf.grade = oppUser.grade;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.level = oppUser.lv.ToString();
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = oppUser.opt1;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = oppUser.opt2;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = oppUser.opt3;
		
		MonoSingleton<PopupWinManager>.instance.cardFullInf.ID = mCardID;
		// Slot is always 0. Corp, name and subset are looked up from the card ID string.
		MonoSingleton<PopupWinManager>.instance.cardFullInf.slot = 0;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.corp = MonoSingleton<SysDataMgr>.instance.GetCharacCorp(mCardID);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.name = MonoSingleton<SysDataMgr>.instance.GetCharacName(mCardID);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.subset = MonoSingleton<SysDataMgr>.instance.GetCharacSubset(mCardID);
		// The popup opens only after every field is set, so the detail view reads a complete
		// record.
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0,
		                                                     POPUP_REQ_LOCALE.MAIN_MENU,string.Empty,string.Empty, true);
	}
	/// <summary>
	/// Overload for reward cards. Grade comes from mArrNum, which callers pass as the reward's
	/// grade or amount, level is fixed at "1", and options come from retCardOpt1 to 3. oppUser is
	/// not read, which is why callers pass null.
	/// </summary>
	void ViewEnemyIconCardFull(string mCardID, byte mType, NetServiceMgr.CSOPP_Deck oppUser, int mArrNum)
	{
		MonoSingleton<PopupWinManager>.instance.cardFullInf = new CSCardFull();
		
		MonoSingleton<PopupWinManager>.instance.cardFullInf.grade = mArrNum;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.level = "1";
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = MonoSingleton<NetServiceMgr>.instance.retCardOpt1;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = MonoSingleton<NetServiceMgr>.instance.retCardOpt2;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = MonoSingleton<NetServiceMgr>.instance.retCardOpt3;
		
		MonoSingleton<PopupWinManager>.instance.cardFullInf.ID = mCardID;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.slot = 0;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.corp = MonoSingleton<SysDataMgr>.instance.GetCharacCorp(mCardID);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.name = MonoSingleton<SysDataMgr>.instance.GetCharacName(mCardID);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.subset = MonoSingleton<SysDataMgr>.instance.GetCharacSubset(mCardID);
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0,
		                                                     POPUP_REQ_LOCALE.MAIN_MENU,string.Empty,string.Empty, true);
	}

	/// <summary>
	/// Tap handler for the first reward icon. It resolves the reward ID and grade for the current
	/// battle mode, then shows the card detail popup or the text panel.
	/// </summary>
	public void OnPressGetItemInfo1()
	{
		int contentsNum=0, getGrade=0;
		
		// Taps are ignored during the tutorial and while GetPopupSet reports an open popup.
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())return;
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet())return;
		
		// PVP_Guardian or invasion Opponent
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
		{
			// In PVP the first icon stands for the opponent's first deck card, shown with type 1
			// and that entry's stats.
			ViewEnemyIconCardFull(MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.id.ToString(),
			                      (byte)1,
			                      MonoSingleton<NetServiceMgr>.instance.oppUserDeck1);
			return;
		}
		// Normal
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NORMAL)
		{
			// Normal mode tests item1 rather than slot1, and uses amount1 as the grade.
			if(MonoSingleton<NetServiceMgr>.instance.resultStage.item1 > 0)
			{
				contentsNum = MonoSingleton<NetServiceMgr>.instance.resultStage.item1;
				getGrade = MonoSingleton<NetServiceMgr>.instance.resultStage.amount1;
			}
			else return;
		}
		// Training
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
		{
			// Training reads the trainRet fields here, not the trainingReward list that
			// GetBattleReward displayed.
			if(MonoSingleton<NetServiceMgr>.instance.trainRet.iSlot1 > 0)
			{
				contentsNum = MonoSingleton<NetServiceMgr>.instance.trainRet.item1;
				getGrade = MonoSingleton<NetServiceMgr>.instance.trainRet.iGrade1;
			}
			else return;
		}
		// Defensive (길드 방어전 관련 / Guardian Depulse)
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
		{
			// Control mode tests item1 and takes its grade from iGrade1.
			if(MonoSingleton<NetServiceMgr>.instance.controlRet.item1 > 0)
			{
				contentsNum = MonoSingleton<NetServiceMgr>.instance.controlRet.item1;
				getGrade = MonoSingleton<NetServiceMgr>.instance.controlRet.iGrade1;
			}
			else return;
		}
		// Same card ID range as GetBattleReward. DEFENSE, INVADE and any other unmatched mode
		// leave contentsNum at 0 and reach the text branch.
		if(contentsNum > 100000 && contentsNum < 200000)
		{
			ViewEnemyIconCardFull(contentsNum.ToString(),(byte)0,
			                      null, getGrade);
		}
		else
		{
			// The panel shows two lines, each a local text followed by ":": the first with the
			// item name and the second with its description.
			getRw_InfoObj.SetActive(true);
			getRw_InfoLbl.text=MonoSingleton<SysDataMgr>.instance.GetLocalText(122)+":"+MonoSingleton<SysDataMgr>.instance.GetItemName(contentsNum)+"\n"+
				MonoSingleton<SysDataMgr>.instance.GetLocalText(60)+":"+MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(contentsNum);
		}
	}
	
	/// <summary>
	/// Tap handler for the second icon. It matches the first handler but uses field 2 and
	/// oppUserDeck2.
	/// </summary>
	public void OnPressGetItemInfo2()
	{
		int contentsNum=0, getGrade=0;
		
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())return;
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet())return;
		
		// PVP_Guardian or invasion Opponent
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
		{
			ViewEnemyIconCardFull(MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.id.ToString(),
			                      (byte)1,
			                      MonoSingleton<NetServiceMgr>.instance.oppUserDeck2);
			return;
		}

		// Normal
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NORMAL)
		{
			if(MonoSingleton<NetServiceMgr>.instance.resultStage.item2 > 0)
			{
				contentsNum = MonoSingleton<NetServiceMgr>.instance.resultStage.item2;
				getGrade = MonoSingleton<NetServiceMgr>.instance.resultStage.amount2;
			}
			else return;
		}
		// Training
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
		{
			if(MonoSingleton<NetServiceMgr>.instance.trainRet.iSlot2 > 0)
			{
				contentsNum = MonoSingleton<NetServiceMgr>.instance.trainRet.item2;
				getGrade = MonoSingleton<NetServiceMgr>.instance.trainRet.iGrade2;
			}
			else return;
		}
		// Defensive (길드 방어전 관련 / Guardian Depulse)
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
		{
			if(MonoSingleton<NetServiceMgr>.instance.controlRet.item2 > 0)
			{
				contentsNum = MonoSingleton<NetServiceMgr>.instance.controlRet.item2;
				getGrade = MonoSingleton<NetServiceMgr>.instance.controlRet.iGrade2;
			}
			else return;
		}
		if(contentsNum > 100000 && contentsNum < 200000)
		{
			ViewEnemyIconCardFull(contentsNum.ToString(),(byte)0,
			                      null, getGrade);
		}
		else
		{
			getRw_InfoObj.SetActive(true);
			getRw_InfoLbl.text=MonoSingleton<SysDataMgr>.instance.GetLocalText(122)+":"+MonoSingleton<SysDataMgr>.instance.GetItemName(contentsNum)+"\n"+
				MonoSingleton<SysDataMgr>.instance.GetLocalText(60)+":"+MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(contentsNum);
		}
	}
	
	/// <summary>
	/// Tap handler for the third icon. It uses field 3 and oppUserDeck3.
	/// </summary>
	public void OnPressGetItemInfo3()
	{
		int contentsNum=0, getGrade=0;
		
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())return;
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet())return;

		// PVP_Guardian or invasion Opponent
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
		{
			ViewEnemyIconCardFull(MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.id.ToString(),
			                      (byte)1,
			                      MonoSingleton<NetServiceMgr>.instance.oppUserDeck3);
			return;
		}

		// Normal
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NORMAL)
		{
			if(MonoSingleton<NetServiceMgr>.instance.resultStage.item3 > 0)
			{
				contentsNum = MonoSingleton<NetServiceMgr>.instance.resultStage.item3;
				getGrade = MonoSingleton<NetServiceMgr>.instance.resultStage.amount3;
			}
			else return;
		}
		// Training
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
		{
			if(MonoSingleton<NetServiceMgr>.instance.trainRet.iSlot3 > 0)
			{
				contentsNum = MonoSingleton<NetServiceMgr>.instance.trainRet.item3;
				getGrade = MonoSingleton<NetServiceMgr>.instance.trainRet.iGrade3;
			}
			else return;
		}
		// Defensive (길드 방어전 관련 / Guardian Depulse)
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
		{
			// GetBattleReward shows only two control rewards, so the third icon shows nothing in
			// that mode.
			return;
		}
		if(contentsNum > 100000 && contentsNum < 200000)
		{
			ViewEnemyIconCardFull(contentsNum.ToString(),(byte)0,
			                      null, getGrade);
		}
		else
		{
			getRw_InfoObj.SetActive(true);
			getRw_InfoLbl.text=MonoSingleton<SysDataMgr>.instance.GetLocalText(122)+":"+MonoSingleton<SysDataMgr>.instance.GetItemName(contentsNum)+"\n"+
				MonoSingleton<SysDataMgr>.instance.GetLocalText(60)+":"+MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(contentsNum);
		}
	}
	#endregion
}
