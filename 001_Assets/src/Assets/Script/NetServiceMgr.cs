/*
 * Keeps the player's card, item and consumable inventories on the singleton network manager. It
 * sorts card arrays in place, inserts and removes entries in originDeck, picks a five-card deck
 * automatically by a power score, and saves small settings as byte arrays through NGUITools.
 * LateUpdate drives the flow. When network handlers raise flags such as initCardInven, pushNewCard
 * or trainCard, it copies server data into myCardDeck and originDeck, loads the saved settings,
 * and then shows popups chosen by showPopupNum. The time helpers turn server epoch seconds into
 * DateTime values shifted by userData.tZone and measure them against currSerNowTime instead of the
 * device clock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
	/// <summary>
	/// Copies the first materialCardTotalCnt entries into myCardDeckList, sorts that list and
	/// writes it back in order. Each comparator builds a key of primary value * 1000000 + id, so
	/// cards with equal primary values fall back to id order. For example, grade 3 id 120 gives
	/// 3000120 and grade 2 id 999 gives 2000999, so in case 0 the grade 2 card comes first. An
	/// unknown sort type leaves the order unchanged but still records currMaterialSortType.
	/// </summary>
	public void SortMaterialCardInven(int mSortType)
    {
        currMaterialSortType = mSortType;
        // myCardDeckList is rebuilt here and again in SortMyCharacInven, so it only holds
        // whichever inventory was sorted last.
        myCardDeckList = new List<CSMyCardDeck>();

        for (int i = 0; i < materialCardTotalCnt; i++)
        {
            myCardDeckList.Add(materialCard[i]);
        }

        switch (mSortType)
        {
            case 0: //rarity A -> Z
                // A negative difference places a before b, so the smaller key comes first and
                // grades run from low to high.
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (a.grade * 1000000 + a.id) - (b.grade * 1000000 + b.id);
                });
                break;

            case 1: //rarity Z -> A
                // The operands are swapped compared with case 0, which reverses the order to high
                // grade first.
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (b.grade * 1000000 + b.id) - (a.grade * 1000000 + a.id);
                });
                break;

            case 2: // squad A -> Z
                // The corps value comes from SysDataMgr, looked up by the id as a string each time
                // a pair is compared. The id only matters between cards of the same corps.
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return 
                        (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(a.id.ToString()) * 1000000 + a.id) -
                        (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(b.id.ToString()) * 1000000 + b.id); 
                });
                break;

            case 3: //squad Z -> A
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return 
                        (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(b.id.ToString()) * 1000000 + b.id) - 
                        (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(a.id.ToString()) * 1000000 + a.id);
                });
                break;

            case 4: //level high
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (a.level * 1000000 + a.id) - (b.level * 1000000 + b.id);
                });
                break;

            case 5: // lv low
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (b.level * 1000000 + b.id) - (a.level * 1000000 + a.id);
                });
                break;
        }

        // Writes the sorted order back over the same prefix of materialCard. Entries past
        // materialCardTotalCnt are not touched.
        for (int i = 0; i < materialCardTotalCnt; i++)
        {
            materialCard[i] = myCardDeckList[i];
        }
    }



    /// <summary>
    /// Rebuilds myCardDeck at full bag size. Every slot first gets a blank CSMyCardDeck, and the
    /// first myCardDeckTotalCnt slots then take the matching originDeck entries, so the tail stays
    /// blank rather than null.
    /// </summary>
    void RefreshMyCardDeck_Origin()
    {
        myCardDeck = null;

        //카드 인벤에 대한 예외처리 +@
        myCardDeck = new CSMyCardDeck[MAX_CARD_BAG];

        for (int i = 0; i < MAX_CARD_BAG; i++)
        {
            myCardDeck[i] = new CSMyCardDeck();

            if (i < myCardDeckTotalCnt)
            {
                myCardDeck[i] = originDeck[i];
            }
        }
    }

    /// <summary>
    /// Compacts originDeck by dropping every entry whose slot equals mSlot, keeping the survivors
    /// in their old order. Positions at and after the new count keep their previous contents.
    /// Example: slots 5, 7, 9 with mSlot 7 become 5, 9, 9 with originDeckTotalCnt 2. If no slot
    /// matches, the count stays the same.
    /// </summary>
    void DeleteMyCardDeck_Origin(int mSlot)
    {
        int i = 0;
        int count = 0;
        int newCnt = 0;
        CSMyCardDeck[] tmpBagDeck = new CSMyCardDeck[originDeckTotalCnt];

        for (i = 0; i < originDeckTotalCnt; i++)
        {
            if (originDeck[i].slot != mSlot)
            {
                tmpBagDeck[count] = new CSMyCardDeck();
                tmpBagDeck[count] = originDeck[i];

                count++;
            }
        }

        newCnt = count;

        for (i = 0; i < newCnt; i++)
        {
            originDeck[i] = tmpBagDeck[i];
        }

        originDeckTotalCnt = newCnt;
    }

    /// <summary>
    /// Rebuilds originDeck at MAX_CARD_BAG size and inserts the new card at index mSlot - 1, moving
    /// later entries up by one. Example: entries A, B, C with mSlot 2 become A, new, B, C with a
    /// count of 4. If mSlot - 1 is outside 0 to the new count minus 1, no index matches and the
    /// last position gets the blank extra element of tmpBagDeck.
    /// </summary>
    void PushMyCardDeck_Origin(int mID, int mSlot, int mGrade, int mLv, int reqTime, int mOp1, int mOp2, int mOp3)
    {
        int i;
        int count = 0;
        int tmcnt = 0;

        // One element longer than the old count, so the extra position holds a blank card that the
        // copy loop below never overwrites.
        CSMyCardDeck[] tmpBagDeck = new CSMyCardDeck[originDeckTotalCnt + 1];

        // Keeps the old count because originDeckTotalCnt is raised before the rebuild loop runs.
        tmcnt = originDeckTotalCnt;


        for (i = 0; i < (originDeckTotalCnt + 1); i++)
        {
            tmpBagDeck[i] = new CSMyCardDeck();
        }

        for (i = 0; i < originDeckTotalCnt; i++)
        {
            tmpBagDeck[i] = originDeck[i];
        }

        count = 0;

        originDeck = null;
        originDeckTotalCnt = tmcnt + 1;

        originDeck = new CSMyCardDeck[MAX_CARD_BAG];

        for (i = 0; i < MAX_CARD_BAG; i++)
        {
            originDeck[i] = new CSMyCardDeck();
        }

        for (i = 0; i < originDeckTotalCnt; i++)
        {
            // The slot number is used as a 1-based position here.
            if (i == (mSlot - 1))
            {
                originDeck[i].id = mID;
                originDeck[i].slot = mSlot;
                originDeck[i].grade = mGrade;
                originDeck[i].level = mLv;
                originDeck[i].regEpoc = reqTime;
                originDeck[i].opt1 = mOp1;
                originDeck[i].opt2 = mOp2;
                originDeck[i].opt3 = mOp3;
            }
            else
            {
                originDeck[i] = tmpBagDeck[count];
                count++;
            }
        }

        tmpBagDeck = null;
    }

    /// <summary>
    /// Sorts the first myCardDeckTotalCnt cards of myCardDeck with the same key scheme as the
    /// material sort and adds subset and corps orders. It marks the card at currSelectIndex1 before
    /// sorting and looks it up again afterwards, so the selection follows the card to its new
    /// index. Example: if the selected card at index 0 moves to index 3, currSelectIndex1 becomes
    /// 3.
    /// </summary>
    public void SortMyCharacInven(int mSortType)
    {
        currSortType = mSortType;

        myCardDeckList = new List<CSMyCardDeck>();
     
        for (int i = 0; i < myCardDeckTotalCnt; i++)
        {
            // Only the card at the current selection index gets true, and every other card is
            // reset to false, so at most one card carries the flag through the sort.
            myCardDeck[i].selected = i == MonoSingleton<MainMenuManager>.instance.currSelectIndex1;
            myCardDeckList.Add(myCardDeck[i]);

            // Copies subset from the first cardInfoList entry with the same id. With no match, the
            // card keeps whatever subset it had before. Cases 6 and 7 depend on this value.
            for (int j = 0; j < MonoSingleton<SysDataMgr>.instance.characterInf.Length; j++)
            {
                if (myCardDeckList[i].id == cardInfoList[j].id)
                {
                    myCardDeckList[i].subset = cardInfoList[j].subset;
                    break;
                }
            }
        }

        switch (mSortType)
        {
            case 0: //rarity A -> Z
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (a.grade * 1000000 + a.id) - (b.grade * 1000000 + b.id);
                });
                break;

            case 1: //rarity Z -> A
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (b.grade * 1000000 + b.id) - (a.grade * 1000000 + a.id);
                });
                break;

            case 2: // career A -> Z
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (a.grade * 1000000 + a.id) - (b.grade * 1000000 + b.id);
                });
                break;

            case 3: //career Z -> A
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (b.grade * 1000000 + b.id) - (a.grade * 1000000 + a.id);
                });
                break;
            
            case 4: //level high
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (a.level * 1000000 + a.id) - (b.level * 1000000 + b.id);
                });
                break;

            case 5: // lv low
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return (b.level * 1000000 + b.id) - (a.level * 1000000 + a.id);
                });
                break;
                 
             case 6://Type high
                 // Orders by subset, which the loop above has just filled, with id breaking ties.
                 myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                 {
                     return (a.subset * 1000000 + a.id ) - (b.subset * 1000000 + b.id );
                 });
                 break;

             case 7://Type low
                 myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                 {
                     return (b.subset * 1000000 + b.id)- (a.subset * 1000000 + a.id);
                 });
                 break;

            case 8: // squad A -> Z
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return 
                        (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(a.id.ToString()) * 1000000 + a.id) -
                        (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(b.id.ToString()) * 1000000 + b.id); 
                });
                break;

            case 9: //squad Z -> A
                myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b)
                {
                    return 
                        (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(b.id.ToString()) * 1000000 + b.id) - 
                        (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(a.id.ToString()) * 1000000 + a.id);
                });
                break;
        }

        for (int i = 0; i < myCardDeckTotalCnt; i++)
        {
            myCardDeck[i] = myCardDeckList[i];

            // Finds the card that kept the selected flag and moves the shared selection index to
            // its new position.
            if (myCardDeck[i].selected)
            {
                MonoSingleton<MainMenuManager>.instance.currSelectIndex1 = i;
            }
        }
    }

    /// <summary>
    /// Applies the training result (trainlv, trainexp) to the selected card only when that card's
    /// slot equals trainslot. Otherwise it only clears fxAnimScenePlaying. If the level went up,
    /// checkCardLvUp is set and fxAnimScenePlaying is left as it is. If not, it is cleared at the
    /// end. LateUpdate calls this when trainCard is set.
    /// </summary>
    void SetTrainCardRet()
    {
        if (trainslot != myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot)
        {
            MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying = false;
            return;
        }

        // The level-up check runs before the level is overwritten. This method only ever sets
        // checkCardLvUp to true and never clears it.
        if (trainlv > myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level)
            checkCardLvUp = true;
        
        myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level = trainlv;
        myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].cLvExp = trainexp;
        MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;

        if (checkCardLvUp){
            return;
        }

        MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying = false;
    }
    
    /// <summary>
    /// Picks the category from the item id divided by 100000 with integer division. Example: 200315
    /// gives 2, which is WEAPON. 99999 gives 0 and 512000 gives 5, and both of those return NONE.
    /// </summary>
    public ITEM_TYPE CheckItemType(int mItemID)
    {
        if (mItemID / 100000 == 1)
            return ITEM_TYPE.CHARACTER;

        else if (mItemID / 100000 == 2)
            return ITEM_TYPE.WEAPON;

        else if (mItemID / 100000 == 3)
            return ITEM_TYPE.ARMOR;

        else if (mItemID / 100000 == 4)
            return ITEM_TYPE.NORMAL;

        return ITEM_TYPE.NONE;
    }

    /// <summary>
    /// Scans every expendInven entry with an item code from 400001 to 400004 inclusive and returns
    /// the count of the last one found. It returns 0 when none is found or the inventory is empty.
    /// </summary>
    public int GetStaminaPortionCnt()
    {
        int i = 0;
        int result = 0;

        if (expendInvenCount == 0)
            return 0;

        for (i = 0; i < expendInvenCount; i++)
        {
            if (expendInven[i].itemcode >= 400001 && expendInven[i].itemcode <= 400004)
            {
                result = expendInven[i].count;
            }
        }

        return result;
    }
    
    /// <summary>
    /// Returns the slot of the first entry in the same code range that still has a positive count,
    /// or -1 when there is no such entry.
    /// </summary>
    public int GetStaminaPortionSlot()
    {
        int i = 0;
        int result = -1;

        if (expendInvenCount == 0)
            return result;

        for (i = 0; i < expendInvenCount; i++)
        {
            if (expendInven[i].itemcode >= 400001 && expendInven[i].itemcode <= 400004 &&
               expendInven[i].count > 0 )
            {
                result = expendInven[i].slot;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Writes viewScenario with Utils.SetInt, starting at offset 0, and saves the buffer under its
    /// file name.
    /// </summary>
    public void SaveScenario()
	{
		Byte[] dat = new Byte[4];
		int offset = 0;

        Utils.SetInt(dat, ref offset, viewScenario);
        NGUITools.Save("Scene.dat", dat);
	}

	public void LoadScenario()
	{
		// A null result means nothing has been saved yet, and in that case viewScenario keeps its
		// current value.
		Byte[] dat = NGUITools.Load( "Scene.dat" );

		if (dat == null){
			return;
		}

		int offset = 0;
        viewScenario = Utils.GetInt(dat, ref offset);
	}

    /// <summary>
    /// Uses the same single-int format as the scenario save, for tutoPhase. LoadTuto reads it back
    /// from offset 0.
    /// </summary>
    public void SaveTuto()
    {
        Byte[] dat = new Byte[4];
        int offset = 0;

        Utils.SetInt(dat, ref offset, tutoPhase);
        NGUITools.Save("TAXU7TFOO.dat", dat);
    }

    public void LoadTuto()
    {
        Byte[] dat = NGUITools.Load("TAXU7TFOO.dat");

        if (dat == null)
        {
            return;
        }

        int offset = 0;
        tutoPhase = Utils.GetInt(dat, ref offset);
    }

    /// <summary>
    /// Uses the same single-int format for albumSortDat. LoadAlbumSort leaves the field unchanged
    /// when the file is missing.
    /// </summary>
    public void SaveAlbumSort()
    {
        Byte[] dat = new Byte[4];
        int offset = 0;

        Utils.SetInt(dat, ref offset, albumSortDat);
        NGUITools.Save("albumSortDat.dat", dat);
    }

    public void LoadAlbumSort()
    {
        Byte[] dat = NGUITools.Load("albumSortDat.dat");

        if (dat == null)
        {
            return;
        }

        int offset = 0;
        albumSortDat = Utils.GetInt(dat, ref offset);
    }
    
     /// <summary>
     /// The buffer is larger than one int, but only giftSortDat is written at the start, and
     /// LoadGiftSort reads only that first int.
     /// </summary>
     public void SaveGiftSort()
    {
        Byte[] dat = new Byte[8];
        int offset = 0;

        Utils.SetInt(dat, ref offset, giftSortDat);
        NGUITools.Save("giftSort.dat", dat);
    }

    void LoadGiftSort()
    {
        Byte[] dat = NGUITools.Load("giftSort.dat");

        if (dat == null)
        {
            return;
        }

        int offset = 0;
        giftSortDat = Utils.GetInt(dat, ref offset);
    }
    
    /// <summary>
    /// Writes the seven cardSortDat values in index order. LoadCardSort reads seven ints back in
    /// the same order, so the two loops must stay in step.
    /// </summary>
    public void SaveCardSort()
    {
        int i = 0;
        Byte[] dat = new Byte[50];
        int offset = 0;

        for(i=0;i<7;i++)
        Utils.SetInt(dat, ref offset, cardSortDat[i]);
        NGUITools.Save("cardSort.dat", dat);
    }

    void LoadCardSort()
    {
        int  i = 0;
        Byte[] dat = NGUITools.Load("cardSort.dat");

        if (dat == null)
        {
            return;
        }

        int offset = 0;
        for (i = 0; i < 7; i++)
            cardSortDat[i] = Utils.GetInt(dat, ref offset);
    }
    
    /// <summary>
    /// Stores one byte per entry for CARD_BOOK_TOTAL entries. The cast to byte keeps only the low 8
    /// bits of each value.
    /// </summary>
    public void SaveItemSort()
    {
        int i = 0;
        Byte[] dat = new Byte[CARD_BOOK_TOTAL];
        int offset = 0;

        for(i=0;i<CARD_BOOK_TOTAL;i++)
            Utils.SetByte(dat, ref offset, (byte)cardNewSet[i]);
        NGUITools.Save("itemSort.dat", dat);
    }

    /// <summary>
    /// Saves cardNewSet one byte per entry. LoadCardNew reads the same number of bytes back in the
    /// same order.
    /// </summary>
    public void SaveCardNew()
    {
        int i = 0;
        Byte[] dat = new Byte[CARD_BOOK_TOTAL];
        int offset = 0;

        for(i=0;i<CARD_BOOK_TOTAL;i++)
            Utils.SetByte(dat, ref offset, (byte)cardNewSet[i]);
        NGUITools.Save("Axx7New.dat", dat);
    }

    public void LoadCardNew()
    {
        int i = 0;
        Byte[] dat = NGUITools.Load("Axx7New.dat");

        if (dat == null)
        {
            return;
        }

        int offset = 0;
        for (i = 0; i < CARD_BOOK_TOTAL; i++)
            cardNewSet[i] = Utils.GetByte(dat, ref offset);
    }

    /// <summary>
    /// nSlot is 1-based, so slot 1 marks index 0. A value of 1 means the item has been seen.
    /// </summary>
    public void ClickedNewItem(int nSlot)
    {
        ItemNewSet[nSlot - 1] = 1;
    }

    /// <summary>
    /// Returns true only while the entry is still 0, that is, before ClickedNewItem has marked it.
    /// </summary>
    public bool isNewItem(int nSlot)
    {
        if (ItemNewSet[nSlot - 1] == 0)
            return true;

        return false;
    }

    /// <summary>
    /// Persists ItemNewSet in the same byte-per-entry layout. LoadItemNew restores it only when the
    /// file exists.
    /// </summary>
    public void SaveItemNew()
    {
        int i = 0;
        Byte[] dat = new Byte[CARD_BOOK_TOTAL];
        int offset = 0;

        for(i=0;i<CARD_BOOK_TOTAL;i++)
            Utils.SetByte(dat, ref offset, (byte)ItemNewSet[i]);
        NGUITools.Save("ItemNew.dat", dat);
    }

    public void LoadItemNew()
    {
        int i = 0;
        Byte[] dat = NGUITools.Load("ItemNew.dat");

        if (dat == null)
        {
            return;
        }

        int offset = 0;
        for (i = 0; i < CARD_BOOK_TOTAL; i++)
            ItemNewSet[i] = Utils.GetByte(dat, ref offset);
    }

    /// <summary>
    /// Scans the whole myCardDeck array, including blank entries past the card count, and returns
    /// the grade of the first card with that slot, or 0 when no card matches. The getters below use
    /// the same lookup for level, options, weapon and defence.
    /// </summary>
    public int GetCaraGradeFromMyDeck(int mSlot)
    {
        for (int i = 0; i < myCardDeck.Length; i++)
            if (myCardDeck[i].slot == mSlot)
                return myCardDeck[i].grade;

        return 0;
    }

    public int GetCaraLevelFromMyDeck(int mSlot)
    {
        for (int i = 0; i < myCardDeck.Length; i++)
            if (myCardDeck[i].slot == mSlot)
            {

                return myCardDeck[i].level;
            }

        return 0;
    }

    public int GetCaraOpt1_FromMyDeck(int mSlot)
    {
        for (int i = 0; i < myCardDeck.Length; i++)
            if (myCardDeck[i].slot == mSlot)
                return myCardDeck[i].opt1;

        return 0;
    }

    public int GetCaraOpt2_FromMyDeck(int mSlot)
    {
        for (int i = 0; i < myCardDeck.Length; i++)
            if (myCardDeck[i].slot == mSlot)
                return myCardDeck[i].opt2;

        return 0;
    }

    public int GetCaraOpt3_FromMyDeck(int mSlot)
    {
        for (int i = 0; i < myCardDeck.Length; i++)
            if (myCardDeck[i].slot == mSlot)
                return myCardDeck[i].opt3;

        return 0;
    }    

    public int GetCharacWeaponAttack(int mSlot)
    {
        for (int i = 0; i < myCardDeck.Length; i++)
            if (myCardDeck[i].slot == mSlot)
                return myCardDeck[i].weapon;


        return 0;
    }

    public int GetCharacDefHp(int mSlot)
    {
        for (int i = 0; i < myCardDeck.Length; i++)
            if (myCardDeck[i].slot == mSlot)
                return myCardDeck[i].defence;


        return 0;
    }

    /// <summary>
    /// Zeroes the five ID and slot entries of the deck numbered SetDeckSystem.setDeckNumber. For
    /// the first open panel among UiCharaInfo, UiCombatPlace and UiEvent, it also clears a name
    /// entry and resets that panel's isCancel.
    /// </summary>
    public void InitMyDeckSet()
    {
        for (int i = 0; i < 5; i++)
        {
            myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] = 0;
            myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] = 0;
            
            if (mainMenuManager.UiCharaInfo)
            {
                UI_CharacterInfo.deckSetCharacterObjName[SetDeckSystem.setDeckNumber * 5 + 1] = null;
                UI_CharacterInfo.isCancel = false;
            }
            else if (mainMenuManager.UiCombatPlace)
            {
                UI_CombatPlace.deckSetCharacterObjName[SetDeckSystem.setDeckNumber * 5 + 1] = null;
                UI_CombatPlace.isCancel = false;
            }
            else if (mainMenuManager.UiEvent)
            {
                UI_Event.deckSetCharacterObjName[SetDeckSystem.setDeckNumber * 5 + 1] = null;
                UI_Event.isCancel = false;
            }
            
        }


    }

    /// <summary>
    /// Fills the current deck with five cards. It keeps the first myCardDeckTotalCnt originDeck
    /// entries that pass CheckAllEnableCard, orders them by Atk + Hp / 4 from high to low with
    /// higher grade first on ties, and then takes cards in that order while skipping any id already
    /// chosen. Example: Atk 100 with Hp 400 scores 200, and Atk 150 with Hp 100 scores 175, so the
    /// first card ranks higher.
    /// </summary>
    public void SetMyDeckAutoSetting()
    {
        int i,j;
        bool existFlg = false;
        int enableCount=0;
        int seltCount = 0;
        int[] selSlot = new int[5];
        int[] selId = new int[5];
        int setcount = 0;
        int arrayc = 0;

        //가능한 카드갯수
        for(i=0; i<myCardDeckTotalCnt;i++)
        {
            if(CheckAllEnableCard(originDeck[i].slot))
                enableCount++;
        }

        // With fewer than five eligible cards, the method returns and the deck stays as it was.
        if (enableCount < 5)
            return;

        CSMyCardDeck[] memDeck = new CSMyCardDeck[myCardDeckTotalCnt];

        for(i=0;i<myCardDeckTotalCnt;i++)
        {
            if(CheckAllEnableCard( originDeck[i].slot ))
            {
                memDeck[seltCount] = new CSMyCardDeck();
                memDeck[seltCount] = originDeck[i];
                seltCount++;
            }
        }        

        arrayc = seltCount;
        CSMyCardDeck tempMyDeck = new CSMyCardDeck();

        // An exchange sort. Whenever a later card beats position i, the two swap, so position i
        // ends up holding the best of the rest. Atk and Hp are recomputed from SysDataMgr and
        // stored on the cards. Hp / 4 is integer division, so Hp 103 adds 25.
        for (i = 0; i < arrayc - 1; i++)
        {
            memDeck[i].Atk = MonoSingleton<SysDataMgr>.instance.GetCharacAtk(("" + memDeck[i].id), memDeck[i].level);
            memDeck[i].Hp = MonoSingleton<SysDataMgr>.instance.GetCharacHp(("" + memDeck[i].id), memDeck[i].level);
            
            for (j = i + 1; j < arrayc; j++)
            {
                memDeck[j].Atk = MonoSingleton<SysDataMgr>.instance.GetCharacAtk(("" + memDeck[j].id), memDeck[j].level);
                memDeck[j].Hp = MonoSingleton<SysDataMgr>.instance.GetCharacHp(("" + memDeck[j].id), memDeck[j].level);

                if (memDeck[i].Atk + (memDeck[i].Hp / 4) < memDeck[j].Atk + (memDeck[j].Hp / 4))
                {
                    tempMyDeck = memDeck[i];
                    memDeck[i] = memDeck[j];
                    memDeck[j] = tempMyDeck;
                }
                else if(memDeck[i].Atk + (memDeck[i].Hp / 4) == memDeck[j].Atk + (memDeck[j].Hp / 4)){
                    if (memDeck[i].grade < memDeck[j].grade)
                    {
                        tempMyDeck = memDeck[i];
                        memDeck[i] = memDeck[j];
                        memDeck[j] = tempMyDeck;
                    }
                }
            }
        }

        // The top-scoring card is always the first pick.
        selSlot[0] = memDeck[0].slot;
        selId[0] = memDeck[0].id;
        setcount++;

        //first error check
        for (j = 0; j < arrayc; j++)
        {
            if (selId[0] != memDeck[j].id)
            {
                selSlot[1] = memDeck[j].slot;
                selId[1] = memDeck[j].id;
                setcount++;
                break;
            }
        }

        // Fills the remaining picks in ranked order and skips any id already selected, so the same
        // character id is never placed twice. The loop stops once five are chosen.
        for (i = 0; i < arrayc; i++)
        {
            existFlg = false;
            if (setcount == 5)
            {
                break;
            }

            for (j = 0; j < setcount; j++)
            {
                if (selId[j] == memDeck[i].id)
                {
                    existFlg = true;
                    break;
                }
            }

            if (existFlg)
            {
                continue;
            }
            
            selSlot[setcount] = memDeck[i].slot;
            selId[setcount] = memDeck[i].id;
            setcount++;
        }

        if (setcount < 5)
        {
            for (i = 0; i < arrayc; i++)
            {
                existFlg = false;
                if (setcount == 5)
                {
                    break;
                }

                for (j = 0; j < setcount; j++)
                {
                    if (selId[j] == memDeck[i].id)
                    {
                        existFlg = true;
                        break;
                    }
                }

                if (existFlg)
                {
                    continue;
                }

                selSlot[setcount] = memDeck[i].slot;
                selId[setcount] = memDeck[i].id;
                setcount++;
            }
        }

        // If fewer than five distinct ids exist, the unfilled entries are still 0 and are written
        // into the deck as 0.
        for (i = 0; i < 5; i++)
        {
            myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] = selId[i];
            myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] = selSlot[i];
        }
    }

    /// <summary>
    /// mTime holds epoch seconds as text, and double.Parse throws on non-numeric input. The value
    /// is turned into a UTC DateTime and shifted by tZone hours. The next refill is set
    /// STAMINA_RECOVER_MIN minutes later. Example: "3600" with tZone 9 gives the epoch plus 10
    /// hours.
    /// </summary>
    public void StartStaminaTimer(string mTime)
    {
        System.DateTime currTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).
                                          AddSeconds(double.Parse(mTime)).ToUniversalTime().AddHours(userData.tZone);

        stamina_ProcTime = currTime;
        stamina_FillTime = currTime.AddMinutes(MonoSingleton<SysDataMgr>.instance.STAMINA_RECOVER_MIN);

        MonoSingleton<SysDataMgr>.instance.SYS_SetGameTimer();
    }

    /// <summary>
    /// mRecoverTime is subtracted from STAMINA_RECOVER_MIN, and the difference is added as seconds.
    /// Example: 300 - 120 schedules the refill 180 seconds after the processing time.
    /// </summary>
    public void StartStaminaTimer(string mTime, int mRecoverTime)
    {
        System.DateTime currTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).
                                          AddSeconds(double.Parse(mTime)).ToUniversalTime().AddHours(userData.tZone);

        stamina_ProcTime = currTime;
        stamina_FillTime = currTime.AddSeconds(MonoSingleton<SysDataMgr>.instance.STAMINA_RECOVER_MIN - mRecoverTime);

        MonoSingleton<SysDataMgr>.instance.SYS_SetGameTimer();
    }

    /// <summary>
    /// The reverse of the conversion above: the seconds between the server "now" and the
    /// tZone-shifted epoch. Convert.ToInt32 rounds to the nearest whole number and throws
    /// OverflowException when the value is outside the int range.
    /// </summary>
    public int ChangeEpocTime()
    {
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        TimeSpan secDiff = GetCurrUtcNow() - epoch.ToUniversalTime().AddHours(userData.tZone);

        return System.Convert.ToInt32(secDiff.TotalSeconds);
    }

    /// <summary>
    /// Unlike the overload above, this one truncates through an int cast, then subtracts mAddSec,
    /// which gives a timestamp that many seconds in the past.
    /// </summary>
    public int ChangeEpocTime(int mAddSec)
    {
        int resultSec = 0;
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        TimeSpan secDiff = GetCurrUtcNow() - epoch.ToUniversalTime().AddHours(userData.tZone);

        resultSec = (int)secDiff.TotalSeconds - mAddSec;

        return resultSec;
    }

    /// <summary>
    /// Uses the same epoch-plus-tZone conversion as StartStaminaTimer. Formatting the int and
    /// parsing it again yields the same number.
    /// </summary>
    public System.DateTime GetChangeDateTime(int mTime)
    {
        return new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
               .AddSeconds(double.Parse(mTime.ToString())).ToUniversalTime().AddHours(userData.tZone);
    }

    /// <summary>
    /// Positive while mTime is still in the future, and negative once it has passed.
    /// </summary>
    public int GetRemainDayTime(int mTime)
    {
        return (int)(GetChangeDateTime(mTime) - GetCurrUtcNow()).TotalSeconds;
    }

    /// <summary>
    /// Hours elapsed since mTime, truncated toward zero, so 119 minutes gives 1.
    /// </summary>
    public int GetCurrProgHourTime(int mTime)
    {
        return (int)(GetCurrUtcNow() - GetChangeDateTime(mTime)).TotalHours;
    }
    public int GetCurrProgMinTime(int mTime)
    {
        return (int)(GetCurrUtcNow() - GetChangeDateTime(mTime)).TotalMinutes;
    }

    /// <summary>
    /// The DateTime overload subtracts the other way, mTime minus now, so it is positive for future
    /// times, the opposite sign of the int overload.
    /// </summary>
    public int GetCurrProgMinTime(System.DateTime mTime)
    {
        return (int)(mTime - GetCurrUtcNow()).TotalMinutes;
    }

    public int GetCurrProgSecTime(System.DateTime mTime)
    {
        return (int)(mTime - GetCurrUtcNow()).TotalSeconds;
    }

    /// <summary>
    /// Every "now" in these helpers comes from currSerNowTime rather than the device clock, so
    /// results are only as current as the last assignment to that field.
    /// </summary>
    public System.DateTime GetCurrUtcNow()
    {
        return currSerNowTime;
    }

    /// <summary>
    /// Removes the first and last characters without checking what they are. For example, "[1,2]"
    /// becomes "1,2". Input shorter than two characters throws ArgumentOutOfRangeException.
    /// </summary>
    public string ClearJsonArray(string mTmpData)
    {
        mTmpData = mTmpData.Remove(0, 1);
        mTmpData = mTmpData.Remove(mTmpData.Length - 1, 1);

        return mTmpData;
    }

    /// <summary>
    /// Builds item entries one index at a time, and index 0 allocates a fresh myItem array of
    /// itemInvenCount blank items, so callers must start at 0. Grade and corps type come from
    /// SysDataMgr. Grade and id are mirrored back into itemInven, and that entry is appended to
    /// myItemList.
    /// </summary>
    public void GetItemListInfomation(int itemID, int itemNumber)
    {
        if (itemNumber == 0)
        {
            myItem = new CSItemInven[itemInvenCount];

            for (int i = 0; i < itemInvenCount; i++)
            {
                myItem[i] = new CSItemInven();
            }
        }

        myItem[itemNumber].corpsType = MonoSingleton<SysDataMgr>.instance.GetItemCorpsType(itemID);
        myItem[itemNumber].grade = MonoSingleton<SysDataMgr>.instance.GetItemGrade(itemID);
        myItem[itemNumber].id = itemID;
        myItem[itemNumber].slot = itemInven[itemNumber].slot;

        itemInven[itemNumber].grade = myItem[itemNumber].grade;
        itemInven[itemNumber].id = myItem[itemNumber].id;

        myItemList.Add(itemInven[itemNumber]);

        if (itemInvenCount <= itemNumber)
        {
            itemNumber = 0;
            isFirstItemSort = true;
        }
    }

	/// <summary>
	/// Runs once per frame in a fixed order: scene binding, error popup, send tracking, purchase
	/// result, at most one card-data update, and then the pending popup.
	/// </summary>
	void LateUpdate()
	{
        // mainMenuManager is looked up only while the main menu scene is loaded and the reference
        // is still null.
        if (Application.loadedLevelName == "3.MainMenu" && mainMenuManager == null)
        {
            mainMenuManager = GameObject.Find("_MainMenuMgr").GetComponent<MainMenuManager>();
        }

        if (netDataError)
        {
            // Shows the data-error popup once, because the flag is cleared right after.
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NET_ERROR,
                                                                 POPUP_TYPE.TOUCH,
                                                                 0, 0,
                                                                 POPUP_REQ_LOCALE.GAME,
                                                                 string.Empty,
                                                                 "NET_ERROR_DATA",
                                                                 true);
            netDataError = false;
        }

        if (state == NET_STATE.SENDED)
        {
            sendStarted = true;
        }

        // While this purchase result is pending with IAPState 100, the frame ends here after
        // IAPState is reset. Card updates and popups wait for the next frame.
        if (currProtocol == "C_INAPP_BILL_GOOGLE_RET" &&
            MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState == 100)
        {
            if (inAppPriceIdx > 90004)
            {
                SendPremium_GetToday(1, 1);
            }
            MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = 0;
            return;
        }

        // The else-if chain handles only one of initCardInven, pushNewCard and trainCard per
        // frame.
        if (initCardInven)
        {
            // Both counts come from the server array length, so myCardDeck and originDeck start
            // with the same number of cards.
            myCardDeckTotalCnt = cardInven.Length;

            originDeckTotalCnt = myCardDeckTotalCnt;

            if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.IP_Release)
            {
                Debug.Log("myCardDeckTotalCnt " + myCardDeckTotalCnt);
            
                Debug.Log("# " + myCardDeck.Length);
            }


            //카드 인벤에 대한 예외처리 +@
            for (int i = 0; i < myCardDeckTotalCnt; i++)
            {
                myCardDeck[i].id = cardInven[i].cardIdx;
                myCardDeck[i].grade = cardInven[i].grade;
                myCardDeck[i].level = cardInven[i].cLevel;
                myCardDeck[i].slot = cardInven[i].slot;
                myCardDeck[i].cLvExp = cardInven[i].cLvExp;
                myCardDeck[i].weapon = cardInven[i].weapon;
                myCardDeck[i].weaponSock = cardInven[i].weaponSock;
                myCardDeck[i].defence = cardInven[i].defence;
                myCardDeck[i].defenceSock = cardInven[i].defenceSock;
                myCardDeck[i].regEpoc = cardInven[i].regEpoc;
                myCardDeck[i].opt1 = cardInven[i].opt1;
                myCardDeck[i].opt2 = cardInven[i].opt2;
                myCardDeck[i].opt3 = cardInven[i].opt3;

                // originDeck receives the same entries that were just filled into myCardDeck.
                originDeck[i] = myCardDeck[i];
            }

            // Saved settings are loaded only after the card data is in place.
            LoadCardSort();
            LoadCardNew();
            LoadItemNew();
            LoadAlbumSort();
            LoadGiftSort();

            // Dropping cardInven means that running this branch again needs a new server payload.
            cardInven = null;

            // An invenGetType of 0 requests a stamina check. Otherwise showPopupNum is set to 11,
            // a value the popup branches below do not act on.
            if(invenGetType == 0)
            {
                SendCheckStamina(0);
            }
            else
            {
                showPopupNum = 11;
            }
            
            initCardInven = false;
        }
        else if (pushNewCard)
        {
            // A newly received card is inserted at level 1.
            PushMyCharacInven(getCha.item, getCha.retSlot, getCha.grade, 1, getCha.epoc, getCha.opt1, getCha.opt2, getCha.opt3);
            pushNewCard = false;
            getChaAniPlay = false;
        }
        else if (trainCard)
        {
            SetTrainCardRet();
            trainCard = false;
        }

        if (showPopupNum == 1)
        {
            // Reset first so the popup is not shown again on the next frame.
            showPopupNum = 0;

            // 메인메뉴 구매시 팝업
            if (BuyingNum > 0)
            {
                // With a purchase count still pending, the request for the current protocol is
                // sent again instead of showing a popup.
                if (currProtocol.Equals("C_INVEN_EXTEND"))
                {
                    MonoSingleton<NetServiceMgr>.instance.SendInvenExtend(BuyItemID);
                }
                else if (currProtocol.Equals("C_SHOP_ITEM_BUY"))
                {
                    MonoSingleton<NetServiceMgr>.instance.SendShopItemBuy(BuyItemID);
                }
            }
            else
            {
                // Ids 10005 to 10007, from either the common selection or the buy popup, get the
                // gold confirmation. Every other purchase gets the item confirmation.
                if ((commonSelectId >= 10005 && commonSelectId <= 10007) || 
                    (MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID >= 10005 && MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID <= 10007))
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GOLD_BUY_OK,
                                                                         POPUP_TYPE.TOUCH,
                                                                         0, 0,
                                                                         POPUP_REQ_LOCALE.MAIN_MENU,
                                                                         string.Empty,
                                                                         "GOLD_BUY_OK",
                                                                         true);
                }
                else
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ITEM_BUY_OK,
                                                                         POPUP_TYPE.TOUCH,
                                                                         0, 0,
                                                                         POPUP_REQ_LOCALE.MAIN_MENU,
                                                                         string.Empty,
                                                                         "ITEM_BUY_OK",
                                                                         true);
                }

                BuyingNum = 0;
                commonSelectId = 0;
                MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID = 0;

                GameObject shop = GameObject.Find("UI_Shop");
                // If the shop is not in the scene, the method returns before updateCharacInfo is
                // set.
                if (shop == null)
                {
                    return;
                }

                shop.GetComponent<UI_Shop>().nowPurchasing = false;
            }

            MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
        }
        else if (showPopupNum == 2)
        {
            // Clears the purchase count, then unlocks the shop and shows the CASH_NO yes/no popup.
            // If the shop is not found, the method returns before the popup.
            MonoSingleton<NetServiceMgr>.instance.BuyingNum = 0;

            GameObject shop = GameObject.Find("UI_Shop");
            if (shop == null)
            {
                return;
            }
            shop.GetComponent<UI_Shop>().nowPurchasing = false;

            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO,
                                                                 POPUP_TYPE.YES_NO,
                                                                 0, 0,
                                                                 POPUP_REQ_LOCALE.MAIN_MENU,
                                                                 string.Empty,
                                                                 string.Empty,
                                                                 true);
        }
    }

    public int GetSetGuildSelectState
    {
        get { return guildSelectState; }
        set { guildSelectState = value; }
    }

     public string GetSetTransactionID
     {
            get { return strTransID; }
            set { strTransID = value; }
     }

    // Is Net State Network Normal.
	public bool IsNetStateNromal()
	{
	    switch (state)
		{
			case NET_STATE.CONNECTED:
			case NET_STATE.SENDED:
			case NET_STATE.RECVED:
                return false;
		}
        
		//../@ 인게임 및 대대장작전에 대한 네트워크 부하요소인 인게임 & 대대장 작전 진입시 
		//		메인 네트워크 연결이 종료 되도록 설정.
		//	따라서 작전에서 적용되기 전 loading 요청을 확인하여야 하여 네트워크 에러를 발생시키지
		//	않아야 한다. 이문제로 현제의 조건을 추가 함.
		if (loadingState == NET_STATE.SENDED)
		{
            return false;
		}

        return true;
	}

    /// <summary>
    /// currProtocol and state are set before the emit, so LateUpdate and IsNetStateNromal already
    /// see the request as in flight. The event name comes from the Protocol table entry for
    /// C_GET_USER_GAME_DATA.
    /// </summary>
    public void SendGetUserGameData()
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GET_USER_GAME_DATA";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GET_USER_GAME_DATA"].ToString(), new sr());
    }
}
