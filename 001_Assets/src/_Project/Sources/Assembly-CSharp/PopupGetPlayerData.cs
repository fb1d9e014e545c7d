/*
 * Runs the account data-transfer popup. OnClickLoad validates an account ID and code and sends a
 * check request, and LateUpdate polls NetServiceMgr's currProtocol and showPopupNum for the reply.
 * A check reply with code 10 switches to Page2, which shows the found account's ID and level.
 * OnClickYes then sends the restore, and a C_RESTORE_USER_RET with code 10 shows a completion
 * message and resumes the app. isClickedLoad blocks repeat requests until an error reply clears
 * it.
 */
using System;
using UnityEngine;

public class PopupGetPlayerData : MonoBehaviour
{
	public UILabel TitleLabel;
	public UIInput UserIDInput;
	public UIInput UIDInput;
	public UILabel LoadedUserIDLabel;

	public GameObject obj_errorLbl;
	private UILabel errorLabel;

	public GameObject Page1;
	public GameObject Page2;
	public UILabel lbl_ChkID;
	public UILabel lbl_ChkLV;

	public AudioClip sourceYes;
	public AudioClip sourceNo;

	public UILabel BackBtnLAbel;

	public bool isClickedLoad;

	private void Start()
	{
		errorLabel = obj_errorLbl.GetComponentInChildren<UILabel>();

		if (!Page1.activeSelf)
		{
			Page1.SetActive(true);
		}

		if (Page2.activeSelf)
		{
			Page2.SetActive(false);
		}

		if (obj_errorLbl.activeSelf)
		{
			obj_errorLbl.SetActive(false);
		}

		// Finds the Page2 labels by name and stops once both are set. A name containing both ID
		// and LV goes to lbl_ChkID.
		UILabel[] label_set = Page2.GetComponentsInChildren<UILabel>();

		for (int i = 0; i < label_set.Length; i++)
		{
			if (lbl_ChkID != null && lbl_ChkLV != null)
			{
				break;
			}

			if (label_set[i].name.Contains("ID"))
			{
				lbl_ChkID = label_set[i];
			}
			else if (label_set[i].name.Contains("LV"))
			{
				lbl_ChkLV = label_set[i];
			}
		}
		// CompareTo returns 0 only for an equal name. In the main menu the back label switches to
		// local text 140.
		if (Application.loadedLevelName.CompareTo("3.MainMenu") == 0)
		{
			BackBtnLAbel.GetComponent<UI_LocalText>().textNum = 140;
			BackBtnLAbel.GetComponent<UI_LocalText>().UpdateText();
		}
	}

	private void LateUpdate()
	{
		// When the code field contains ID, it is replaced with the clipboard text after PW, or
		// kept as is if the clipboard has no PW.
		if (UIDInput.text.Length != 0 && UIDInput.text.Contains("ID"))
		{
			UIDInput.text = Retake_UIDInput();
		}

		if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_RESTORE_USER_CHECK_RET")
		{
			// Any check reply resets recvTimer on every frame while currProtocol stays on it.
			MonoSingleton<NetServiceMgr>.instance.recvTimer = 0f;
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				obj_errorLbl.gameObject.SetActive(true);
				errorLabel.text = "アカウントIDまたは認証コードが\n正しくありません。";
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				isClickedLoad = false;
			}
			else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				// Code 10 leaves showPopupNum and currProtocol unchanged, so Set_Chk_Page runs
				// again each frame until OnClickNo or another request changes them.
				obj_errorLbl.SetActive(false);
				Set_Chk_Page();
				return;
			}
			else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == -2)
			{
				obj_errorLbl.gameObject.SetActive(true);
				errorLabel.text = "該当するアカウントが存在しません。";
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				isClickedLoad = false;
			}
			else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == -5)
			{
				obj_errorLbl.gameObject.SetActive(true);
				errorLabel.text = "認証コードが正しくありません。";
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				isClickedLoad = false;
			}
		}
		if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_RESTORE_USER_RET" && MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
		{
			obj_errorLbl.gameObject.SetActive(true);
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			if (PlayerPrefs.HasKey("reviewDate"))
			{
				PlayerPrefs.DeleteKey("reviewDate");
			}
			errorLabel.text = "データ引継ぎが完了しました。";
			MonoSingleton<SysDataMgr>.instance.ApplicationResume();
		}
	}

	/// <summary>
	/// Takes the clipboard text starting three characters past its first W. With "PW: abcd" the W
	/// is at index 1, so the result starts at index 4 and is "abcd".
	/// </summary>
	private string Retake_UIDInput()
	{
		string _GetClip = UniClipboard.GetText();

		if (_GetClip.Contains("PW"))
		{
			int chk_pos = _GetClip.IndexOf("W");

			chk_pos += 3;

			int len = _GetClip.Length - chk_pos;

			_GetClip = _GetClip.Substring(chk_pos, len);
		}
		else
		{
			_GetClip = UIDInput.text;
		}

		return _GetClip;
	}

	public void OnClickLoad()
	{
		if (isClickedLoad)
		{
			return;
		}
		NGUITools.PlaySound(sourceYes);
		if (UserIDInput.value.Length == 0)
		{
			obj_errorLbl.gameObject.SetActive(true);
			errorLabel.text = "アカウントIDを入力してください。";
			return;
		}
		else if (UserIDInput.value.Length < 10)
		{
			obj_errorLbl.gameObject.SetActive(true);
			errorLabel.text = "アカウントIDを正しく入力してください。";
			return;
		}
		else if (UIDInput.value.Length == 0)
		{
			obj_errorLbl.gameObject.SetActive(true);
			errorLabel.text = "認証コードを入力してください。";
			return;
		}
		else if (UIDInput.value.Length < 10)
		{
			obj_errorLbl.gameObject.SetActive(true);
			errorLabel.text = "認証コードを正しく入力してください。";
			return;
		}

		// The ID must be all digits for the Convert.ToInt32 below, and a non-digit returns without
		// a message. An all-digit ID above int.MaxValue still makes that call throw
		// OverflowException.
		bool isText = false;

		char[] arrData = UserIDInput.value.ToCharArray();

		for (int i = 0; i < arrData.Length; i++)
		{
			if (arrData[i] >= '0' && arrData[i] <= '9')
			{
				continue;
			}
			else
			{
				isText = true;
				break;
			}
		}

		if (isText)
		{
			return;
		}

		if (this.UserIDInput.value.Length == 0 || this.UIDInput.value.Length == 0)
		{
			return;
		}
		// Trimming comes after the length checks, so surrounding spaces count toward the
		// 10-character minimum.
		this.UserIDInput.value = this.UserIDInput.value.Trim();
		this.UIDInput.value = this.UIDInput.value.Trim();
		isClickedLoad = true;

		MonoSingleton<NetServiceMgr>.instance.SendRestoreUser_Chk(MonoSingleton<NetServiceMgr>.instance.newUserID, MonoSingleton<NetServiceMgr>.instance.oldUnityID, Convert.ToInt32(UserIDInput.value), UIDInput.value);

	}

	public void OnClickBack()
	{
		NGUITools.PlaySound(sourceNo);
		if (Application.loadedLevelName.CompareTo("3.MainMenu") == 0)
		{
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		}
		else
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NEW_OR_LOAD, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "SELECT_NEW_GAME", true);
		}
	}

	public void Set_Chk_Page()
	{
		Page1.SetActive(false);
		Page2.SetActive(true);

		lbl_ChkID.text = MonoSingleton<NetServiceMgr>.instance.Get_UserID_Restore();
		lbl_ChkLV.text = "Lv : " + MonoSingleton<NetServiceMgr>.instance.Get_UserLV_Resotre();

	}

	/// <summary>
	/// Sends the restore using the current field values, so the inputs must still match those of
	/// the confirmed check.
	/// </summary>
	public void OnClickYes()
	{
		MonoSingleton<NetServiceMgr>.instance.Set_User_Restore_Data_Init();
		MonoSingleton<NetServiceMgr>.instance.SendRestoreUser(MonoSingleton<NetServiceMgr>.instance.newUserID, MonoSingleton<NetServiceMgr>.instance.oldUnityID, Convert.ToInt32(UserIDInput.value), UIDInput.value);
	}

	public void OnClickNo()
	{
		MonoSingleton<NetServiceMgr>.instance.Set_User_Restore_Data_Init();
		// Clearing currProtocol stops LateUpdate from re-entering the check-reply branch.
		MonoSingleton<NetServiceMgr>.instance.currProtocol = string.Empty;
		MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.NONE;
		NGUITools.PlaySound(sourceNo);
		if (Application.loadedLevelName.CompareTo("3.MainMenu") == 0)
		{
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		}
		else
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NEW_OR_LOAD, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "SELECT_NEW_GAME", true);
		}
	}

	/// <summary>
	/// Same steps as LateUpdate's C_RESTORE_USER_RET branch, but reviewDate is left untouched.
	/// </summary>
	public void Restore_Chk_And_Req_Fin_Proc()
	{
		obj_errorLbl.gameObject.SetActive(true);
		MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
		errorLabel.text = "データ引継ぎが完了しました。";

		MonoSingleton<SysDataMgr>.instance.ApplicationResume();

	}

	public void OnClick_Error_Label()
	{
		errorLabel.text = string.Empty;
		obj_errorLbl.gameObject.SetActive(false);
	}
}
