/*
 * Places and updates the battle screen's HP gauges and handles drag-to-swap of the four character
 * skill slots. Each LateUpdate it projects every living unit's Root transform from the world
 * camera into the UI camera to position its HP bar, copies fill values from BattleMgr, and dims or
 * restores the gauges. A drag starts in OnDragStart_UIn, moves a clamped cursor while the mouse is
 * held, and on release raycasts for the target slot and swaps posChangeData. The swap is then
 * applied at once through SetChangeCharacPosStart, deferred through dragEndWaitProc and the
 * CheackSkillAction coroutine while either character's skill animation plays, or parked while
 * dragCheckWaiting is set. SetObjRootTrans must run before gauges are drawn, because MyHp_Gage and
 * EnemyHp_Gage read the transforms it fills.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every four-element array here is indexed by battle slot 0 to 3, on the character side and on the
/// monster side alike.
/// </summary>
public class UI_Manager : MonoSingleton<UI_Manager> {

	public Camera thisCam; 

	public UISprite[] characHpBar; 
	public UISprite[] monsterHpBar; 
	
	public GameObject[] chDeadBgObj; 
	public UISprite[] characGageBar; 
	public UISprite[] monsterGageBar; 
	
	public UISprite[] characCorp;
	public UISprite[] MonsCorp;
	public GameObject bossHpBar; 
	public UISprite bossGageBarSpr; 
	public UISprite[] characIconSpr;
	public UILabel[] characNameLbl;
	public UISprite[] characCorpSlot;
	
	/// <summary>
	/// Filled by SetObjRootTrans and swapped by ChangeCharacterUI_Pos, so each index follows the
	/// slot rather than the character, and the HP bars follow with it.
	/// </summary>
	Transform[] characRootTrans; 
	[HideInInspector]
	public Transform[] monsterRootTrans; 
	public Camera mainWorldCamera; 
	/// <summary>
	/// Turns projected screen points back into UI-space positions for HP bars and casts the drop
	/// ray; the drag cursor uses thisCam instead.
	/// </summary>
	public Camera thisCamera; 
	Vector3 mainCamera_ScreenPos; 
    /// <summary>
    /// Bars of dead units are moved here instead of being deactivated, so their sprites keep their
    /// fill and alpha state.
    /// </summary>
    Vector3 v3HidePos = new Vector3(0, 100, 0); 
	public bool changeGagePos; 

	public GameObject dragDropRoot;

	public GameObject[] skillUI_Obj; 
	/// <summary>
	/// Captured once in Start; used as tween targets and as the rest positions that slots snap back
	/// to.
	/// </summary>
	Vector3[] skillUI_OriginPos;	
	[HideInInspector]
	public bool[] skillUIDrag; 
	/// <summary>
	/// posOriginData stays identity {0,1,2,3}; posChangeData records pending swaps, e.g. swapping
	/// slots 0 and 2 gives {2,1,0,3}, which differs in two places.
	/// </summary>
	int[] posOriginData; 
	[HideInInspector]
	public int[] posChangeData; 

	public UIPanel characUIPanel; 

	Vector3 mousePos; 
	/// <summary>
	/// Realtime stamp used to move the drag cursor at most once per 0.04 seconds.
	/// </summary>
	float lastShotTime;
	public GameObject dragCursor; 

	[HideInInspector]
	public bool gageEvent;
	[HideInInspector]
	public bool enableBossUI;

	public bool characChangeMove;
	/// <summary>
	/// Hold the source and target slots of a swap whose application is deferred until skill
	/// animations end.
	/// </summary>
	public int startDragNum;
	public int endDragNum;

	/// <summary>
	/// Allocation in Awake makes the arrays exist before any Start, including this class's own,
	/// writes to them.
	/// </summary>
	void Awake()
	{
		characRootTrans = new Transform[4]; 
		monsterRootTrans = new Transform[4]; 
		skillUI_OriginPos = new Vector3[4]; 
		skillUIDrag = new bool[4]; 
		posOriginData = new int[4]; 
		posChangeData = new int[4]; 
		changeGagePos = false; 
		enableBossUI = false; 
	}


	// Use this for initialization
	void Start () {

		// Requires at least four skillUI_Obj entries assigned in the inspector; both position maps
		// start as identity.
		for(int i=0;i<4;i++)
		{
			skillUI_OriginPos[i] = skillUI_Obj[i].transform.localPosition; 
			posOriginData[i] = i; 
			posChangeData[i] = i; 
		}
		lastShotTime = Time.realtimeSinceStartup; 
		dragCheckWaiting = false; 
	}

	public void SetCharacCorpIcon(int mDataNum, int mCorp)
	{
		// The "0" is a fixed prefix, so mCorp 3 yields "class_03" for the class icon and
		// "slotcorp3" for the slot frame.
		characCorp[mDataNum].spriteName = "class_0"+mCorp; 
		characCorpSlot[mDataNum].spriteName = "slotcorp"+mCorp; 
	}
	public void SetMonsCorpIcon(int mDataNum, int mCorp)
	{
		MonsCorp[mDataNum].spriteName = "class_0"+mCorp; 
	}
	public void ChangeCharacterName(int mChange1, string characterName1, int mChange2, string characterName2)
	{
		characNameLbl[mChange1].text = characterName1;
		characNameLbl[mChange2].text = characterName2; 
	}

	/// <summary>
	/// Loops up to MEMBER_COUNT into four-element arrays, so a count above four would overrun them.
	/// </summary>
	public void SetObjRootTrans()
	{
		for(int i=0;i<MonoSingleton<BattleMgr>.instance.MEMBER_COUNT;i++)
		{
			characRootTrans[i] = MonoSingleton<BattleMgr>.instance.characObj[i].transform.FindChild("Root");
			GameUtility.AddSetRenderQueue(0,i);
			MonoSingleton<BattleMgr>.instance.characObj[i].GetComponent<SetRenderQueue>().SetChangeShader(); 
		}

		// Dead monsters are skipped, which leaves their monsterRootTrans entry unset; EnemyHp_Gage
		// reads an entry only for alive monsters.
		for(int i=0;i<MonoSingleton<BattleMgr>.instance.MEMBER_COUNT;i++)
		{
			if(MonoSingleton<BattleMgr>.instance.monsterStatus[i].alive == true)
			{
				monsterRootTrans[i] = MonoSingleton<BattleMgr>.instance.monsterObj[i].transform.FindChild("Root");
				GameUtility.AddSetRenderQueue(1,i);	
				MonoSingleton<BattleMgr>.instance.monsterObj[i].GetComponent<SetRenderQueue>().SetChangeShader(); 
			}
		}

		for(int i=0;i<MonoSingleton<BattleMgr>.instance.MEMBER_COUNT;i++)
		{
			characNameLbl[i].text = MonoSingleton<BattleMgr>.instance.characStatus[i].name;
			// The character status id is used directly as the icon's sprite name.
			characIconSpr[i].spriteName = MonoSingleton<BattleMgr>.instance.characStatus[i].id;

			SetCharacCorpIcon(i,MonoSingleton<BattleMgr>.instance.characStatus[i].corp); 
			SetMonsCorpIcon(i,MonoSingleton<BattleMgr>.instance.monsterStatus[i].corp); 
		}
	}

	/// <summary>
	/// Only moves the bar of either given index whose character is dead to the world origin;
	/// changeGagePos is true only while this call runs.
	/// </summary>
	public void ChangeCharacterGage(int mChange1, int mChange2)
	{
		UISprite tmpCharacHpBar = characHpBar[mChange2];
		UISprite tmpCharacGageBar = characGageBar[mChange2]; 
		Transform tmpCharacRoot = characRootTrans[mChange2]; 

		float tmpGageValue = characGageBar[mChange2].fillAmount;
		changeGagePos = true; 

		if(MonoSingleton<BattleMgr>.instance.characStatus[mChange1].alive == false)
		{
			characHpBar[mChange1].transform.position = Vector3.zero; 
		}
		if(MonoSingleton<BattleMgr>.instance.characStatus[mChange2].alive == false)
		{
			characHpBar[mChange2].transform.position = Vector3.zero; 
		}
		changeGagePos = false; 
	}

	public void InitSkillUI_Position()
	{
		// Called every LateUpdate while eBattleCondition equals 5, which keeps the slots pinned at
		// rest.
		for(int i=0;i<4;i++)
		{
			skillUI_Obj[i].transform.localPosition = skillUI_OriginPos[i]; 
		}
	}

	/// <summary>
	/// Decides whether a swap already recorded in posChangeData becomes a pending change in
	/// BattleMgr or is cancelled.
	/// </summary>
	void SetChangeCharacPosStart(int mNum1, int mNum2)
	{
		int checkNum = 0; 

		// A swap involving a dead character is dropped here, but the posChangeData swap made by
		// the caller is not undone.
		if(MonoSingleton<BattleMgr>.instance.characStatus[mNum1].alive == false ||
		   MonoSingleton<BattleMgr>.instance.characStatus[mNum2].alive == false)
		{
			characChangeMove = false; 
			return; 
		}

		// Counts slots that no longer map to themselves; zero means the recorded swaps cancel each
		// other out.
		for(int i=0;i<4;i++)
		{
			if(posOriginData[i] != posChangeData[i])
			{
				checkNum++; 
			}
		}

		if(checkNum == 0)
		{
			// With no deferred check running, a net-zero map just resets to identity and no change
			// is requested.
			if(dragCheckWaiting == false)		
			{
				for(int i=0;i<4;i++)
				{
					posChangeData[i] = i; 
				}
				MonoSingleton<BattleMgr>.instance.changeCharacPosEnable = false; 
				return;
			}
			else
			{
				// While a deferred check runs, a drop that is the exact reverse of the pending
				// pair, e.g. pending (0,2) and new (2,0), cancels it; any other pair replaces it.
				if(MonoSingleton<BattleMgr>.instance.changeCharacNum1 == mNum2 &&
				   MonoSingleton<BattleMgr>.instance.changeCharacNum2 == mNum1) 
				{
					for(int i=0;i<4;i++)
					{
						posChangeData[i] = i; 
					}
					MonoSingleton<BattleMgr>.instance.changeCharacPosEnable = false; 
					return;
				}
				else
				{
					MonoSingleton<BattleMgr>.instance.changeCharacNum1 = mNum1; 
					MonoSingleton<BattleMgr>.instance.changeCharacNum2 = mNum2; 
					MonoSingleton<BattleMgr>.instance.changeCharacPosEnable = true; 
				}
			}
		}
		else
		{
			MonoSingleton<BattleMgr>.instance.changeCharacNum1 = mNum1; 
			MonoSingleton<BattleMgr>.instance.changeCharacNum2 = mNum2; 
			MonoSingleton<BattleMgr>.instance.changeCharacPosEnable = true; 
		}

		// In the tutorial's phase 25, an accepted swap also starts the player's first turn.
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial() == true && 
		   MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_25)
		{
			MonoSingleton<BattleMgr>.instance.StartMyFirstTurn(); 
		}

		// The cancel paths return before this line, so they leave characChangeMove as it was; the
		// coroutine reassigns it afterwards.
		characChangeMove = false; 
	}

	public void InitChangePosData()
	{
		for(int i=0;i<4;i++)
		{
			posChangeData[i] = i; 
		}
	}

	/// <summary>
	/// The four drag-start handlers differ only in the slot they flag; nothing happens while
	/// BattleMgr.CheckEnableCharacChange returns false.
	/// </summary>
	public void OnDragStart_UI1()
	{
		if(MonoSingleton<BattleMgr>.instance.CheckEnableCharacChange() == false)
		{
			return; 
		}
		
		skillUIDrag[0] = true;
		// The cursor is shown once per drag and hidden again only when a release finds a flagged
		// slot.
		if(dragCursor.activeSelf == false)
		{
			dragCursor.SetActive(true); 
		}
	}
	public void OnDragStart_UI2()
	{
		if(MonoSingleton<BattleMgr>.instance.CheckEnableCharacChange() == false)
		{
			return; 
		}
		
		skillUIDrag[1] = true;
		if(dragCursor.activeSelf == false)
		{
			dragCursor.SetActive(true); 
		}
	}
	public void OnDragStart_UI3()
	{
		if(MonoSingleton<BattleMgr>.instance.CheckEnableCharacChange() == false)
		{
			return; 
		}
		
		skillUIDrag[2] = true;
		if(dragCursor.activeSelf == false)
		{
			dragCursor.SetActive(true); 
		}
	}
	public void OnDragStart_UI4()
	{
		if(MonoSingleton<BattleMgr>.instance.CheckEnableCharacChange() == false)
		{
			return; 
		}
		
		skillUIDrag[3] = true;
		if(dragCursor.activeSelf == false)
		{
			dragCursor.SetActive(true); 
		}
	}
    // HP 게이지 보이고 숨기기 및 보스 HP 게이지 숨기기	
	
	void MyHp_Gage()
    {
        // Each bar is placed by projecting the world position to screen space and then back into
        // UI space, with z flattened to 0; slots 0 and 2 sit 0.4 above their root and slots 1 and
        // 3 sit 0.05 below.
        if (MonoSingleton<BattleMgr>.instance.characStatus[0].alive)
        {
            mainCamera_ScreenPos = mainWorldCamera.WorldToScreenPoint(characRootTrans[0].position);
            Vector3 P = thisCamera.ScreenToWorldPoint(mainCamera_ScreenPos);
            P.y += 0.4f;
            P.z = 0;
            // The fill is copied from BattleMgr's own gauge sprite rather than computed from HP.
            characGageBar[0].fillAmount = MonoSingleton<BattleMgr>.instance.hpGageSpr[0].fillAmount;
            characHpBar[0].transform.position = P;

            chDeadBgObj[0].SetActive(false);
        }
        else
        {
            characHpBar[0].transform.position = v3HidePos;
            chDeadBgObj[0].SetActive(true);
        }

        if (MonoSingleton<BattleMgr>.instance.characStatus[1].alive)
        {
            mainCamera_ScreenPos = mainWorldCamera.WorldToScreenPoint(characRootTrans[1].position);
            Vector3 P = thisCamera.ScreenToWorldPoint(mainCamera_ScreenPos);
            P.y -= 0.05f;
            P.z = 0;
            characGageBar[1].fillAmount = MonoSingleton<BattleMgr>.instance.hpGageSpr[1].fillAmount;
            characHpBar[1].transform.position = P;

            chDeadBgObj[1].SetActive(false);
        }
        else
        {
            characHpBar[1].transform.position = v3HidePos;
            chDeadBgObj[1].SetActive(true);
        }

        if (MonoSingleton<BattleMgr>.instance.characStatus[2].alive)
        {
            mainCamera_ScreenPos = mainWorldCamera.WorldToScreenPoint(characRootTrans[2].position);
            Vector3 P = thisCamera.ScreenToWorldPoint(mainCamera_ScreenPos);
            P.y += 0.4f;
            P.z = 0;
            characGageBar[2].fillAmount = MonoSingleton<BattleMgr>.instance.hpGageSpr[2].fillAmount;
            characHpBar[2].transform.position = P;

            chDeadBgObj[2].SetActive(false);
        }
        else
        {
            characHpBar[2].transform.position = v3HidePos;
            chDeadBgObj[2].SetActive(true);
        }

        if (MonoSingleton<BattleMgr>.instance.characStatus[3].alive)
        {
            mainCamera_ScreenPos = mainWorldCamera.WorldToScreenPoint(characRootTrans[3].position);
            Vector3 P = thisCamera.ScreenToWorldPoint(mainCamera_ScreenPos);
            P.y -= 0.05f;
            P.z = 0;
            characGageBar[3].fillAmount = MonoSingleton<BattleMgr>.instance.hpGageSpr[3].fillAmount;
            characHpBar[3].transform.position = P;

            chDeadBgObj[3].SetActive(false);
        }
        else
        {
            characHpBar[3].transform.position = v3HidePos;
            chDeadBgObj[3].SetActive(true);
        }

        if (MonoSingleton<BattleMgr>.instance.bossBattle)
        {
			// Boss mode parks every monster bar and shows a single boss bar filled from
			// monsterHpMount[0].
			if(enableBossUI == true)
			{
            // EnemyHp_Gage, which CheckHp_Gage calls after this in the same frame unless it skips
            // that step, places the bars of alive monsters again.
            for (int i = 0; i < MonoSingleton<BattleMgr>.instance.MEMBER_COUNT; i++)
            {
                    monsterHpBar[i].transform.position = v3HidePos;
            }
            if (bossHpBar.activeSelf == false)
            {
                bossHpBar.SetActive(true);
                }
                bossGageBarSpr.fillAmount = MonoSingleton<BattleMgr>.instance.monsterHpMount[0];
			}
			else
			{
				bossHpBar.SetActive(false);
			}
        }
        else
        {
            bossHpBar.SetActive(false);
        }
    }
	void EnemyHp_Gage()
    {
        if (MonoSingleton<BattleMgr>.instance.monsterStatus[0].alive)
        {
            // A monster in slot 0 whose monsType is 2 gets neither placement nor parking, so its
            // bar stays where it last was.
            if (MonoSingleton<BattleMgr>.instance.monsterStatus[0].monsType != 2)
            {
			mainCamera_ScreenPos = mainWorldCamera.WorldToScreenPoint(monsterRootTrans[0].position);
			Vector3 M = thisCamera.ScreenToWorldPoint(mainCamera_ScreenPos);
			// The bar in slot 0 rises 0.5 instead of 0.4 only in a boss battle with bossAppearType
			// 0; slot 2 does the same for bossAppearType 2.
			if (MonoSingleton<BattleMgr>.instance.bossBattle && MonoSingleton<BattleMgr>.instance.bossAppearType == 0)
			{
                    M.y += 0.5f;
                }
                else
                {
                    M.y += 0.4f;
            }
			M.z = 0;
			monsterGageBar[0].fillAmount = MonoSingleton<BattleMgr>.instance.monsterHpMount[0];
			monsterHpBar[0].transform.position = M;
        }
        }
        else
        {
            monsterHpBar[0].transform.position = v3HidePos;
        }



        if (MonoSingleton<BattleMgr>.instance.monsterStatus[1].alive)
        {
            mainCamera_ScreenPos = mainWorldCamera.WorldToScreenPoint(monsterRootTrans[1].position);
            Vector3 M = thisCamera.ScreenToWorldPoint(mainCamera_ScreenPos);
            M.y -= 0.05f;
            M.z = 0;

			monsterGageBar[1].fillAmount = MonoSingleton<BattleMgr>.instance.monsterHpMount[1];
			monsterHpBar[1].transform.position = M;
        }
        else
        {
            monsterHpBar[1].transform.position = v3HidePos;
        }


        if (MonoSingleton<BattleMgr>.instance.monsterStatus[2].alive)
        {
            mainCamera_ScreenPos = mainWorldCamera.WorldToScreenPoint(monsterRootTrans[2].position);
            Vector3 M = thisCamera.ScreenToWorldPoint(mainCamera_ScreenPos);
			if (MonoSingleton<BattleMgr>.instance.bossBattle && MonoSingleton<BattleMgr>.instance.bossAppearType == 2)
			{
                    M.y += 0.5f;
                }
                else
			{
                M.y += 0.4f;
            }
            M.z = 0;
			monsterGageBar[2].fillAmount = MonoSingleton<BattleMgr>.instance.monsterHpMount[2];
			monsterHpBar[2].transform.position = M;
        }
        else
        {
            monsterHpBar[2].transform.position = v3HidePos;
        }


        if (MonoSingleton<BattleMgr>.instance.monsterStatus[3].alive)
        {
            mainCamera_ScreenPos = mainWorldCamera.WorldToScreenPoint(monsterRootTrans[3].position);
            Vector3 M = thisCamera.ScreenToWorldPoint(mainCamera_ScreenPos);
            M.y -= 0.05f;
            M.z = 0;

			monsterGageBar[3].fillAmount = MonoSingleton<BattleMgr>.instance.monsterHpMount[3];
			monsterHpBar[3].transform.position = M;
        }
        else
        {
            monsterHpBar[3].transform.position = v3HidePos;
        }
    }
	void CheckHp_Gage()
	{
		// Own bars freeze while a character swap is moving; the early return below affects only
		// the enemy bars, because MyHp_Gage has already run.
		if( characChangeMove == false && MonoSingleton<BattleMgr>.instance.changeCharacPos == false )
		{
			MyHp_Gage();
		}
		
		if( MonoSingleton<BattleMgr>.instance.enableBgScrolling)
		{
			return;
		} 
		
		if( !MonoSingleton<BattleMgr>.instance.changeMonsterPos )
			EnemyHp_Gage();
    }

	/// <summary>
	/// Set when a drop lands while a skill animation plays; the next LateUpdate consumes it to
	/// start CheackSkillAction.
	/// </summary>
	bool dragEndWaitProc = false; 
	protected void OnDragEndChangePos()
	{
		int drag1=-1, drag2=-1; 
		int tmpPosData = 0; 
		characChangeMove = false; 
		dragEndWaitProc = false; 

		// While a change, a support move or a death animation is in progress, the drop is
		// discarded and only the first drag flag is cleared, leaving the cursor active.
		if(MonoSingleton<BattleMgr>.instance.changeCharacPosEnable == true ||
		   MonoSingleton<BattleMgr>.instance.supportCharacPosEnable == true ||
		   MonoSingleton<BattleMgr>.instance.deadAniPlaying == true)   // 바꾸기 진행중일때를 차단
		{
			for(int i=0;i<4;i++)
			{
				if(skillUIDrag[i] == true)
				{
					skillUIDrag[i] = false; 
					break;
				}
			}
			D.Log("스킬 안됨 ============================= 1");
			return; 
		}

		// From here on the source flag is cleared and the cursor hidden, even if a later check
		// rejects the drop.
		for(int i=0;i<4;i++)
		{
			if(skillUIDrag[i] == true)
			{
				drag1 = i; 
				skillUIDrag[i] = false; 
                dragCursor.SetActive(false);
                break;
			}
		}
		Ray myRay = thisCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit rayHit;

		// Collider names Sk1 to Sk4 map to slots 0 to 3; a miss or any other collider leaves drag2
		// at -1.
		if (Physics.Raycast(myRay.origin, myRay.direction * 10f, out rayHit))
		{
			if(rayHit.collider.name == "Sk1"){
				drag2 = 0; 
			}
			else if(rayHit.collider.name == "Sk2"){
					drag2 = 1; 
				}
			else if(rayHit.collider.name == "Sk3"){
					drag2 = 2; 
				}
			else if(rayHit.collider.name == "Sk4"){
					drag2 = 3; 
				}
		}

		// Tutorial gating: below phase 25 every drop is ignored, at phase 25 only slot 0 onto slot
		// 2 is accepted, phases 26 to 55 ignore drops, and 56 or later pass.
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial() == true)
		{
			if((int)MonoSingleton<TutorialMgr>.instance.phaseNum < 25)
			{ 
				return; 
			}
			else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_25)
			{
				if(drag1 != 0)
				{
					return; 
				}
				if(drag2 != 2)
					return; 
			}
			else
			{
				if((int)MonoSingleton<TutorialMgr>.instance.phaseNum > 25 && 
				   (int)MonoSingleton<TutorialMgr>.instance.phaseNum < 56)
				{
					return; 
				}
			}
		}

		// Also catches a release where neither source nor target was found, since both are then
		// -1.
		if(drag1 == drag2)
		{
			return;
		}

		if(drag1 < 0 || drag2 < 0)
		{
			return; 
		}

		if(MonoSingleton<BattleMgr>.instance.characStatus[drag1].alive == false ||
		   MonoSingleton<BattleMgr>.instance.characStatus[drag2].alive == false)
		{
			return; 
		}

		if(MonoSingleton<BattleMgr>.instance.characStatus[drag1].dragLock || 
		   MonoSingleton<BattleMgr>.instance.characStatus[drag2].dragLock)
		{
			return; 
		}

		//=========================> SkillUI Lock
		if(MonoSingleton<BattleMgr>.instance.changeCharacPosEnable == true ||
		   MonoSingleton<BattleMgr>.instance.supportCharacPosEnable == true ||
		   MonoSingleton<BattleMgr>.instance.deadAniPlaying == true)   // 바꾸기 진행중일때를 차단
		{
			return; 
		}

		// Freezes the own HP bars through CheckHp_Gage until the swap completes or is rejected.
		characChangeMove = true; 

		// Swaps the mapping entries, e.g. {0,1,2,3} with drag1 0 and drag2 2 becomes {2,1,0,3}.
		tmpPosData = posChangeData[drag2]; 
		posChangeData[drag2] = posChangeData[drag1]; 
		posChangeData[drag1] = tmpPosData; 

		// If either character is still animating a skill, the pair is stored and applied later by
		// the coroutine.
		if(MonoSingleton<BattleMgr>.instance.skillPlayAni[drag1] == true ||
		   MonoSingleton<BattleMgr>.instance.skillPlayAni[drag2] == true)
		{
			startDragNum = drag1; 
			endDragNum = drag2; 
			dragEndWaitProc = true; 
			return; 
		}

		// A coroutine is already polling, and it reads startDragNum and endDragNum on each pass,
		// so overwriting them redirects it to the latest drop.
		if(dragCheckWaiting == true)
		{
			startDragNum = drag1; 
			endDragNum = drag2; 
			return;
		}
		SetChangeCharacPosStart(drag1, drag2); 
	}

	bool dragCheckWaiting = false; 
	/// <summary>
	/// Polls once per frame end until neither slot animates, then applies the stored pair;
	/// dragCheckWaiting is true during the SetChangeCharacPosStart call, which enables its
	/// reverse-pair cancel path.
	/// </summary>
	IEnumerator CheackSkillAction()
	{
		dragCheckWaiting = true; 
		while(true) 
		{
			if(MonoSingleton<BattleMgr>.instance.skillPlayAni[startDragNum] == false &&
			   MonoSingleton<BattleMgr>.instance.skillPlayAni[endDragNum] == false)
			{
				break; 
			}
			yield return new WaitForEndOfFrame(); 
		}
		SetChangeCharacPosStart(startDragNum, endDragNum); 
		// Both flags end up reflecting whether BattleMgr accepted the change, so a cancelled swap
		// clears the waiting state.
		characChangeMove = MonoSingleton<BattleMgr>.instance.changeCharacPosEnable; 
		dragCheckWaiting = characChangeMove; 
	}

	TweenPosition moveUI1, moveUI2; 
	/// <summary>
	/// Slides the two slots to each other's rest position over 0.2/SPEED seconds, e.g. SPEED 2
	/// gives 0.1 s, with the panel at half alpha meanwhile.
	/// </summary>
	public IEnumerator SetChangeUI_Position(int mNum1, int mNum2)
	{
		characUIPanel.alpha = 0.5f; 
		// Resets any earlier tween so that a rapid second swap does not start from a half-finished
		// position.
		if(moveUI1 != null)
		{
			moveUI1.ResetToBeginning(); 
		}
		moveUI1 = TweenPosition.Begin( skillUI_Obj[mNum1], 0.2f/MonoSingleton<BattleMgr>.instance.SPEED, skillUI_OriginPos[mNum2] ); 
		if(moveUI2 != null)
		{
			moveUI2.ResetToBeginning(); 
		}
		moveUI2 = TweenPosition.Begin( skillUI_Obj[mNum2], 0.2f/MonoSingleton<BattleMgr>.instance.SPEED, skillUI_OriginPos[mNum1] ); 
		yield return new WaitForSeconds(0.2f/MonoSingleton<BattleMgr>.instance.SPEED); 
		characUIPanel.alpha = 1f; 
	}

	/// <summary>
	/// Swaps the data behind the two slots and snaps both slot objects back to their own rest
	/// positions, so the content swaps rather than the objects.
	/// </summary>
	public void ChangeCharacterUI_Pos(int mNum1, int mNum2) // UI 이미지 교체 등 
	{
		// 여기서 스탯UI가 char 포지션도 전부 바꿈
		
		string tmpStrName = null; 
		Transform tmpCharacTrans; 

		// 포지션 교체 
		tmpCharacTrans = characRootTrans[mNum2];
		characRootTrans[mNum2] = characRootTrans[mNum1]; 
		characRootTrans[mNum1] = tmpCharacTrans; 

		tmpStrName = characIconSpr[mNum2].spriteName; 
		characIconSpr[mNum2].spriteName = characIconSpr[mNum1].spriteName; 
		characIconSpr[mNum1].spriteName = tmpStrName; 

		// Names are read from characStatus before BattleMgr.ChangeCharacterPosition runs, so they
		// come from the indices as they stood before the swap.
		tmpStrName = MonoSingleton<BattleMgr>.instance.characStatus[mNum2].name;
		characNameLbl[mNum2].text = MonoSingleton<BattleMgr>.instance.characStatus[mNum1].name; 
		characNameLbl[mNum1].text = tmpStrName; 

		skillUI_Obj[mNum1].transform.localPosition = skillUI_OriginPos[mNum1];
		skillUI_Obj[mNum2].transform.localPosition = skillUI_OriginPos[mNum2];

		MonoSingleton<BattleMgr>.instance.ChangeCharacterPosition(mNum1, mNum2); 
		characUIPanel.alpha = 1f; 

		characChangeMove = false; 
		if(dragCheckWaiting == true)
		{
			dragCheckWaiting = false; 
		}
	}

	void AlphaHp_Gage() // HP 게이지 보이고 숨기기 
	{
		// LateUpdate calls this after CheckHp_Gage, so the 40 is added to freshly placed bars; a
		// bar that was not repositioned that frame is raised again on top of the last raise.
		if (gageEvent)
		{
			for (int i = 0; i < MonoSingleton<BattleMgr>.instance.MEMBER_COUNT; i++)
			{
				if (i == 0 || i == 2)
				{
					characHpBar[i].transform.SetLocalPositionY(characHpBar[i].transform.localPosition.y + 40);
					monsterHpBar[i].transform.SetLocalPositionY(monsterHpBar[i].transform.localPosition.y + 40);
				}
			}
			// The exact float compare works because the same literal was stored, and it skips
			// reassigning alpha every frame.
			if (characGageBar[0].alpha == 0.6f)
				return;

			for (int i = 0; i < MonoSingleton<BattleMgr>.instance.MEMBER_COUNT; i++)
			{
				characGageBar[i].alpha = 0.6f;
				characHpBar[i].alpha = 0.6f;
				monsterGageBar[i].alpha = 0.6f;
				monsterHpBar[i].alpha = 0.6f;
			}
			return;
		}
		if (characGageBar[0].alpha == 1f)
			return;

		for (int i = 0; i < MonoSingleton<BattleMgr>.instance.MEMBER_COUNT; i++)
		{
			characGageBar[i].alpha = 1f;
			characHpBar[i].alpha = 1f;
			monsterGageBar[i].alpha = 1f;
			monsterHpBar[i].alpha = 1f;
		}

	}

    void LateUpdate()
    {
        // Gauges are not updated while eBattlePhase is 20, and the panel is dimmed with all drag
        // flags cleared.
        if (MonoSingleton<BattleMgr>.instance.eBattlePhase != 20)
            CheckHp_Gage();
        AlphaHp_Gage();

        if (MonoSingleton<BattleMgr>.instance.eBattlePhase == 20 ||
            MonoSingleton<BattleMgr>.instance.skillEventStart == true ||
            MonoSingleton<BattleMgr>.instance.supportCharacPosEnable == true ||
            MonoSingleton<BattleMgr>.instance.deadAniPlaying == true)
        {
            characUIPanel.alpha = 0.5f;
            skillUIDrag[0] = skillUIDrag[1] = skillUIDrag[2] = skillUIDrag[3] = false;
            return; 
        }
        else if (MonoSingleton<BattleMgr>.instance.eBattleCondition == 5)
        {
			InitSkillUI_Position(); 
			return; 
		}

		// Starting the coroutine from here runs it one frame after the deferred drop.
		if(dragEndWaitProc == true)
		{
			StartCoroutine(CheackSkillAction());
			dragEndWaitProc = false; 
			return; 
		}

		if(characUIPanel.alpha != 1)
		{
			characUIPanel.alpha = 1f; 
		}
		
		// Drags are frozen, and not cleared, while a change is in progress, unlike the states
		// checked above.
		if(MonoSingleton<BattleMgr>.instance.changeCharacPosEnable == true ||
		   MonoSingleton<BattleMgr>.instance.supportCharacPosEnable == true ||
		   MonoSingleton<BattleMgr>.instance.deadAniPlaying == true)   // 바꾸기 진행중일때를 차단
		{
			return; 
		}
		
		if( skillUIDrag[0] || skillUIDrag[1] || skillUIDrag[2] || skillUIDrag[3] )
		{
			// The cursor follows the pointer at most every 0.04 s of real time; the release is
			// detected only on frames where the button is not held.
			if (Input.GetMouseButton(0) && lastShotTime + 0.04 < Time.realtimeSinceStartup)
			{
				// A depth of 1 places the projected point in front of thisCam; z is then flattened
				// to 0.
				mousePos = thisCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
				dragCursor.transform.position = new Vector3(mousePos.x, mousePos.y, 0);

				// Keeps the cursor inside x from -2.9 to 2.85 and y from -4.85 to -1.45 in world
				// units.
				if (dragCursor.transform.position.x >= 2.85f)
				{
					dragCursor.transform.SetPositionX(2.85f);
				}
				else if (dragCursor.transform.position.x < -2.9f)
				{
					dragCursor.transform.SetPositionX(-2.9f);
				}

				if (dragCursor.transform.position.y >= -1.45f)
				{
					dragCursor.transform.SetPositionY(-1.45f);
				}
				else if (dragCursor.transform.position.y <= -4.85f)
				{
					dragCursor.transform.SetPositionY(-4.85f);
				}

				lastShotTime = Time.realtimeSinceStartup;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				OnDragEndChangePos();
			}
		}
    }


	public void OnDestroy()
	{
	}
}
