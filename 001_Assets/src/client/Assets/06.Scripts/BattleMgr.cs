/*
 * Handles end-of-battle work for the battle manager: it tests achievement missions against the
 * selected deck and per-character battle stats, fills the PVP result panel from NetServiceMgr
 * data, and routes result-screen buttons back to the main menu. CheckBattleAchv reads
 * characStatus, battleSuccessTime and supportUseCount, which are gathered during the fight.
 * SetPVP_Result switches between pvpResult and resultObj1 depending on the battle mode. The button
 * handlers ignore clicks while a popup is open and set SysDataMgr.restoreMenuIndex before calling
 * ReturnMainMenu. OnClickReturnMainMenu can also advance the tutorial, offer a review popup, or
 * send request 12 instead of returning.
 */
using UnityEngine;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
    /// <summary>
    /// Returns whether mission mID is met. The result starts true and the first failing character
    /// turns it false, so any mID not handled by the switch returns true. Cases 5, 6, 9 and 10 skip
    /// characters whose supporter value is 4 and require every remaining character to pass.
    /// </summary>
    bool CheckBattleAchv(int mID)
    {
        int i = 0;
        int cnt = 0;
        int miniHp = 0;
        bool retBool = true;

        switch (mID)
        {
            case 1:
                for (i = 0; i < 5; ++i)
                {
                    // Looks up the corp of each of the five characters in the deck row chosen by
                    // SetDeckSystem.setDeckNumber and stops at the first one whose corp is not 1.
                    // Cases 2 and 3 repeat this with corps 2 and 3.
                    if (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i].ToString()) != 1)
                    {
                        retBool = false;
                        break;
                    }
                }
                break;
            case 2:
                for (i = 0; i < 5; ++i)
                {
                    if (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i].ToString()) != 2)
                    {
                        retBool = false;
                        break;
                    }
                }
                break;
            case 3:
                for (i = 0; i < 5; ++i)
                {
                    if (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i].ToString()) != 3)
                    {
                        retBool = false;
                        break;
                    }
                }
                break;
            case 4:
                // Passes when battleSuccessTime is at most 60, so exactly 60 still counts.
                if (battleSuccessTime > 60f)
                    retBool = false;
                break;
            case 5:
                // Walks members and supporters together, so characStatus must hold at least
                // MEMBER_COUNT + SUPPORT_COUNT entries.
                for (i = 0; i < (MEMBER_COUNT + SUPPORT_COUNT); ++i)
                {
                    if(characStatus[i].supporter == 4)
                        continue;
                        
                    if (characStatus[i].alive == false)
                    {
                        retBool = false;
                        break;
                    }
                }
                break;
            case 6:
                for (i = 0; i < (MEMBER_COUNT + SUPPORT_COUNT); ++i)
                {
                    if(characStatus[i].supporter == 4)
                        continue;

                    if (characStatus[i].skillUse == false)
                    {
                        retBool = false;
                        break;
                    }
                }
                break;
            case 7:
                for (i = 0; i < (MEMBER_COUNT + SUPPORT_COUNT); ++i)
                {
                    // Unlike the other loops, this one also counts supporter-4 characters; a
                    // single position change by anyone satisfies the mission.
                    if (characStatus[i].changePosUse == true)
                        ++cnt;
                }
                if (cnt == 0)
                    retBool = false;
                break;
            case 8:
                if (supportUseCount < 1)
                    retBool = false;
                break;
            case 9:
                for (i=0; i < (MEMBER_COUNT + SUPPORT_COUNT); ++i)
                {
                    if(characStatus[i].supporter == 4)
                        continue;

                    // The threshold is 30% of full HP truncated to an int. For example, fullHp 250
                    // gives 75, so hp 75 passes and hp 76 fails the mission.
                    miniHp = (int)(characStatus[i].fullHp * 0.3f);
                    if (characStatus[i].hp > miniHp)
                    {
                        retBool = false;
                        break;
                    }
                }
                break;
            case 10:
                for (i = 0; i < (MEMBER_COUNT + SUPPORT_COUNT); ++i)
                {
                    if(characStatus[i].supporter == 4)
                        continue;

                    // A skill gauge of 100 or more counts as full.
                    if (characStatus[i].skillGage < 100)
                    {
                        retBool = false;
                        break;
                    }
                }
                break;
        }

        return retBool;
    }

	void SetPVP_Result(int mType)
	{
		// Only PVP battles use the PVP panel; other modes hide it and show the normal result
		// object instead.
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
		{
			resultObj1.SetActive(false);
			pvpResult.SetActive(true);
			
			pvpNameLbl.text = MonoSingleton<NetServiceMgr>.instance.oppUser.eName;
            pvpIconSpr.spriteName = oppPvpLeaderID.ToString();
            
            myPvpNameLbl.text = MonoSingleton<NetServiceMgr>.instance.userData.gid;
            // The player's icon always comes from deck row 4, slot 0, not from
            // SetDeckSystem.setDeckNumber.
            myPvpIconSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[4, 0].ToString();
			
			// When mType is 0, the opponent shows a minus and the player a plus on pvpGainRating,
			// in red and green, and the two rows are moved so the player's row sits at -130 above
			// the opponent's at -260. On other paths, colors and row positions are left as they
			// were.
			if(mType == 0)
			{
				pvpPointLbl.text = "-" + MonoSingleton<NetServiceMgr>.instance.pvpGainRating;
				myPvpPointLbl.text = "+" + MonoSingleton<NetServiceMgr>.instance.pvpGainRating;

                pvpPointLbl.color = new Color(0.95f, 0.30f, 0.30f);
                myPvpPointLbl.color = new Color(0.47f, 1f, 0.68f);

                TransformExtension.SetLocalPositionY(myPvpRetObj.transform,-130f);
                TransformExtension.SetLocalPositionY(pvpRetObj.transform, -260f);
			}
			else
			{
				// The opponent always gets a plus sign and the absolute value, while the player's
				// value is printed with its own sign. For example, a gain of -15 shows "+15" for
				// the opponent and "-15" for the player.
				pvpPointLbl.text = "+" + System.Math.Abs(MonoSingleton<NetServiceMgr>.instance.pvpGainRating);
				myPvpPointLbl.text = "" + MonoSingleton<NetServiceMgr>.instance.pvpGainRating;
			}
			
			pvpGradeSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.GetPVP_RatingGrade(MonoSingleton<NetServiceMgr>.instance.oppUser.rating);
			myPvpGradeSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.GetPVP_RatingGrade(MonoSingleton<NetServiceMgr>.instance.myPVP_Rating);
			
			// Resizes the grade sprites to their native pixel size after their sprite names have
			// changed.
			pvpGradeSpr.MakePixelPerfect();
			myPvpGradeSpr.MakePixelPerfect();

            // The five opponent deck slots come from the separate oppUserDeck1 to oppUserDeck5
            // fields, one per icon, level and grade label.
            oppDeckIcons[0].spriteName = MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.id.ToString();
            oppDeckIcons[1].spriteName = MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.id.ToString();
            oppDeckIcons[2].spriteName = MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.id.ToString();
            oppDeckIcons[3].spriteName = MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.id.ToString();
            oppDeckIcons[4].spriteName = MonoSingleton<NetServiceMgr>.instance.oppUserDeck5.id.ToString();

            oppDeckLevels[0].text = "Lv." + MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.lv;
            oppDeckLevels[1].text = "Lv." + MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.lv;
            oppDeckLevels[2].text = "Lv." + MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.lv;
            oppDeckLevels[3].text = "Lv." + MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.lv;
            oppDeckLevels[4].text = "Lv." + MonoSingleton<NetServiceMgr>.instance.oppUserDeck5.lv;

            oppDeckGrades[0].text = MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.grade.ToString();
            oppDeckGrades[1].text = MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.grade.ToString();
            oppDeckGrades[2].text = MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.grade.ToString();
            oppDeckGrades[3].text = MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.grade.ToString();
            oppDeckGrades[4].text = MonoSingleton<NetServiceMgr>.instance.oppUserDeck5.grade.ToString();

            for (int i = 0; i < 5; ++i)
            {
                // Parses each grade back from the label set just above. Grades 1 to 3 map to
                // star_001, 4 to 6 map to star_002, and any other value, including 0, maps to
                // star_003.
                switch (int.Parse(oppDeckGrades[i].text))
                {
                    case 1:
                    case 2:
                    case 3:
                        oppDeckStars[i].spriteName = "star_001";
                        break;
                    case 4:
                    case 5:
                    case 6:
                        oppDeckStars[i].spriteName = "star_002";
                        break;
                    default:
                        oppDeckStars[i].spriteName = "star_003";
                        break;
                }
            }
		}
		else
		{
			pvpResult.SetActive(false);
			resultObj1.SetActive(true);
		}
	}
    #region [스테이지 다시하기]
    public void OnClickReBattle()
    {
    }
	#endregion

	#region [버튼 액션]
	public void OnClickCardInfoMenu()
	{
		// Clicks are ignored while a popup is open. restoreMenuIndex is set before ReturnMainMenu
		// so the value is already in place when the return runs.
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet())
		{
			return;
		}
		
		MonoSingleton<SysDataMgr>.instance.restoreMenuIndex = 2;
		ReturnMainMenu();
	}
	
	public void OnClickGachaMenu()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet())
		{
			return;
		}
		
		MonoSingleton<SysDataMgr>.instance.restoreMenuIndex = 3;
		ReturnMainMenu();
	}

    public void OnClickReturnMainMenu()
    {
        // During the tutorial only the phase-specific steps run; the return at the end of this
        // block skips all of the normal handling below.
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
        {
            if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_35)
            {
                MonoSingleton<TutorialMgr>.instance.OffCursor();
                MonoSingleton<TutorialMgr>.instance.ReStartTalkMode();
                MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_36;
            }
            else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_85)
            {
                MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_86;
            }
            else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_87)
            {
                // Phase 87 jumps to phase 90 and loads the loading scene directly, naming the game
                // scene as preloaded and the main menu as the next scene, instead of calling
                // ReturnMainMenu.
                MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_90;
                MonoSingleton<SysDataMgr>.instance.restoreMenuIndex = 1;
                MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "5.GameScene";
                MonoSingleton<SysDataMgr>.instance.nextSceneName = "3.MainMenu";
                MonoSingleton<SysDataMgr>.instance.LoadLevel("4.Loading");
            }

            else
            {
                MonoSingleton<SysDataMgr>.instance.restoreMenuIndex = 1;
                ReturnMainMenu();

                // Phase 67 is advanced to 80 only after ReturnMainMenu has already been called.
                if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_67)
                {
                    MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_80;
                }
            }
            return;
        }

        // The boss check is cleared when STAGE_OPEN is set or retSceneStage differs from 1; only
        // when neither holds can a true flag lead to the request-12 path below.
        if (MonoSingleton<SysDataMgr>.instance.STAGE_OPEN || MonoSingleton<NetServiceMgr>.instance.retSceneStage != 1)
        {
            allBattleBossCheck = false;
        }

        if(lastBattleWave == true)
        {
            // Picks at most one review code, in priority order. The login-streak and level
            // condition comes first, then the listed chapter, stage and area clears, then a login
            // streak of 7 or more. The first match wins, and 0 means no review.
            int reviewID = 0;
            if (MonoSingleton<NetServiceMgr>.instance.userData.continueLoginFirst == 5 && MonoSingleton<NetServiceMgr>.instance.userData.continueLogin == 5 && MonoSingleton<NetServiceMgr>.instance.userData.gExp >= 300 && MonoSingleton<NetServiceMgr>.instance.userData.gLv >= 7)
            {
                reviewID = 11;
            }
            else if(currChapterNum == 2 && currStageNum == 10 && currAreaNum == 5)
            {
                reviewID = 31;
            }
            else if(currChapterNum == 5 && currStageNum == 10 && currAreaNum == 5)
            {
                reviewID = 32;
            }
            else if(currChapterNum == 8 && currStageNum == 10 && currAreaNum == 5)
            {
                reviewID = 33;
            }
            else if(currChapterNum == 10 && currStageNum == 10 && currAreaNum == 5)
            {
                reviewID = 34;
            }
            else if(MonoSingleton<NetServiceMgr>.instance.userData.continueLogin >= 7)
            {
                reviewID = 41;
            }

            // Each review code is offered at most once; it is skipped once reviewHistory contains
            // it.
            if(reviewID != 0 && MonoSingleton<NetServiceMgr>.instance.reviewHistory.IndexOf(reviewID) == -1)
            {
                // Dates are packed as year times 10000 plus month times 100 plus day, and the
                // stored value is unpacked the same way: division by 10000 gives the year,
                // division by 100 then modulo 100 gives the month, and modulo 100 gives the day.
                int today = System.DateTime.Today.Year * 10000 + System.DateTime.Today.Month * 100 + System.DateTime.Today.Day;

                int savedDate = PlayerPrefs.GetInt("reviewDate", 20160101);

                System.DateTime saved = new System.DateTime(savedDate / 10000, (savedDate / 100) % 100, savedDate % 100);

                System.TimeSpan term = System.DateTime.Today - saved;

                // Requires more than one whole day since the stored date. Yesterday's date gives
                // exactly 1 and is blocked, while two days ago gives 2 and passes. The stored date
                // is only updated when the popup is actually requested.
                if (term.TotalDays > 1)
                {
                    PlayerPrefs.SetInt("reviewDate",today);
                    MonoSingleton<NetServiceMgr>.instance.reviewHistoryType = reviewID;

                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.REVIEW, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
                }
            }
        }

        // This runs after the review step, so the review popup request is made before an open
        // popup can stop the return.
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
        {
            return;
        }

        // While the boss check is still pending, all UI buttons are locked and request 12 is sent
        // instead of returning. restoreMenuIndex is not set on this path.
        if (allBattleBossCheck == true)
        {
            MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
            NetSendData(12);
            return;
        }

        // Default path: the main menu is restored to index 1, the same value the tutorial fallback
        // uses.
        MonoSingleton<SysDataMgr>.instance.restoreMenuIndex = 1;
        ReturnMainMenu();
    }
	#endregion
}
