/*
 * Runs the guild-join comment popup: Start fills in the title, limit label and a 30-character
 * input cap when PopupWinManager.popupNum is GUILD_JOIN. OnClickSend checks the input in a fixed
 * order: empty input, trimming, blank-only or over-length text, then banned words or emoji. Any
 * failure sets NoticeLabel and returns. Valid text is sent with the selected guild key, and the
 * popup is closed by setting popupNum back to NONE.
 */
using UnityEngine;

using System;

public class PopupSendMail : MonoBehaviour
{
	
	public UILabel titleLbl;
	public UILabel limitCntLbl;
	public UIInput textInput;
	public UILabel NoticeLabel;


	/// <summary>
	/// Only GUILD_JOIN changes the labels here; any other popupNum keeps the values set in the
	/// inspector.
	/// </summary>
	void Start ()
	{
		POPUP_NUMBER sPopupNum = MonoSingleton<PopupWinManager>.instance.popupNum;
		
		if( sPopupNum == POPUP_NUMBER.GUILD_JOIN )
        {
            titleLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(209);
            limitCntLbl.text = "30" + MonoSingleton<SysDataMgr>.instance.GetLocalText(211);

            textInput.characterLimit = 30; // 가입신청 댓글은 30자 제안 . 
        }
	}
	
	

    //입력 텍스트 정제 Trim
    private void TrimText(ref string textStr)
    {
        // Removes at most one space, ASCII or ideographic, from each end, so "  ab " becomes " ab
        // ".
        if (textStr[0] == '　' || textStr[0] == ' ')
        {
            if (textStr.Length == 1)
            {
                textStr = string.Empty;
                return;
            }
            else
                textStr = textStr.Substring(1);
        }

        if (textStr[textStr.Length - 1] == '　' || textStr[textStr.Length - 1] == ' ')
        {
            if (textStr.Length == 1)
            {
                textStr = string.Empty;
                return;
            }
            else
                textStr = textStr.Substring(0, textStr.Length - 1);
        }
    }

    /// <summary>
    /// Returns true for any surrogate half, char 65535, or a char from 9216 to 12287.
    /// </summary>
    public bool IsIncludeEmoji(ref string textStr)
    {
        foreach (char character in textStr)
        {
            if (character >= 65535 || char.IsSurrogate(character)) { return true; }
            if (character >= 9216 && character <= 12287) { return true; }
        }
        return false;
    }

    private bool SearchBannedWords(ref string text)
    {
        foreach (CSBanWord item in MonoSingleton<SysDataMgr>.instance.BanWords)
        {
            // This is a substring test, so a banned word inside a longer word also rejects the
            // text.
            if (text.Contains(item.item))
            {
                return true;
            }
        }
        return false;
    }

    private bool OnlyBlockWords(ref string text)
    {
        // Returns true only if every character is a space of either kind; an empty string gives
        // false because the loop never runs.
        bool returnValue = false;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '　')
                returnValue = true;
            else if (text[i] == ' ')
                returnValue = true;
            else
            {
                returnValue = false;
                break;
            }
        }
        return returnValue;
    }

    private int GetTextLength(ref string textStr)
    {
        int intLen = 0;

        foreach (char character in textStr)
        {
            // Characters 42–126, the ASCII space and 65371–65439 count 1, and all others count 2,
            // then the total is halved with integer division: "abc" gives 3/2 = 1, "あい" gives 4/2
            // = 2.
            if ((character >= 65371 && character <= 65439) || (character == ' '))
                intLen++;
            else if (character >= 42 && character <= 126)
                intLen++;
            else
                intLen += 2;

        }
        return intLen/2;
    }

    private void UpdateInfoLabel(int infoIndex)
    {
        // Index 1 is used for length or blank-only text, index 2 for banned words or emoji; other
        // values leave the label as it is.
        switch(infoIndex)
        {
            case 1:  
                {
                    NoticeLabel.text = "※文字数が不足または超過しています。\n調整の上、再度入力をお願いします。";
                    break;
                }
            case 2:
                {
                    NoticeLabel.text = "※禁止語が含まれています。";
                    break;
                }
            
        }
    }
	
	// send
	public void OnClickSend()
	{
		POPUP_NUMBER sPopupNum = MonoSingleton<PopupWinManager>.instance.popupNum;
		switch( sPopupNum )
		{
			case POPUP_NUMBER.GUILD_JOIN:
            {
                // This runs before TrimText, which reads textStr[0] and would fail on an empty
                // string.
                if (textInput.value.Length == 0)
                {
                    UpdateInfoLabel(1);
                    return;
                }
                string text = textInput.value;
                TrimText(ref text);

                if (text.Length == 0 || OnlyBlockWords(ref text) || GetTextLength(ref text) > 30) //공백만 있는 댓글 차단
                {
                    UpdateInfoLabel(1);
                    return;
                }
                if (SearchBannedWords(ref text) || IsIncludeEmoji(ref text))
                {
                    UpdateInfoLabel(2);
                    return;
                }
                MonoSingleton<NetServiceMgr>.instance.SendGuildJoin(MonoSingleton<NetServiceMgr>.instance.currSelecGuildKey, text);
				OnClickClose();
				break;
            }
		}
	}
	
	public void OnClickClose()
	{
		// Closing only clears popupNum; this method does not destroy or hide any object.
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
	
}
