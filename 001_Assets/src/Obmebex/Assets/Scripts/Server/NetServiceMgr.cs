/*
 * Keeps the client's copy of the player's inventories, mail, gifts, owned cards and card book in
 * sync as items and cards are added or removed. Collections are plain arrays: most changes build a
 * new array one size larger or smaller, copy the entry references across, then assign it back and
 * update the matching count field. Card lookups match the 1-based slot stored in each entry
 * against myCardDeck. Availability checks chain together: a card counts as usable only when it is
 * not exploring a discovery area and is not the guild supporter or guild worker.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
	/// <summary>
	/// Adds one item by item code; the target inventory depends on the type returned by
	/// SysDataMgr.GetItemType, and any other type is ignored. Types 2 and 3 are appended to
	/// itemInven; types 4 and 5 stack in expendInven and materialInven.
	/// </summary>
	public void PushItemInven(int mItemCode, int mCnt)
	{
		int i;
		
		int tType = MonoSingleton<SysDataMgr>.instance.GetItemType(mItemCode);
		bool existItem = false;
		// Each new entry gets slot itemInvenCount + 1 and count 1 whatever mCnt is, and nothing is
		// added once itemInvenCount reaches userData.itemIVCnt. For example, with 4 entries the
		// new one lands at index 4 with slot 5.
		if(tType == 2 || tType == 3)
		{
			if(userData.itemIVCnt == itemInvenCount)
				return;
			
			CSItemInven[] cache = new CSItemInven[itemInvenCount + 1];
			for(i = 0; i < itemInvenCount + 1; i++)
			{
				cache[i] = new CSItemInven();
			}
			
			// The copied entries are the same objects as in the old array, so references to them
			// held elsewhere still see later changes.
			for(i = 0; i < itemInvenCount; i++)
			{
				cache[i] = itemInven[i];
			}
			cache[itemInvenCount].slot = itemInvenCount + 1;
			cache[itemInvenCount].itemcode = mItemCode;
			cache[itemInvenCount].count = 1;
			cache[itemInvenCount].sockItem = 0;
			cache[itemInvenCount].type = MonoSingleton<SysDataMgr>.instance.GetItemType(cache[itemInvenCount].itemcode);
			
			itemInvenCount++;
			itemInven = null;
			itemInven = new CSItemInven[itemInvenCount];
			for(i = 0; i < itemInvenCount; i++)
			{
				itemInven[i] = new CSItemInven();
				itemInven[i] = cache[i];
			}
			cache = null;
		}
		else if(tType == 4)
		{
			// An existing stack is one with the same item code and a positive count; zero-count
			// leftovers do not block adding a new entry.
			for(i = 0; i < expendInvenCount; i++)
			{
				if(expendInven[i].itemcode == mItemCode && expendInven[i].count > 0)
				{
					existItem = true;
					break;
				}
			}
			
			// The MAX_ETC_ITEM_BAG limit applies only when a new entry would be needed, so
			// existing stacks can still be updated in a full bag.
			if(!existItem && MAX_ETC_ITEM_BAG == expendInvenCount)
				return;
			
			if(!existItem)
			{
				CSExpendInven[] cache = new CSExpendInven[expendInvenCount + 1];
				for(i = 0; i < expendInvenCount + 1; i++)
				{
					cache[i] = new CSExpendInven();
				}
				
				for(i = 0; i < expendInvenCount; i++)
				{
					cache[i] = expendInven[i];
				}
				cache[expendInvenCount].slot = expendInvenCount + 1;
				cache[expendInvenCount].itemcode = mItemCode;
				cache[expendInvenCount].count = mCnt;
				
				expendInvenCount++;
				expendInven = null;
				expendInven = new CSExpendInven[expendInvenCount];
				for(i = 0; i < expendInvenCount; i++)
				{
					expendInven[i] = new CSExpendInven();
					expendInven[i] = cache[i];
				}
				cache = null;
			}
			else
			{
				// The count is overwritten with mCnt rather than increased, so mCnt must already
				// be the new total for this item.
				for(i = 0; i < expendInvenCount; i++)
				{
					if(expendInven[i].itemcode == mItemCode)
					{
						expendInven[i].count = mCnt;
						break;
					}
				}
			}
		}
		else if(tType == 5)
		{
			for(i = 0; i < materialInvenCount; i++)
			{
				if(materialInven[i].itemcode == mItemCode && materialInven[i].count > 0)
				{
					existItem = true;
					break;
				}
			}
			
			if(!existItem && MAX_ETC_ITEM_BAG == materialInvenCount)
				return;
			
			if(!existItem)
			{
				CSMaterialInven[] cache = new CSMaterialInven[materialInvenCount + 1];
				for(i = 0; i < materialInvenCount + 1; i++)
				{
					cache[i] = new CSMaterialInven();
				}
				
				for(i = 0; i < materialInvenCount; i++)
				{
					cache[i] = materialInven[i];
				}
				cache[materialInvenCount].slot = materialInvenCount + 1;
				cache[materialInvenCount].itemcode = mItemCode;
				cache[materialInvenCount].count = mCnt;
				
				materialInvenCount++;
				materialInven = null;
				materialInven = new CSMaterialInven[materialInvenCount];
				for(i = 0; i < materialInvenCount; i++)
				{
					materialInven[i] = new CSMaterialInven();
					materialInven[i] = cache[i];
				}
				cache = null;
			}
			else
			{
				for(i = 0; i < materialInvenCount; i++)
				{
					if(materialInven[i].itemcode == mItemCode)
					{
						materialInven[i].count = mCnt;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same as the two-argument version, but the caller supplies the slot and stacks are matched by
	/// slot, not by item code. Here types 2 and 3 take mCnt as the count. Any early return above
	/// skips the protocol check at the end.
	/// </summary>
	public void PushItemInven(int mSlot, int mItemCode, int mCnt)
	{
		int i;

		int tType = MonoSingleton<SysDataMgr>.instance.GetItemType(mItemCode);
		bool existItem = false;
		if(tType == 2 || tType == 3)
		{
			if(userData.itemIVCnt == itemInvenCount)
				return;
			
			CSItemInven[] cache = new CSItemInven[itemInvenCount + 1];
			for(i = 0; i < itemInvenCount + 1; i++)
			{
				cache[i] = new CSItemInven();
			}

			for(i = 0; i < itemInvenCount; i++)
			{
				cache[i] = itemInven[i];
			}
			cache[itemInvenCount].slot = mSlot;
			cache[itemInvenCount].itemcode = mItemCode;
			cache[itemInvenCount].count = mCnt;
			cache[itemInvenCount].sockItem = 0;
			cache[itemInvenCount].type = MonoSingleton<SysDataMgr>.instance.GetItemType(cache[itemInvenCount].itemcode);

			itemInvenCount++;
			itemInven = null;
			itemInven = new CSItemInven[itemInvenCount];
			for(i = 0; i < itemInvenCount; i++)
			{
				itemInven[i] = new CSItemInven();
				itemInven[i] = cache[i];
			}
			cache = null;
		}
		else if(tType == 4)
		{
			for(i = 0; i < expendInvenCount; i++)
			{
				if(expendInven[i].slot == mSlot && expendInven[i].count > 0)
				{
					existItem = true;
					break;
				}
			}

			if(!existItem && MAX_ETC_ITEM_BAG == expendInvenCount)
				return;

			if(!existItem)
			{
				CSExpendInven[] cache = new CSExpendInven[expendInvenCount + 1];
				for(i = 0; i < expendInvenCount + 1; i++)
				{
					cache[i] = new CSExpendInven();
				}

				for(i = 0; i < expendInvenCount; i++)
				{
					cache[i] = expendInven[i];
				}
				cache[expendInvenCount].slot = mSlot;
				cache[expendInvenCount].itemcode = mItemCode;
				cache[expendInvenCount].count = mCnt;

				expendInvenCount++;
				expendInven = null;
				expendInven = new CSExpendInven[expendInvenCount];
				for(i = 0; i < expendInvenCount; i++)
				{
					expendInven[i] = new CSExpendInven();
					expendInven[i] = cache[i];
				}
				cache = null;
			}
			else
			{
				for(i = 0; i < expendInvenCount; i++)
				{
					if(expendInven[i].slot == mSlot)
					{
						expendInven[i].count = mCnt;
						break;
					}
				}
			}
		}
		else if(tType == 5)
		{
			for(i = 0; i < materialInvenCount; i++)
			{
				if(materialInven[i].slot == mSlot && materialInven[i].count > 0)
				{
					existItem = true;
					break;
				}
			}

			if(!existItem && MAX_ETC_ITEM_BAG == materialInvenCount)
				return;

			if(!existItem)
			{
				CSMaterialInven[] cache = new CSMaterialInven[materialInvenCount + 1];
				for(i = 0; i < materialInvenCount + 1; i++)
				{
					cache[i] = new CSMaterialInven();
				}

				for(i = 0; i < materialInvenCount; i++)
				{
					cache[i] = materialInven[i];
				}
				cache[materialInvenCount].slot = mSlot;
				cache[materialInvenCount].itemcode = mItemCode;
				cache[materialInvenCount].count = mCnt;

				materialInvenCount++;
				materialInven = null;
				materialInven = new CSMaterialInven[materialInvenCount];
				for(i = 0; i < materialInvenCount; i++)
				{
					materialInven[i] = new CSMaterialInven();
					materialInven[i] = cache[i];
				}
				cache = null;
			}
			else
			{
				for(i = 0; i < materialInvenCount; i++)
				{
					if(materialInven[i].slot == mSlot)
					{
						materialInven[i].count = mCnt;
						break;
					}
				}
			}
		}

		// After a shop purchase, popup 1 is selected and the main menu is told to refresh the
		// character info; the mail-claim protocol leaves both unchanged.
		if( currProtocol == "C_SHOP_ITEM_BUY")
		{
			showPopupNum = 1;
			MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
		}
		else if( currProtocol == "C_MAIL_CLAIM_APPEND_RET")
		{
			
		}
	}
	
	/// <summary>
	/// Grows the array passed by reference by mCount slots. Existing references keep their
	/// positions and each new tail slot gets a fresh plain object. For example, length 3 with
	/// mCount 2 yields length 5, with indices 3 and 4 new.
	/// </summary>
	public void AddDataMyList(ref object[] originClass, int mCount)
	{
		int i;
		
		int cache = originClass.Length;
		object[] cacheClass = null;
		if(cache > 0)
		{
			cacheClass = new object[cache];
			for(i = 0; i < cache; i++)
			{
				cacheClass[i] = new object();
				cacheClass[i] = originClass[i];
			}
		}
		originClass = null;
		
		originClass = new object[cache + mCount];
		for(i = 0; i < originClass.Length; i++)
		{
			if(i < cache)
			{
				originClass[i] = new object();
				originClass[i] = cacheClass[i];
			}
			else
			{
				originClass[i] = new object();
			}
		}
	}
	
	/// <summary>
	/// Extends mailList by mAddCount fresh CSMail entries, keeping the first mailListCount entries
	/// in order. mailListCount itself is not changed here.
	/// </summary>
	public void PushNewMail(int mAddCount)
	{
		int i;
		
		int cache = 0;
		CSMail[] mailClass = new CSMail[mailListCount];
		cache = mailClass.Length;
		for(i = 0; i < cache; i++)
		{
			mailClass[i] = new CSMail();
			mailClass[i] = mailList[i];
		}
		mailList = null;
		
		mailList = new CSMail[cache + mAddCount];
		for(i = 0; i < mailList.Length; i++)
		{
			if(i < cache)
			{
				mailList[i] = new CSMail();
				mailList[i] = mailClass[i];
			}
			else
			{
				mailList[i] = new CSMail();
			}
		}
		mailClass = null;
	}
	
	/// <summary>
	/// Rebuilds mailList without every mail whose slot equals mSlot, keeping the order of the rest,
	/// and sets mailListCount to what remains.
	/// </summary>
	public void DeleteMail(int mSlot)
	{
		int i;
		
		int cache = 0;
		CSMail[] mailClass = new CSMail[mailList.Length];
		for(i = 0; i < mailList.Length; i++)
		{
			if(mailList[i].slot != mSlot)
			{
				mailClass[cache] = mailList[i];
				cache++;
			}
		}
		mailList = null;
		
		mailList = new CSMail[cache];
		for(i = 0; i < cache; i++)
		{
			mailList[i] = new CSMail();
			mailList[i] = mailClass[i];
		}
		mailClass = null;
		mailListCount = cache;
	}

	/// <summary>
	/// Extends giftList by mAddCount fresh CSGift entries after the first giftListCount entries;
	/// giftListCount is not changed here.
	/// </summary>
	public void PushNewGift(int mAddCount)
	{
		int i;
		
		int cache = 0;
		CSGift[] giftClass = new CSGift[giftListCount];
		cache = giftClass.Length;
		for(i = 0; i < cache; i++)
		{
			giftClass[i] = new CSGift();
			giftClass[i] = giftList[i];
		}
		giftList = null;
		
		giftList = new CSGift[cache + mAddCount];
		for(i = 0; i < giftList.Length; i++)
		{
			if(i < cache)
			{
				giftList[i] = new CSGift();
				giftList[i] = giftClass[i];
			}
			else
			{
				giftList[i] = new CSGift();
			}
		}
		giftClass = null;
	}
	
	/// <summary>
	/// A gift is dropped only when both its type equals type and its slot equals mSlot; the two
	/// branches keep every other combination. For example, with gifts (type 1, slot 2) and (type 2,
	/// slot 2), DeleteGift(2, 1) keeps only the second.
	/// </summary>
	public void DeleteGift(int mSlot, int type)
	{
		int i;
		
		int cache = 0;
		CSGift[] giftClass = new CSGift[giftList.Length];
		for(i = 0; i < giftList.Length; i++)
		{
			if(giftList[i].type != type)
			{
				giftClass[cache] = giftList[i];
				cache++;
			}
			else if(giftList[i].slot != mSlot)
			{
				giftClass[cache] = giftList[i];
				cache++;
			}
		}
		giftList = null;
		
		giftList = new CSGift[cache];
		for(i = 0; i < cache; i++)
		{
			giftList[i] = new CSGift();
			giftList[i] = giftClass[i];
		}
		giftClass = null;
		giftListCount = cache;
	}

	/// <summary>
	/// Empties the five item and count pairs of the first gift whose slot matches, but leaves the
	/// gift itself in giftList.
	/// </summary>
	public void RemoveGiftItem(int mSlot)
	{
		int i, idx = 0;
		
		for(i = 0; i < giftList.Length; i++)
		{
			if(giftList[i].slot == mSlot)
			{
				idx = i;
				break;
			}
		}
		giftList[idx].i1 = giftList[idx].i2 = giftList[idx].i3 = giftList[idx].i4 = giftList[idx].i5 = 0;
		giftList[idx].i1Cnt = giftList[idx].i2Cnt = giftList[idx].i3Cnt = giftList[idx].i4Cnt = giftList[idx].i5Cnt = 0;
	}

	/// <summary>
	/// Rebuilds itemInven without every entry in slot mSlot and sets itemInvenCount to the length
	/// that remains.
	/// </summary>
	public void DeleteMyItemInven(int mSlot)
	{
		int i;
		
		int cache = 0;
		CSItemInven[] itemClass = new CSItemInven[itemInven.Length];
		for(i = 0; i < itemInven.Length; i++)
		{
			if(itemInven[i].slot != mSlot)
			{
				itemClass[cache] = itemInven[i];
				cache++;
			}
		}
		itemInven = null;
		
		itemInven = new CSItemInven[cache];
		for(i = 0; i < cache; i++)
		{
			itemInven[i] = new CSItemInven();
			itemInven[i] = itemClass[i];
		}
		itemClass = null;
		itemInvenCount = cache;
	}

	/// <summary>
	/// Rebuilds expendInven without every entry in slot mSlot and sets expendInvenCount to the
	/// length that remains.
	/// </summary>
	public void DeleteMyExpendInven(int mSlot)
	{
		int i;
		
		int cache = 0;
		CSExpendInven[] expendClass = new CSExpendInven[expendInven.Length];
		for(i = 0; i < expendInven.Length; i++)
		{
			if(expendInven[i].slot != mSlot)
			{
				expendClass[cache] = expendInven[i];
				cache++;
			}
		}
		expendInven = null;
		
		expendInven = new CSExpendInven[cache];
		for(i = 0; i < cache; i++)
		{
			expendInven[i] = new CSExpendInven();
			expendInven[i] = expendClass[i];
		}
		expendClass = null;
		expendInvenCount = cache;
	}

	/// <summary>
	/// Takes one unit off the material stack in slot mSlot. The entry is removed and
	/// materialInvenCount is reduced only when its count drops to zero or below. A stack of 3 just
	/// becomes 2.
	/// </summary>
	public void DeleteMyMaterialInven(int mSlot)
	{
		int i;
		
		int cache = 0;
		int idx = 0;
		for(i = 0; i < materialInvenCount; i++)
		{
			if(materialInven[i].slot == mSlot)
			{
				idx = i;
				break;
			}
		}
		materialInven[idx].count--;
		
		if(materialInven[idx].count > 0)
			return;
		
		CSMaterialInven[] materialClass = new CSMaterialInven[materialInven.Length];
		for(i = 0; i < materialInven.Length; i++)
		{
			if(materialInven[i].slot != mSlot)
			{
				materialClass[cache] = materialInven[i];
				cache++;
			}
		}
		materialInven = null;
		
		materialInven = new CSMaterialInven[cache];
		for(i = 0; i < cache; i++)
		{
			materialInven[i] = new CSMaterialInven();
			materialInven[i] = materialClass[i];
		}
		materialClass = null;
		materialInvenCount = cache;
	}
	
	/// <summary>
	/// Returns the day of the week as 0 for Monday through 6 for Sunday. It shifts UTC by
	/// userData.tZone hours, so the result follows the player's offset rather than the device
	/// clock. While IsTrainEvent is set, TrainEventDayOf is returned as is.
	/// </summary>
	public int GetIntConvertToday()
	{
		int cache = 0;
		if(IsTrainEvent)
		{
			Debug.LogWarning("GetIntConvertToday:" + TrainEventDayOf);
			return TrainEventDayOf;
		}
		
		if(DateTime.UtcNow.AddHours(userData.tZone).DayOfWeek == DayOfWeek.Monday)
			cache = 0;
		else if(DateTime.UtcNow.AddHours(userData.tZone).DayOfWeek == DayOfWeek.Tuesday)
			cache = 1;
		else if(DateTime.UtcNow.AddHours(userData.tZone).DayOfWeek == DayOfWeek.Wednesday)
			cache = 2;
		else if(DateTime.UtcNow.AddHours(userData.tZone).DayOfWeek == DayOfWeek.Thursday)
			cache = 3;
		else if(DateTime.UtcNow.AddHours(userData.tZone).DayOfWeek == DayOfWeek.Friday)
			cache = 4;
		else if(DateTime.UtcNow.AddHours(userData.tZone).DayOfWeek == DayOfWeek.Saturday)
			cache = 5;
		else if(DateTime.UtcNow.AddHours(userData.tZone).DayOfWeek == DayOfWeek.Sunday)
			cache = 6;
		else
			cache = -1;
		
		return cache;
	}
	
	/// <summary>
	/// Re-maps the Monday-based index to Sunday = 1 through Saturday = 7. For example, Wednesday
	/// gives 2 + 2 = 4 and Sunday gives 6, which becomes 1.
	/// </summary>
	public int GetToday()
	{
		int cache = 0;
		
		if(GetIntConvertToday() == 6)
			cache = 1;
		else
			cache = GetIntConvertToday() + 2;
		
		return cache;
	}

	/// <summary>
	/// Scans every discoverArea entry, so a card counts as exploring if any area holds its slot.
	/// </summary>
	public bool CheckCardDiscovering(int mSlot)
	{
		for(int i = 0; i < discoverArea.Length; i++)
		{
			if(discoverArea[i].cardSlot == mSlot)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Only applies while myGuildState is 2. If no myGuildSupport record is loaded, the slot is
	/// compared with userData.supSlot instead.
	/// </summary>
	public bool CheckMyGuildSupporting(int mSlot)
	{
		if(myGuildState != 2)
			return false;
		
		if(myGuildSupport == null)
		{
			if(userData.supSlot == mSlot)
				return true;
			
			return false;
		}
		
		if(myGuildSupport.cardSlot == mSlot)
			return true;
		
		return false;
	}

	/// <summary>
	/// Same rule as CheckMyGuildSupporting, using myGuildWorker and falling back to
	/// userData.workSlot.
	/// </summary>
	public bool CheckMyGuildWorking(int mSlot)
	{
		if(myGuildState != 2)
			return false;
	
		if(myGuildWorker == null)
		{
			if(userData.workSlot == mSlot)
				return true;
	
			return false;
		}
		
		if(myGuildWorker.cardSlot == mSlot)
			return true;

		return false;
	}

	/// <summary>
	/// Returns the end time of the area exploring with this card, or GetCurrUtcNow() if no area
	/// uses the slot.
	/// </summary>
	public DateTime CheckDiscoveringRemainTime(int mSlot)
	{
		for(int i = 0; i < discoverArea.Length; i++)
		{
			if(discoverArea[i].cardSlot == mSlot)
				return discoverArea[i].endTime;
		}

		return GetCurrUtcNow();
	}
	
	/// <summary>
	/// The card lookups below scan the whole myCardDeck array by slot. When nothing matches they
	/// return defaults: id 0, index 0, grade 1, level 1 and options 0. A miss in
	/// GetCardSlotCovert_SelecIndex looks the same as a hit at index 0.
	/// </summary>
	public int GetCardSlotCovertID(int mSlot)
	{
		for(int i = 0; i < myCardDeck.Length; i++)
		{
			if(myCardDeck[i].slot == mSlot)
			{
				return myCardDeck[i].id;
			}
		}

		return 0;
	}

	public int GetCardSlotCovert_SelecIndex(int mSlot)
	{
		for(int i = 0; i < myCardDeck.Length; i++)
		{
			if(myCardDeck[i].slot == mSlot)
			{
				return i;
			}
		}
		
		return 0;
	}
	
	public int GetCardGrade(int mSlot)
	{
		for(int i = 0; i < myCardDeck.Length; i++)
		{
			if(myCardDeck[i].slot == mSlot)
			{
				return myCardDeck[i].grade;
			}
		}

		return 1;
	}
	
	public int GetCardLevel(int mSlot)
	{
		for(int i = 0; i < myCardDeck.Length; i++)
		{
			if(myCardDeck[i].slot == mSlot)
			{
				return myCardDeck[i].level;
			}
		}

		return 1;
	}

	public int GetCardOpt1(int mSlot)
	{
		for(int i = 0; i < myCardDeck.Length; i++)
		{
			if(myCardDeck[i].slot == mSlot)
				return myCardDeck[i].opt1;
		}

		return 0;
	}

	public int GetCardOpt2(int mSlot)
	{
		for(int i = 0; i < myCardDeck.Length; i++)
		{
			if(myCardDeck[i].slot == mSlot)
				return myCardDeck[i].opt2;
		}
		
		return 0;
	}

	public int GetCardOpt3(int mSlot)
	{
		for(int i = 0; i < myCardDeck.Length; i++)
		{
			if(myCardDeck[i].slot == mSlot)
				return myCardDeck[i].opt3;
		}

		return 0;
	}
	
	/// <summary>
	/// Compacts in place: cards not in mSlot move to the front of myCardDeck in their old order and
	/// myCardDeckTotalCnt shrinks. The array keeps its length, so entries past the new count are
	/// left as they were. DeleteMyCardDeck_Origin then gets the same slot.
	/// </summary>
	public void DeleteMyCharacInven(int mSlot)
	{
		int cnt = 0;
		int i = 0;
		
		CSMyCardDeck[] cardDeckClass = new CSMyCardDeck[myCardDeckTotalCnt];
		for(i = 0; i < myCardDeckTotalCnt; i++)
		{
			if(myCardDeck[i].slot != mSlot)
			{
				cardDeckClass[cnt] = new CSMyCardDeck();
				cardDeckClass[cnt] = myCardDeck[i];
				cnt++;
			}
		}
		int cardDeckClassCount = cnt;

		for(i = 0; i < cardDeckClassCount; i++)
		{
			myCardDeck[i] = cardDeckClass[i];
		}
		myCardDeckTotalCnt = cardDeckClassCount;
		DeleteMyCardDeck_Origin(mSlot);
	}

	/// <summary>
	/// Unlike the lookups above, this searches only the first myCardDeckTotalCnt entries and
	/// returns -1 on a miss.
	/// </summary>
	public int GetMyCharacInvenIndex(int mSlot)
	{
		for(int i = 0; i < myCardDeckTotalCnt; i++)
		{
			if(myCardDeck[i].slot == mSlot)
				return i;
		}

		return -1;
	}
	
	/// <summary>
	/// Fills the popup's shared cardFullInf for an owned card, creating it if needed. Grade, level
	/// and options come from the deck by slot, while name and corp come from SysDataMgr keyed by
	/// the id string.
	/// </summary>
	public void SetCardFullTotalInfo(int mID, int mSlot)
	{
		string cacheStr = mID.ToString();
		
		if(MonoSingleton<PopupWinManager>.instance.cardFullInf == null)
			MonoSingleton<PopupWinManager>.instance.cardFullInf = new CSCardFull();
		
		MonoSingleton<PopupWinManager>.instance.cardFullInf.ID = cacheStr;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.slot = mSlot;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.corp = MonoSingleton<SysDataMgr>.instance.GetCharacCorp(cacheStr);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.grade = GetCardGrade(mSlot);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.level = GetCardLevel(mSlot).ToString() ;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.name = MonoSingleton<SysDataMgr>.instance.GetCharacName(cacheStr);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = GetCardOpt1(mSlot);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = GetCardOpt2(mSlot);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = GetCardOpt3(mSlot);
	}
	
	/// <summary>
	/// Fills cardFullInf for a card given only by id, grade and level: slot is 0 and all three
	/// options are 0.
	/// </summary>
	public void SetCardFullTotalInfo(int mID, int mGrade, int mLevel)
	{
		string cacheStr = mID.ToString();
		
		if(MonoSingleton<PopupWinManager>.instance.cardFullInf == null)
			MonoSingleton<PopupWinManager>.instance.cardFullInf = new CSCardFull();
		
		MonoSingleton<PopupWinManager>.instance.cardFullInf.ID = cacheStr;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.slot = 0;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.corp = MonoSingleton<SysDataMgr>.instance.GetCharacCorp(cacheStr);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.grade = mGrade;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.level = mLevel.ToString() ;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.name = MonoSingleton<SysDataMgr>.instance.GetCharacName(cacheStr);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1 = 0;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2 = 0;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3 = 0;
	}
	
	/// <summary>
	/// True when at least one owned card is not exploring; an empty deck gives false.
	/// </summary>
	public bool CheckEnableExistCard()
	{
		int cache = 0;
		if(myCardDeckTotalCnt == 0)
			return false;

		for(int i = 0; i < myCardDeckTotalCnt; i++)
		{
			if(CheckCardDiscovering(myCardDeck[i].slot))
				cache++;
		}
		
		if(myCardDeckTotalCnt == cache)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// A card is free only if it passes all three checks in this order: not exploring, not guild
	/// supporter and not guild worker.
	/// </summary>
	public bool CheckAllEnableCard(int mSlot)
	{
		if(MonoSingleton<NetServiceMgr>.instance.CheckCardDiscovering(mSlot))
			return false;
		
		if(MonoSingleton<NetServiceMgr>.instance.CheckMyGuildSupporting(mSlot))
			return false;
		
		if(MonoSingleton<NetServiceMgr>.instance.CheckMyGuildWorking(mSlot))
			return false;
		
		return true;
	}
	
	public int GetEnableBattleCard_TotalCnt()
	{
		int cache = 0;
		for(int i = 0; i < myCardDeckTotalCnt; i++)
		{
			if(CheckAllEnableCard(myCardDeck[i].slot))
				cache++;
		}
		
		return cache;
	}
	
	/// <summary>
	/// Counts distinct card ids by keeping a list of ids already seen. For example, ids 5, 7, 5
	/// give 2.
	/// </summary>
	public int GetUniqueCard_TotalCnt()
	{
		bool isSameCard = false;
		int cnt = 0;
		int[] cache = new int[myCardDeckTotalCnt];
		for(int i = 0; i < myCardDeckTotalCnt; i++)
		{
			isSameCard = false;
			for(int j = 0; j < cnt; j++)
			{
				if(cache[j] == myCardDeck[i].id)
				{
					isSameCard = true;
					break;
				}
			}
			
			if(isSameCard)
				continue;
			
			cache[cnt] = myCardDeck[i].id;
			cnt++;
		}
		
		return cnt;
	}
	
	/// <summary>
	/// Bot path: overwrites the entry at index mSlot - 1 in place instead of resizing, so that
	/// index must already exist, and it sets the card count to 15.
	/// </summary>
	private void PushAutoInven(int mID, int mSlot, int mGrade, int mLv, int reqTime, int mOp1, int mOp2, int mOp3)
	{
		int idx = mSlot - 1;
		myCardDeck[idx].id = mID;
		myCardDeck[idx].slot = mSlot;
		myCardDeck[idx].grade = mGrade;
		myCardDeck[idx].level = mLv;
		myCardDeck[idx].regEpoc = reqTime;
		myCardDeck[idx].opt1 = mOp1;
		myCardDeck[idx].opt2 = mOp2;
		myCardDeck[idx].opt3 = mOp3;
		myCardDeckTotalCnt = 15;
	}
	
	/// <summary>
	/// Slot -1 and a full card inventory (count equal to userData.cardIVCnt) are ignored.
	/// </summary>
	public void PushMyCharacInven(int mID, int mSlot, int mGrade, int mLv, int reqTime, int mOp1, int mOp2, int mOp3)
	{
		if(mSlot == -1 || myCardDeckTotalCnt == userData.cardIVCnt)
			return;

		if(MonoSingleton<SysDataMgr>.instance.BOT_MAKE)
		{
			PushAutoInven(mID, mSlot, mGrade, mLv, reqTime, mOp1, mOp2, mOp3);
			return;
		}
		
		// Rebuilds myCardDeck one longer and places the new card at index mSlot - 1, with the old
		// cards filling the other indices in order. mSlot must lie between 1 and the old count
		// plus 1. For example, with 3 cards and mSlot 2 the order becomes old0, new, old1, old2.
		int i, cache = 0, cnt = 0;

		CSMyCardDeck[] cardDeckClass = new CSMyCardDeck[myCardDeckTotalCnt];
		cnt = myCardDeckTotalCnt;
		for(i = 0; i < myCardDeckTotalCnt; i++)
		{
			cardDeckClass[i] = new CSMyCardDeck();
			cardDeckClass[i] = myCardDeck[i];
		}
		cache = 0;

		CSMyDeckInfo myDeckInfoClass = new CSMyDeckInfo();
		
		myCardDeck = null;
		myCardDeckTotalCnt = cnt + 1;
		myCardDeck = new CSMyCardDeck[myCardDeckTotalCnt];
		for(i = 0; i < myCardDeckTotalCnt; i++)
		{
			myCardDeck[i] = new CSMyCardDeck();

			if(i == (mSlot - 1))
			{
				myCardDeck[i].id = mID;
				myCardDeck[i].slot = mSlot;
				myCardDeck[i].grade = mGrade;
				myCardDeck[i].level = mLv;
				myCardDeck[i].regEpoc = reqTime;
				myCardDeck[i].opt1 = mOp1;
				myCardDeck[i].opt2 = mOp2;
				myCardDeck[i].opt3 = mOp3;
				
				// The new card's id, grade and slot are kept in the getChaCard fields, and the
				// card book records it at this grade.
				getChaCardID = myCardDeck[i].id;
				getChaCardGrade = myCardDeck[i].grade;
				getChaCardSlot = myCardDeck[i].slot;
				SetAddMyCardBook(getChaCardID, getChaCardGrade);
			}
			else
			{
				myCardDeck[i] = cardDeckClass[cache];
				cache++;
			}
		}
		cardDeckClass = null;
		myDeckInfoClass = null;

		// After the rebuild, resetCardMgr is raised and the same card data is passed to
		// PushMyCardDeck_Origin.
		resetCardMgr = true;
		PushMyCardDeck_Origin(mID, mSlot, mGrade, mLv, reqTime, mOp1, mOp2, mOp3);
	}
	
	/// <summary>
	/// Looks through all CARD_BOOK_TOTAL entries and remembers the first empty one (idx 0) in case
	/// the card is new. A known card only has its open grade raised, never lowered: open 3 becomes
	/// 5 for grade 5 and stays 3 for grade 2.
	/// </summary>
	public void SetAddMyCardBook(int mCardID, int mGrade)
	{
		int i;
		int idxCache = -1;
		
		for(i = 0; i < CARD_BOOK_TOTAL; i++)
		{
			if(idxCache == -1 && cardBook[i].idx == 0)
				idxCache = i;
			
			if(cardBook[i].idx == mCardID)
			{
				if(cardBook[i].open < mGrade)
					cardBook[i].open = mGrade;
				return;
			}
		}

		// A new card starts with rLv 1 and rPt 0, and cardBookTotalCount goes up by one.
		cardBook[idxCache].idx = mCardID;
		cardBook[idxCache].open = mGrade;
		cardBook[idxCache].rLv = 1;
		cardBook[idxCache].rPt = 0;
		cardBookTotalCount++;
	}
	
	/// <summary>
	/// Counts card book entries whose open grade is at least 4.
	/// </summary>
	public int GetCount_CardBook_4HighGrade()
	{
		int i;
		int cacheCnt = 0;
		for(i = 0; i < cardBook.Length; i++)
		{
			if(cardBook[i].open >= 4)
				cacheCnt++;
		}
		
		return cacheCnt;
	}
	
	/// <summary>
	/// Counts card book entries whose open grade is at least 7.
	/// </summary>
	public int GetCount_CardBook_7HighGrade()
	{
		int i;
		int cacheCnt = 0;
		for(i = 0; i < cardBook.Length; i++)
		{
			if(cardBook[i].open >= 7)
				cacheCnt++;
		}
		
		return cacheCnt;
	}

	/// <summary>
	/// Counts filled positions, those with an id above 0, among the five of the deck selected in
	/// SetDeckSystem.setDeckNumber.
	/// </summary>
	public int CheckDeckSet_Count()
	{		
		int i;
		int cnt = 0;
		
		for(i = 0; i < 5; i++)
		{
			if(myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] > 0)
				cnt++;
		}
		
		return cnt;
	}

	/// <summary>
	/// True if mSlot sits in any of the five positions of deck mDeckNum.
	/// </summary>
	public bool CheckDeckSet_DeckNum(int mDeckNum, int mSlot)
	{
		int i;
		bool check = false;
		
		for(i = 0; i < 5; i++)
		{
			if(myDeckInfo.characDeckSlot[mDeckNum, i] == mSlot)
			{
				check = true;
				break;
			}
		}
		
		return check;
	}

	/// <summary>
	/// Checks all ten decks of five positions each. The break leaves only the inner loop, which
	/// does not change the result.
	/// </summary>
	public bool CheckDeckSet(int mSlot)
	{
		int i, j;
		bool check = false;
		
		for(i = 0; i < 10; i++)
		{
			for(j = 0; j < 5; j++)
			{
				if(myDeckInfo.characDeckSlot[i, j] == mSlot)
				{
					check = true;
					break;
				}
			}
		}
		
		return check;
	}

	/// <summary>
	/// cardNewSet is indexed by slot - 1, and slot 0 always reports 1.
	/// </summary>
	public byte CheckNewCard(int mSlot)
	{
		if(mSlot == 0)
			return 1;

		return cardNewSet[mSlot - 1];
	}
	
	public void ViewNewCard(int mSlot)
	{
		cardNewSet[mSlot - 1] = 1;
	}
	
	/// <summary>
	/// Uses the card id in the first position of deck 0, or a fixed id string when that position is
	/// empty.
	/// </summary>
	public string GetMyLeaderCardID()
	{
		if(myDeckInfo.characDeckID[0,0] > 0)
			return myDeckInfo.characDeckID[0,0].ToString();
		
		return "100003";
	}
	
	/// <summary>
	/// Rebuilds myCardDeckList from the owned cards, marks the one at
	/// MainMenuManager.currSelectIndex1 as selected and copies each card's subset from cardInfoList
	/// by id.
	/// </summary>
	public void SortMasterCardInven(int mSortType)
	{
		currMasterSortType = mSortType;
		myCardDeckList = new List<CSMyCardDeck>();
		
		for(int i = 0; i < myCardDeckTotalCnt; i++)
		{
			myCardDeck[i].selected = (i == MonoSingleton<MainMenuManager>.instance.currSelectIndex1);
			myCardDeckList.Add(myCardDeck[i]);
			
			for(int j = 0; j < MonoSingleton<SysDataMgr>.instance.characterInf.Length; j++)
			{
				if(myCardDeckList[i].id == cardInfoList[j].id)
				{
					myCardDeckList[i].subset = cardInfoList[j].subset;
					break;
				}
			}
		}
		
		// Each comparer ranks by primary key * 1000000 + id, so equal keys fall back to id order.
		// For example, grade 3 id 120 gives 3000120 and sorts after grade 2 id 999 at 2000999.
		// Even types sort ascending and odd types descending. Types 0 and 2 use the same grade
		// order, as do 1 and 3; 4 and 5 use level, 6 and 7 subset, and 8 and 9 corp.
		switch(mSortType)
		{
		case 0 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return a.grade * 1000000 + a.id - (b.grade * 1000000 + b.id); });
			break;
		case 1 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return b.grade * 1000000 + b.id - (a.grade * 1000000 + a.id); });
			break;
		case 2 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return a.grade * 1000000 + a.id - (b.grade * 1000000 + b.id); });
			break;
		case 3 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return b.grade * 1000000 + b.id - (a.grade * 1000000 + a.id); });
			break;
		case 4 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return a.level * 1000000 + a.id - (b.level * 1000000 + b.id); });				
			break;
		case 5 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return b.level * 1000000 + b.id - (a.level * 1000000 + a.id); });				
			break;
		case 6 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return a.subset * 1000000 + a.id - (b.subset * 1000000 + b.id); });				
			break;
		case 7 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return b.subset * 1000000 + b.id - (a.subset * 1000000 + a.id); });				
			break;
		case 8 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return MonoSingleton<SysDataMgr>.instance.GetCharacCorp(a.id.ToString()) * 1000000 + a.id
									- (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(b.id.ToString()) * 1000000 + b.id); });				
			break;
		case 9 :
			myCardDeckList.Sort(delegate(CSMyCardDeck a, CSMyCardDeck b){ 
					return MonoSingleton<SysDataMgr>.instance.GetCharacCorp(b.id.ToString()) * 1000000 + b.id
									- (MonoSingleton<SysDataMgr>.instance.GetCharacCorp(a.id.ToString()) * 1000000 + a.id); });				
			break;
		}
		
		// Only the first masterCardTotalCnt sorted cards are copied into masterCard.
		for(int i = 0; i < masterCardTotalCnt; i++)
		{
			masterCard[i] = myCardDeckList[i];
		}
	}
}
